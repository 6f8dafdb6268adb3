/*
 * Holds a path name and a travel time; Start and Update do nothing.
 */
using UnityEngine;

public class WordometryEventPath : MonoBehaviour {

	// PUBLIC MEMBERS
	public float	_timeOnPath = 1.0f;
	public string 	_pathName = string.Empty;

	void Start()
	{

	}

	void Update()
	{	}

}
