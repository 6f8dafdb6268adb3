using UnityEngine;

/// <summary>
/// NGUI button event component for button presses
/// </summary>
public class Button_NGUI : MonoBehaviour {
	/// <summary>
	/// The _pressed.
	/// </summary>
	private bool _pressed;
	/// <summary>
	/// Multicast; every subscriber runs on each click, and with none the click is ignored.
	/// </summary>
	public event OnButtonClick_EventHandler onButtonClick;
	public delegate void OnButtonClick_EventHandler();
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// Raises the click event.
	/// </summary>
	private void OnClick()
	{
		if(onButtonClick != null)
		{
			onButtonClick();
		}
	}
}
