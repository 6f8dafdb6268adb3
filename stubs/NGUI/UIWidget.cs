// Stands in for NGUI's widgets (UIWidget, UILabel, UISprite, UISlicedSprite): they keep their state, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget {
	public string text = "";
	Material mMaterial;
	public Material material { get { return mMaterial ?? (mMaterial = new Material()); } }
}

public class UISprite : UIWidget {
	public string spriteName;
}

public class UISlicedSprite : UISprite {
}
