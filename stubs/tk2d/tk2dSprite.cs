// Stands in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dSpriteCollectionData): state only;
// sprite ids come from one name table that hands out a new id for each new name.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData {
}

public class tk2dBaseSprite : MonoBehaviour {
	static readonly List<string> names = new List<string>();
	static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

	public tk2dSpriteCollectionData collection;
	public string CurrentSpriteName;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public new Renderer renderer { get { return GetComponent<Renderer>() ?? gameObject.AddComponent<Renderer>(); } }

	public int spriteId {
		get { return GetSpriteIdByName(CurrentSpriteName); }
		set { lock (names) CurrentSpriteName = value >= 0 && value < names.Count ? names[value] : null; }
	}

	public int GetSpriteIdByName(string name) {
		if (name == null) return -1;
		lock (names) {
			int id;
			if (!ids.TryGetValue(name, out id)) {
				id = names.Count;
				ids[name] = id;
				names.Add(name);
			}
			return id;
		}
	}
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dSlicedSprite : tk2dBaseSprite {
}
