// Stands in for NGUI's NGUITools: activating an object with its children.
using UnityEngine;

public static class NGUITools {
	public static void SetActive(GameObject go, bool state) {
		go.SetActiveRecursively(state);
	}

	public static void SetActiveChildren(GameObject go, bool state) {
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) SetActive(t.GetChild(i).gameObject, state);
	}
}
