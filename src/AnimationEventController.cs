/*
 * Relays a message name through SendMessage to the assigned targetGameObject, and does nothing
 * while no target is set.
 */
using UnityEngine;

public class AnimationEventController : MonoBehaviour {
	
	public GameObject targetGameObject;

	private void SendMesssageToTargetObject(string message) {
		
		if(targetGameObject != null) {
			targetGameObject.SendMessage(message);
		}
	}
}
