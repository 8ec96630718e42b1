/*
 * Tests the sound toggle, the phone-only calls and the Android bridge in Common, and
 * SoundControl's effect and music sources. Game.Do runs text commands and returns a screen and log
 * string, which the tests search. Host.Boot can take a RuntimePlatform so the same calls can be
 * checked on the default platform and as Android. Each test boots the host or resets the engine
 * before it checks anything.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlatformTests
{
	[Fact]
	public void SoundButtonMutesAndTheSettingHolds()
	{
		Host.Boot();
		var screen = Game.Do("call MainSceneManager.SoundButton");
		Assert.Contains("volume 0", screen);
		Assert.Contains("Sound=sound_off", screen);
		// Raising the listener volume before the reload means the later "volume 0" can only come
		// from the scene reading the saved setting back.
		AudioListener.volume = 1f;
		SceneManager.LoadScene("MainScene");
		screen = Game.Do("wait 0.04");
		Assert.Contains("volume 0", screen);
		Assert.Contains("Sound=sound_off", screen);
		// A second press turns sound back on and stores SOUND_ON as 1.
		Assert.Contains("volume 1", Game.Do("call MainSceneManager.SoundButton"));
		Assert.Equal(1, PlayerPrefs.GetInt("SOUND_ON"));
	}

	[Fact]
	public void ButtonSoundFlipsItsSprites()
	{
		Host.Boot();
		ButtonSound toggle = null;
		Engine.Build(() =>
		{
			var g = new GameObject("SoundToggle");
			g.AddComponent<UIButton>();
			// Engine.Set points the soundSpr field at the sprite on the same object and returns
			// the ButtonSound.
			toggle = Engine.Set(g.AddComponent<ButtonSound>(), "soundSpr", g.AddComponent<UISprite>());
		});
		var button = toggle.GetComponent<UIButton>();
		toggle.OnClickButton();
		// One click must switch the UISprite and all four UIButton state sprites together.
		Assert.All(new[] { toggle.GetComponent<UISprite>().spriteName, button.normalSprite, button.hoverSprite, button.pressedSprite, button.disabledSprite },
			s => Assert.Equal("sound off", s));
		toggle.OnClickButton();
		Assert.Equal("sound on", button.disabledSprite);
	}

	[Fact]
	public void RateMoreAndEscapeReachThePhoneOnly()
	{
		Host.Boot();
		// On the default boot platform, rate, more and Escape all run without writing a log line.
		Assert.DoesNotContain("log:", Game.Do("call MainSceneManager.RateButton", "call MainSceneManager.MoreButton", "key Escape"));
		// An Android boot logs the main menu event and starts the bg_game music.
		Assert.Contains("log: event mainmenu, music bg_game", Host.Boot(RuntimePlatform.Android));
		Assert.EndsWith("log: url market://details?id=" + Application.identifier, Game.Do("call MainSceneManager.RateButton"));
		Assert.EndsWith("log: event more", Game.Do("call MainSceneManager.MoreButton"));
		Assert.EndsWith("log: event askrate", Game.Do("key Escape"));
	}

	[Fact]
	public void PlatformBridgeAsksTheAndroidActivity()
	{
		Host.Boot();
		Common.Event("gameplay");
		Assert.Empty(Engine.Log);
		// Off Android, the bridge reports an empty id, a loaded reward video and a non-mobile
		// device.
		Assert.Equal("", Common.GetId());
		Assert.True(Common.isRewardVideoLoaded);
		Assert.False(Common.isMobile);
		Game.Fight(1, RuntimePlatform.Android);
		Assert.Equal(Application.identifier, Common.GetId());
		Assert.False(Common.isRewardVideoLoaded);
		Assert.True(Common.isMobile);
		Assert.EndsWith("log: sound click, event pause", Game.Do("key P"));
		Assert.EndsWith("log: sound click, event resume", Game.Do("key L"));
	}

	[Fact]
	public void SoundControlPlaysEffectsAndMusicOnceItExists()
	{
		// After a reset, and before SoundControl exists, both play calls must do nothing and log
		// nothing.
		Engine.Reset();
		SoundControl.PlayEffect("hit");
		SoundControl.PlayBackground("bg_game");
		Assert.Empty(Engine.Log);
		Host.Boot();
		var sources = SoundControl.Instance.GetComponentsInChildren<AudioSource>();
		// Booting creates one looping AudioSource for the music, and it is already playing.
		Assert.True(sources.Single().loop && sources.Single().isPlaying);
		SoundControl.PlayEffect("hit");
		SoundControl.PlayEffect("none");
		Assert.Equal(new[] { "sound hit" }, Engine.Log);
		// The music source plus one source per effect call makes three. The unknown "none" still
		// adds a source, though it logs no sound.
		Assert.Equal(3, SoundControl.Instance.GetComponentsInChildren<AudioSource>().Length);
		Game.Do("wait 2");
		// After two seconds the effect sources are gone, and only the music remains.
		Assert.Single(SoundControl.Instance.GetComponentsInChildren<AudioSource>());
		SoundControl.PauseBackground();
		Assert.False(sources.Single().isPlaying);
	}
}
