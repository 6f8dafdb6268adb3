// Stands in for 2D Toolkit's tk2dTextMesh and tk2dFontData: the text mesh keeps its state, nothing is drawn.
using UnityEngine;

public class tk2dFontData {
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public tk2dFontData font;
	public new Renderer renderer { get { return GetComponent<Renderer>() ?? gameObject.AddComponent<Renderer>(); } }

	public void Commit() { }
}
