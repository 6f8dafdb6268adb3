using UnityEngine;

/// <summary>
/// Adds no behavior of its own; it relies entirely on the base class.
/// </summary>
public class PreviewGameBoardController_Multiplayer_Classic : PreviewGameBoardController
{
	// MEMBERS

	// BUILT-IN
	protected override	void Awake()
	{
		// must call parent function
		base.Awake();
	}

	// Use this for initialization
	protected override void Start()
	{
		// must call parent function
		base.Start();
	}


}
