/*
 * Looks up a named path's time from two arrays paired by index. It picks by name or at random.
 * Awake sets up iTween on this object.
 */
using UnityEngine;

public class TweenPathCollection : MonoBehaviour 
{
	public string[] _pathNames;
	public float[] _pathTimes;
	
	// Use this for initialization
	void Awake () 
	{
		iTween.Init( gameObject );
	}
 	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SendObjectOnSpecificPath(GameObject obj, string pathName, float time, iTween.EaseType tweenType, string callbackFn)
	{
		// The loop runs over the length of _pathTimes and indexes _pathNames with the same value,
		// so the first name that matches supplies its time.
		for ( int i = 0; i < _pathTimes.Length; i++ )
		{
			if ( _pathNames[i] == pathName )
			{
				time = _pathTimes[i];
				break;
			}
		}
	
	}
	
	public void SendObjectOnRandomPath(GameObject obj, float time, iTween.EaseType tweenType, string callbackFn)
	{
		// With integer bounds Random.Range never returns the upper bound, so the index runs from 0
		// to Length-1. An empty _pathNames array makes this indexing throw.
		string pathName = _pathNames[ Random.Range(0,_pathNames.Length)];
		for ( int i = 0; i < _pathTimes.Length; i++ )
		{
			if ( _pathNames[i] == pathName )
			{
				time = _pathTimes[i];
				break;
			}
		}
	}
}
