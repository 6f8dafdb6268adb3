// Stands in for 2D Toolkit's tk2dButton: a tap raises pressed (the host's OnPress message), then clicked (the host
// calls OnClickedEvent while the button is enabled), unless overridden.
using UnityEngine;

public class tk2dButton : MonoBehaviour {
	public delegate void OnButtonClicked_EventHandler();
	public event OnButtonClicked_EventHandler onButtonClicked, onButtonPressed, onButtonCancelled;
	public bool disableOverride;

	void OnPress(bool down) {
		if (down && enabled && !disableOverride && onButtonPressed != null) onButtonPressed();
	}

	public void OnClickedEvent() {
		if (!disableOverride && onButtonClicked != null) onButtonClicked();
	}
}
