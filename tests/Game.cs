// Drives the start (example/) as a player would: its scenes, its typed commands, its screen.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test drives the one static Engine, so the assembly attribute above turns off parallel
/// runs.
/// </summary>
static class Game
{
	public static string Do(params string[] commands)
	{
		// Each screen clears the log, so a log line shows only under the command that caused it.
		return string.Join("\n", commands.Select(Host.Do));
	}

	// A fight at that stage, past the ready countdown, after half a second on the menu (the first attack's cooldown counts
	// from the game's start).
	public static void Fight(int level, RuntimePlatform platform = RuntimePlatform.LinuxPlayer, int fps = -1)
	{
		Host.Boot(platform, fps);
		Do("wait 0.5");
		PlayerPrefs.SetInt("Level", level);
		// The load is only queued. The 4.1 s wait both performs it and passes the countdown.
		SceneManager.LoadScene("Fight");
		Do("wait 4.1");
	}

	public static PlayerController Player => Object.FindObjectOfType<PlayerController>();
	public static EnemyController Enemy => Object.FindObjectOfType<EnemyController>();

	public static int Count(string name)
	{
		return Engine.Live().Count(g => g.name == name + "(Clone)");
	}
}
