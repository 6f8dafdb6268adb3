using UnityEngine;

public class ScalableHudEventSprite : MonoBehaviour {
    public tk2dBaseSprite sprite;
    public tk2dTextMesh textMesh;
    
    public Vector3 originalScale;
    public bool activated = false;
    
    void Awake() {
        // This captures the scale set in the scene, which is the reference for all scaling tweens.
        originalScale = gameObject.transform.localScale;
    }

    // onupdate of the alpha tweens run on this object: sets the alpha of its sprite or text mesh.
    void OnUpdateTweenAlpha(float alpha) {
        if (sprite != null) {
            Color color = sprite.color;
            color.a = alpha;
            sprite.color = color;
        }
        if (textMesh != null) {
            Color color = textMesh.color;
            color.a = alpha;
            textMesh.color = color;
        }
    }
}
