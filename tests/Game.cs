using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, on a new data folder, and drives it with the example's commands.
public class Game
{
	public readonly string data = Path.Combine(Path.GetTempPath(), "wordgame-tests", Guid.NewGuid().ToString("N"));
	public readonly StringWriter log = new StringWriter();

	public readonly bool remote;

	public Game(float wait = 5f, bool remote = false)
	{
		this.remote = remote;
		Restart(wait);
	}

	public void Restart(float wait = 5f)
	{
		Console.SetOut(log);
		// Each start is a new launch of the app: the statics that outlive the scene's objects start anew.
		Reset(typeof(GameSession_Controller), "initialized", false);
		Reset(typeof(EVTELIO.GameLevelData.Controller), "ins", null);
		Program.Start(data, remote);
		Run("wait " + wait);
	}

	static void Reset(Type type, string field, object value)
	{
		type.GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, value);
	}

	public string Run(params string[] commands)
	{
		var output = new StringWriter();
		foreach (string command in commands) Assert.True(Program.Execute(command, output), output.ToString());
		return output.ToString();
	}

	public string Show() { return Run("show"); }
}
