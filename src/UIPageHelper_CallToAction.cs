/*
 * Shows helper_object beside a target object as a looping cue. The public Initialize records the
 * target and direction type. CalculateRelativePosition turns that type into a z rotation and an
 * offset. The protected Initialize then places the helper at the target and starts position and
 * scale tweens set to ping-pong. Stop hides the helper and switches both tweens off, and Start
 * hides it before any Initialize.
 */
using UnityEngine;

public class UIPageHelper_CallToAction : MonoBehaviour {
	
	/// <summary>
	/// Length in seconds of one leg of each ping-pong tween.
	/// </summary>
	public const float INTERVAL_TIMER = 0.5f;
	
	public Vector3 relative_rotation;
	public Vector3 relative_position;
	public GlobalReferences.Helper_RelativePositionType relative_position_type;
	/// <summary>
	/// Only its z is read, and it sets the helper's depth offset in CalculateRelativePosition.
	/// </summary>
	public Vector3 target_position;
	
	/// <summary>
	/// The scale tween swings between source_scale and target_scale.
	/// </summary>
	public	Vector3 source_scale;
	public	Vector3 target_scale;
	
	// Helper and target references.
	public GameObject helper_object;
	public GameObject target_object;
	
	// Tween references.
	protected TweenPosition tween_position;
	protected TweenScale tween_scale;
	
	
	void Start() {
		helper_object.SetActiveRecursively(false);
	}
	
	
	void Update() {
	}
	
	
	/// <summary>
	/// A null target changes nothing. The type is stored before CalculateRelativePosition runs
	/// because that method reads relative_position_type.
	/// </summary>
	public void Initialize(GameObject targetObj, GlobalReferences.Helper_RelativePositionType relativePositionType) {
		if(targetObj != null) {
			target_object = targetObj;
			relative_position_type = relativePositionType;
			
			CalculateRelativePosition();
			
			Initialize();
		}
	}
	
	
	/// <summary>
	/// Reads target_object without a null check, so it relies on the public overload having set it.
	/// The helper's local position is copied from the target's world position. The position tween
	/// runs from there to that point plus relative_position. PingPong makes both tweens swing back
	/// and forth until Stop.
	/// </summary>
	protected void Initialize() {
		helper_object.SetActiveRecursively(true);
		
		helper_object.transform.localScale = source_scale;
		helper_object.transform.localRotation = Quaternion.Euler(relative_rotation);
		helper_object.transform.localPosition = target_object.transform.position;
		
		tween_position = TweenPosition.Begin(helper_object, INTERVAL_TIMER, helper_object.transform.localPosition + relative_position);
		tween_scale = TweenScale.Begin(helper_object, INTERVAL_TIMER, target_scale);
		tween_position.style = UITweener.Style.PingPong;
		tween_scale.style = UITweener.Style.PingPong;
	}
	
	
	/// <summary>
	/// Zeroing the duration and disabling each tween halts it. Clearing the references means a
	/// second Stop skips those steps.
	/// </summary>
	public void Stop() {
		helper_object.SetActiveRecursively(false);
		
		if(tween_position != null) {
			tween_position.duration = 0.0f;
			tween_position.enabled = false;
			tween_position = null;
		}
		
		if(tween_scale != null) {
			tween_scale.duration = 0.0f;
			tween_scale.enabled = false;
			tween_scale = null;
		}
	}
	
	
	/// <summary>
	/// Calculates the relative position from the targetted object. Make sure the targetted object is assigned before calling!
	/// </summary>
	public void CalculateRelativePosition() {
		// Each direction sets a z rotation and an offset of HELPER_RELATIVE_DISTANCE along that
		// direction, and diagonals use 0.75 of the distance on both axes. Example: TopRight gives
		// rotation 135 and offset (0.75d, 0.75d, target_position.z - 1). A type not listed keeps
		// the previous values.
		switch(relative_position_type) {
			case GlobalReferences.Helper_RelativePositionType.RelativePosition_Top:
				relative_rotation = new Vector3(0f,0f,180f);
				relative_position = new Vector3(0f, GlobalReferences.HELPER_RELATIVE_DISTANCE, target_position.z - 1.0f);
				break;
			case GlobalReferences.Helper_RelativePositionType.RelativePosition_TopRight:
				relative_rotation = new Vector3(0f,0f,135f);
				relative_position = new Vector3(GlobalReferences.HELPER_RELATIVE_DISTANCE*0.75f, GlobalReferences.HELPER_RELATIVE_DISTANCE*0.75f, target_position.z - 1.0f);
				break;
			case GlobalReferences.Helper_RelativePositionType.RelativePosition_Right:
				relative_rotation = new Vector3(0f,0f,90f);
				relative_position = new Vector3(GlobalReferences.HELPER_RELATIVE_DISTANCE, 0f, target_position.z - 1.0f);
				break;
			case GlobalReferences.Helper_RelativePositionType.RelativePosition_BottomRight:
				relative_rotation = new Vector3(0f,0f,45f);
				relative_position = new Vector3(GlobalReferences.HELPER_RELATIVE_DISTANCE*0.75f, -GlobalReferences.HELPER_RELATIVE_DISTANCE*0.75f, target_position.z - 1.0f);
				break;
			case GlobalReferences.Helper_RelativePositionType.RelativePosition_Bottom:
				relative_rotation = new Vector3(0f,0f,0f);
				relative_position = new Vector3(0f, -GlobalReferences.HELPER_RELATIVE_DISTANCE, target_position.z - 1.0f);
				break;
			case GlobalReferences.Helper_RelativePositionType.RelativePosition_BottomLeft:
				relative_rotation = new Vector3(0f,0f,-45f);
				relative_position = new Vector3(-GlobalReferences.HELPER_RELATIVE_DISTANCE*0.75f, -GlobalReferences.HELPER_RELATIVE_DISTANCE*0.75f, target_position.z - 1.0f);
				break;
			case GlobalReferences.Helper_RelativePositionType.RelativePosition_Left:
				relative_rotation = new Vector3(0f,0f,-90f);
				relative_position = new Vector3(-GlobalReferences.HELPER_RELATIVE_DISTANCE, 0f, target_position.z - 1.0f);
				break;
			case GlobalReferences.Helper_RelativePositionType.RelativePosition_TopLeft:
				relative_rotation = new Vector3(0f,0f,-135f);
				relative_position = new Vector3(-GlobalReferences.HELPER_RELATIVE_DISTANCE*0.75f, GlobalReferences.HELPER_RELATIVE_DISTANCE*0.75f, target_position.z - 1.0f);
				break;
		}
	}
}
