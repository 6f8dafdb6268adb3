using UnityEngine;

/* gameBoardLetter is meant to be the root container for a letter + scoring bonus red, yellow, green boxes.
 * This way we can trigger a group animation of the physics for all children.
 */
public class GameBoardSprite : MonoBehaviour
{
    public Vector3 originalPosition;

    // Use this for initialization
    private void Start()
    {
        // Initialize iTween for the gemeboardSprite
        iTween.Init(gameObject);

        // World position is captured in Start, so a move made before the first frame becomes the
        // stored original.
        originalPosition = transform.position;
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /*
     * ResetToObjPosition
     *
     * This will set the sprite location to a game object
     */
    public void ResetToObjPosition(GameObject obj)
    {
        // Only x and y are copied, so the sprite keeps its own z depth.
        Vector3 newVec = transform.position;
        newVec.x = obj.transform.position.x;
        newVec.y = obj.transform.position.y;

        transform.position = newVec;
    }

    private void ResetToOriginalPos()
    {
        // Only x is restored; y and z keep their current values.
        Vector3 newVec = transform.position;
        newVec.x = originalPosition.x;

        transform.position = newVec;
    }
}
