// Stands in for the native (Java) side of the device SDKs (Prime31, AdColony, AdMob), which answers the game on a
// later frame: the stand-ins queue their callbacks here, and each runs on the next frame's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SdkCallbacks : MonoBehaviour
{
	static SdkCallbacks ins;
	static readonly Queue<Action> queue = new Queue<Action>();

	public static void Later(Action callback)
	{
		if (ins == null)
		{
			queue.Clear();
			GameObject go = new GameObject("SdkCallbacks");
			DontDestroyOnLoad(go);
			ins = go.AddComponent<SdkCallbacks>();
		}
		queue.Enqueue(callback);
	}

	void Update()
	{
		for (int n = queue.Count; n > 0; n--) queue.Dequeue()();
	}
}
