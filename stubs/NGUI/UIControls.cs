// Stands in for NGUI's UIButton, UIInput, UITable, UIPanel, UIRoot and UICamera: state holders; taps come from the host as OnPress/OnClick messages.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
}

public class UIInput : MonoBehaviour {
	public delegate void OnInputChange(string text);
	public event OnInputChange onInputChange;
	string mText = "";
	public string text {
		get { return mText; }
		set { if (mText != value) { mText = value; if (onInputChange != null) onInputChange(value); } }
	}
}

public class UITable : MonoBehaviour {
	public bool repositionNow;
	public Vector3 cellOffset = new Vector3(0f, -100f, 0f);
	List<Transform> mChildren;
	public List<Transform> children { get { return mChildren ?? (mChildren = new List<Transform>()); } }

	/// <summary>
	/// Unlike NGUI, which lays children out by their measured bounds, this stub steps each listed
	/// child by a fixed cellOffset in list order.
	/// </summary>
	public void Reposition() {
		repositionNow = false;
		int i = 0;
		foreach (Transform t in children) {
			if (t != null) t.localPosition = cellOffset * i++;
		}
	}
}

public class UIPanel : MonoBehaviour {
	public void Refresh() { }
}

public class UIRoot : MonoBehaviour {
	public bool automatic = true;
	public int manualHeight = 720;
}

public class UICamera : MonoBehaviour {
	public bool useMouse = true, useTouch = true, useKeyboard = true, useController = true;
}
