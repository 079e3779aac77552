using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh from scene 0, as the example does, and plays it with a player's
// commands; what the stand-ins print is kept in output.
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	private readonly TextWriter _console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(output);
		Host.Reset();
	}

	public void Dispose()
	{
		Console.SetOut(_console);
		Assert.Equal(0, Host.exceptionCount);
	}

	// A player who has cleared up to the given stage, with the given language, who skipped the movie.
	protected void Start(int clearAllStageIndex = 0, GameConfig.SupportLanguage language = GameConfig.SupportLanguage.English)
	{
		PlayerPrefs.SetInt("ClearAllStageIndex", clearAllStageIndex);
		PlayerPrefs.SetInt("SelectLanguage", (int)language);
		PlayerPrefs.SetInt("SkipMovie", 1);
		Player.Start();
	}

	protected string Do(params string[] lines)
	{
		return string.Concat(lines.Select(Player.Run));
	}

	protected static T Find<T>() where T : class
	{
		return Player.Find<T>();
	}

	// Opens a stage from the map and waits for its start effect; the tutorial, if any, is closed.
	protected void Play(int stage)
	{
		Do("tap " + stage, "wait 2");
		if (Find<TutorialPopup>() != null) Do("tap Close");
	}

	// Spells every word of the current board as the stage data lays them out, then waits for the
	// next stage or popup.
	protected void Solve()
	{
		int stage = SingleManager.instance.selectAllStageIndex;
		bool korean = UserManager.instance.selectLanguage == GameConfig.SupportLanguage.Korean;
		if (stage % 10 == 4) Do("drag 0,0 1,0 2,0", "drag 0,0 1,0 2,0", "drag 0,0 1,0 2,0");
		else if (stage % 2 == 1 && !(korean && stage == 7)) Do("drag 0,1 1,1 1,0 0,0");
		else Do("drag 0,0 1,0", "drag 0,0 1,0");
		Do("wait 3");
		if (Find<TutorialPopup>() != null) Do("tap Close");
	}
}
