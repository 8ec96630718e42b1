// The start: plays the Unity player's part. It registers the scenes in build order, loads scene 0, runs frames
// while it reads typed commands (one a line) and prints the screen as text after each.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Host
{
	public static void Main(string[] args)
	{
		var platform = RuntimePlatform.LinuxPlayer;
		int fps = -1;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			// && binds tighter than ||, so only a known flag whose value fails to parse stops the
			// start; unknown flags and a trailing flag without a value are skipped.
			if (args[i] == "--platform" && !Enum.TryParse(args[i + 1], out platform) || args[i] == "--fps" && !int.TryParse(args[i + 1], out fps))
			{
				Console.WriteLine("unknown " + args[i].TrimStart('-') + ": " + args[i + 1]);
				return;
			}
		}
		Console.WriteLine(Boot(platform, fps));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Console.WriteLine(Do(line));
		}
	}

	public static string Boot(RuntimePlatform platform = RuntimePlatform.LinuxPlayer, int fps = -1)
	{
		// Reset comes first, so Boot can run again and again in one process, as the tests do.
		Engine.Reset();
		Application.platform = platform;
		Application.targetFrameRate = fps;
		Scenes.Register();
		// The load waits for the end of the next frame: the first of the three frames builds scene
		// 0, and the others give its objects Start and Update before the first screen.
		SceneManager.LoadScene(0);
		Run(3);
		return Screen();
	}

	public static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
		}
	}

	public static string Do(string command)
	{
		// The first word is the verb and the trimmed rest its argument; a case whose when clause
		// fails reaches the help text without running a frame.
		var parts = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
		string verb = parts.Length > 0 ? parts[0] : "", arg = parts.Length > 1 ? parts[1] : "";
		KeyCode key;
		float seconds;
		switch (verb)
		{
			case "key" when Enum.TryParse(arg, out key):
				Engine.Press(key);
				break;
			case "hold" when Enum.TryParse(arg, out key):
			// Both labels share one body; the verb picks whether the key is added to or removed
			// from the held set.
			case "release" when Enum.TryParse(arg, out key):
				Engine.Hold(key, verb == "hold");
				break;
			case "click" when Engine.Live().Any(g => g.name == arg && g.activeInHierarchy):
				Engine.Live().First(g => g.name == arg && g.activeInHierarchy).SendMessage("OnClick");
				break;
			case "call" when Call(arg):
				break;
			case "wait" when float.TryParse(arg, System.Globalization.CultureInfo.InvariantCulture, out seconds) && seconds >= 0:
				// The Run(1) below adds the frame back: wait 0.5 at 0.02 s a frame runs 24 + 1 =
				// 25 frames, and a wait under half a frame still runs one.
				Run((int)Math.Round(seconds / Engine.FrameTime) - 1);
				break;
			default:
				return "? not understood: " + command + " (key NAME, hold NAME, release NAME, click NAME, call TYPE.METHOD, wait SECONDS)";
		}
		Run(1);
		return Screen();
	}

	// A button wired to a public method: TYPE.METHOD on the first live object of that type.
	static bool Call(string name)
	{
		int dot = name.LastIndexOf('.');
		var type = dot < 0 ? null : typeof(GameManager).Assembly.GetType(name.Substring(0, dot));
		var method = type?.GetMethod(name.Substring(dot + 1), Type.EmptyTypes);
		// A missing type, public parameterless method or live object of that type returns false,
		// which falls to the help text.
		var target = type == null ? null : Object.FindObjectOfType(type);
		if (method == null || target == null)
		{
			return false;
		}
		method.Invoke(target, null);
		return true;
	}

	public static string Screen()
	{
		var text = $"[{SceneManager.GetActiveScene().name}] time {Time.time:0.00} scale {Time.timeScale} volume {AudioListener.volume}"
			+ $" | Level {PlayerPrefs.GetInt("Level", 1)} MaxLevel {PlayerPrefs.GetInt("MaxLevel", 1)}";
		var ui = Engine.Live().FirstOrDefault(g => g.name == "UI");
		if (ui)
		{
			text += "\nshown:" + Shown(ui.transform);
		}
		var player = Object.FindObjectOfType<PlayerController>();
		if (player)
		{
			text += $"\nplayer {player.GetCurrentHealth():0.00} at {player.transform.position}"
				+ string.Concat(new[] { "Run", "IsJumping", "IsAttacking" }.Where(player.anim.GetBool).Select(p => " " + p))
				+ (player.IsCrouch ? " Crouch" : "") + (player.IsAlive ? "" : " dead");
		}
		foreach (var enemy in Engine.Live().Select(g => g.GetComponent<EnemyController>()).Where(e => e))
		{
			text += $"\n{enemy.name} {enemy.GetCurrentHealth():0.00} at {enemy.transform.position}" + (enemy.IsAlive ? "" : " dead");
		}
		var camera = Object.FindObjectOfType<CameraController>();
		if (camera)
		{
			text += "\ncamera at " + camera.transform.position;
		}
		// Root-level clones that are not enemies print without the suffix, so HitEffect(Clone)
		// shows as HitEffect.
		var others = Engine.Live().Where(g => g.transform.parent == null && g.name.EndsWith("(Clone)") && !g.GetComponent<EnemyController>());
		if (others.Any())
		{
			text += "\nobjects: " + string.Join(" ", others.Select(g => g.name.Replace("(Clone)", "")));
		}
		if (Engine.Log.Count > 0)
		{
			text += "\nlog: " + string.Join(", ", Engine.Log);
			// Cleared once printed, so each screen shows only what was logged since the previous
			// one.
			Engine.Log.Clear();
		}
		return text;
	}

	/// <summary>
	/// Depth first in child order; an inactive child, or one whose UISprite is disabled, is skipped
	/// along with its whole subtree.
	/// </summary>
	static string Shown(Transform parent)
	{
		var text = "";
		foreach (Transform child in parent)
		{
			var sprite = child.GetComponent<UISprite>();
			if (!child.gameObject.activeSelf || (sprite && !sprite.enabled))
			{
				continue;
			}
			// A child with no UISprite prints its name, a sprite name gives a pair such as
			// EnemyIcon=Char1, and a null sprite name gives the fill, as in MyHealth 0.70.
			text += " " + child.name + (sprite == null ? "" : sprite.spriteName != null ? "=" + sprite.spriteName : $" {sprite.fillAmount:0.00}");
			text += Shown(child);
		}
		return text;
	}
}
