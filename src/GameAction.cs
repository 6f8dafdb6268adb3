/// <summary>
/// A game event a tutorial waits for, or a command a step runs, read from JSON. Initialize starts
/// it and eventComplete reports its end; an action with nothing to wait for ends within Initialize,
/// which is why callers subscribe first.
/// </summary>
[System.Serializable]
public class GameAction {
	public delegate void EventComplete_EventHandler(GameAction gameAction);
	public event EventComplete_EventHandler eventComplete;

	[System.NonSerialized] public bool initialized;

	public virtual void Initialize() {
		initialized = true;

		if (eventComplete != null) {
			eventComplete(this);
		}
	}
}
