using UnityEngine;

/// <summary>
/// Holds a reference to the upcoming board for the inspector; it has no behavior of its own.
/// </summary>
public class NextBoardController : MonoBehaviour
{
    /// <summary>
    /// NextBoard
    /// </summary>
    public PreviewGameBoard nextGameBoard;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
