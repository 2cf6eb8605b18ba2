using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A start of the game, as `dotnet run --project player` gives it, driven by the start's commands.</summary>
public sealed class Session
{
	public readonly string Folder;
	public readonly List<string> Output = new List<string>();
	readonly Player _player;

	public Session(string folder = null, bool gamepad = false)
	{
		Folder = folder ?? Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		_player = new Player(Folder, Output.Add, gamepad);
	}

	public Session Do(params string[] commands)
	{
		foreach (string command in commands) _player.Command(command);
		Assert.Empty(Engine.Errors);
		return this;
	}

	public List<string> Show() { return Player.Show(); }
	public bool Shows(string text) { return Show().Any(l => l.Contains(text)); }
	public string Line(string start) { return Show().FirstOrDefault(l => l.TrimStart().StartsWith(start)); }

	/// <summary>The intro played through to the main menu.</summary>
	public Session ToMainMenu() { return Do("wait 9"); }

	/// <summary>From the main menu into a stage, through its story intro, to the moment the ride starts.</summary>
	public Session ToStage(string stageButton) { return Do("tap mainStartGameButton", "tap " + stageButton, "wait 7"); }

	/// <summary>Every RALLERIA letter and the mission's boost picked up, then the finish line crossed.</summary>
	public Session CompleteMission()
	{
		for (int i = 0; i < 6; i++) Do("hit Letter" + i + " Bike");
		return Do("hit Boost2 Bike", "hit Finish Bike");
	}

	/// <summary>A stage ridden with its mission complete, the results tallied, and back to the main menu.</summary>
	public Session FinishStage(string stageButton)
	{
		return ToStage(stageButton).CompleteMission().Do("wait 20", "tap resultsMenuButton", "wait 1");
	}

	/// <summary>Runs the game a frame at a time until the condition holds, for at most the seconds given.</summary>
	public Session Until(Func<bool> condition, float seconds = 30f)
	{
		for (float t = 0f; t < seconds && !condition(); t += Engine.FrameSeconds) Do("wait 0.02");
		Assert.True(condition());
		return this;
	}

	/// <summary>The number a HUD or results label shows.</summary>
	public float Number(string label)
	{
		string line = Show().Select(l => l.TrimStart()).First(l => l.StartsWith(label + ":") || l.StartsWith(label + " ="));
		string value = line.Substring(label.Length + 2).Trim();
		return float.Parse(value.Split(' ')[0].TrimEnd('%'), System.Globalization.CultureInfo.InvariantCulture);
	}

	public bool Loaded(string level) { return Output.Contains("level " + level); }

	public static T Find<T>(string name) where T : Component
	{
		return Engine.Objects().First(o => o.name == name && o.activeInHierarchy && o.GetComponent<T>() != null).GetComponent<T>();
	}
}
