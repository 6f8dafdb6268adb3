using UnityEngine;

/// <summary>
/// Local variant of Currency_Controller; adds no behaviour of its own here.
/// </summary>
public class Currency_Local_Controller : Currency_Controller {
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
