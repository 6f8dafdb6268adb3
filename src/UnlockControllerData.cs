/*
 * Holds the unlock list, a progress string and an unlock lookup keyed by int that is not
 * serialized.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static GlobalReferences;

[Serializable]
public class UnlockControllerData : MonoBehaviour {
	[NonSerialized]
	public Dictionary<int, Unlock> unlockHash;
	public List<Unlock> unlockList;

	public string unlockProgress;
}
