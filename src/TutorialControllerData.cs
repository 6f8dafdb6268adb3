/*
 * Holds the tutorials as a serialized list, a non-serialized int-keyed lookup, and a progress
 * string.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

[System.Serializable]
public class TutorialControllerData : MonoBehaviour
{
	[NonSerialized] 	public	Dictionary<int, Tutorial>	tutorialHash;
						public 	List<Tutorial>				tutorialList;
						public	string						tutorialProgress;
}
