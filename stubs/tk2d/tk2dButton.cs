// Stands in for 2D Toolkit's tk2dButton: a tap (the host's OnPress/OnClick messages) raises pressed, then clicked,
// while the button is enabled and not overridden.
using UnityEngine;

public class tk2dButton : MonoBehaviour {
	public delegate void OnButtonClicked_EventHandler();
	public event OnButtonClicked_EventHandler onButtonClicked, onButtonPressed, onButtonCancelled;
	public bool disableOverride;

	void OnPress(bool down) {
		if (down && enabled && !disableOverride && onButtonPressed != null) onButtonPressed();
	}

	void OnClick() {
		if (enabled) OnClickedEvent();
	}

	public void OnClickedEvent() {
		if (!disableOverride && onButtonClicked != null) onButtonClicked();
	}
}
