using UnityEngine;

public class ScalableHudEventSprite : MonoBehaviour {
    public tk2dSprite sprite;
    
    public Vector3 originalScale;
    public bool activated = false;
    
    void Awake() {
        // This captures the scale set in the scene, which is the reference for all scaling tweens.
        originalScale = gameObject.transform.localScale;
    }

    // onupdate of the alpha tweens run on this object.
    void OnUpdateTweenAlpha(float alpha) {
        Color color = sprite.color;
        color.a = alpha;
        sprite.color = color;
    }
}
