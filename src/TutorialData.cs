/// <summary>
/// A tutorial's setup and progress: it becomes available once condition_game_event completes (at
/// once when there is none) and starts at step startStep.
/// </summary>
[System.Serializable]
public class TutorialData {
	public string name;
	public int startStep;
	public GameAction condition_game_event;

	public bool initialized;
	public bool available;
	public bool activated;
	public bool completed;
}
