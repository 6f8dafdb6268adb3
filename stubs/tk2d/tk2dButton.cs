// Stands in for 2D Toolkit's tk2dButton: a tap raises pressed (the host's OnPress message), then clicked (the host
// calls OnClickedEvent while the button is enabled), unless overridden. A tap hits what is drawn: while every
// renderer of the button's object and children is hidden, it raises nothing.
using System.Linq;
using UnityEngine;

public class tk2dButton : MonoBehaviour {
	public delegate void OnButtonClicked_EventHandler();
	public event OnButtonClicked_EventHandler onButtonClicked, onButtonPressed, onButtonCancelled;
	public bool disableOverride;

	void OnPress(bool down) {
		if (down && enabled && !disableOverride && Drawn() && onButtonPressed != null) onButtonPressed();
	}

	public void OnClickedEvent() {
		if (!disableOverride && Drawn() && onButtonClicked != null) onButtonClicked();
	}

	bool Drawn() {
		var renderers = EngineCore.Tree(gameObject).Select(g => g.GetComponent<Renderer>()).Where(r => r != null).ToList();
		return renderers.Count == 0 || renderers.Any(r => r.enabled);
	}
}
