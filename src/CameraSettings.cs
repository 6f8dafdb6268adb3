using UnityEngine;

/// <summary>
/// What CameraController keeps for one registered camera. A class, so a change made through the
/// dictionary entry stays in it.
/// </summary>
public class CameraSettings {
	public GameObject cameraObj;
	public bool cameraEnabled;
	public bool inputEnabled;
}
