/*
 * Menu tests boot the start and check the menu, stage select, pause, restart and debug keys
 * through scene names, printed screens and PlayerPrefs. Stage pages follow the Level pref and are
 * locked above MaxLevel, so several tests set MaxLevel and reload MainScene before reading the
 * menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
	[Fact]
	public void BootKeepsSoundControlAndOpensTheMenu()
	{
		Host.Boot();
		var sound = SoundControl.Instance;
		Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
		Game.Do("call MainSceneManager.Play");
		Assert.Equal("Fight", SceneManager.GetActiveScene().name);
		// The SoundControl instance found before Play is still the one found after the scene
		// change.
		Assert.True(sound != null && sound == Object.FindObjectOfType<SoundControl>());
	}

	[Fact]
	public void MenuShowsTheHighestStageWon()
	{
		var screen = Host.Boot();
		Assert.Contains("EnemyIcon=Char1 StageIndex=1 Play", screen);
		Assert.Contains("music bg_game", screen);
		PlayerPrefs.SetInt("MaxLevel", 3);
		// Reloading the menu makes it read the new MaxLevel; the load itself happens at the end of
		// the next frame.
		SceneManager.LoadScene("MainScene");
		screen = Game.Do("wait 0.1", "call MainSceneManager.SelectStage");
		Assert.Contains("PanelSelect Left Right Stage EnemyIcon=Char3 StageIndex=3 Play", screen);
	}

	[Fact]
	public void StageSelectPagesBetweenOneAndFiveAndLocksAboveMaxLevel()
	{
		Host.Boot();
		Assert.Contains("shown: PanelSelect Right Stage", Game.Do("call MainSceneManager.SelectStage"));
		var screen = Game.Do("call MainSceneManager.NextStage");
		// Stage 2 is above MaxLevel 1, so it shows the lock and no Play; paging also stores the
		// page in Level.
		Assert.Contains("StageIndex=2 Locked=lock", screen);
		Assert.DoesNotContain("Play", screen);
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		screen = Game.Do("call MainSceneManager.NextStage", "call MainSceneManager.NextStage", "call MainSceneManager.NextStage", "call MainSceneManager.NextStage");
		// Paging stops at 5, where Right is hidden just as Left was on stage 1.
		Assert.EndsWith("shown: PanelSelect Left Stage EnemyIcon=Char5 StageIndex=5 Locked=lock\nlog: sound click", screen);
		Game.Do("call MainSceneManager.PreviousStage");
		Assert.Equal(4, PlayerPrefs.GetInt("Level"));
		Assert.Contains("shown: PanelMain Sound=sound_on Stage EnemyIcon=Char4 StageIndex=4 Locked=lock GameTitle", Game.Do("call MainSceneManager.BackToMain"));
	}

	[Fact]
	public void PlayOpensTheFightAtTheChosenStage()
	{
		Host.Boot();
		PlayerPrefs.SetInt("MaxLevel", 2);
		SceneManager.LoadScene("MainScene");
		Game.Do("wait 0.1");
		Assert.StartsWith("[Fight]", Game.Do("call MainSceneManager.Play"));
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		Assert.Equal("Enemy2(Clone)", Game.Enemy.name);
	}

	[Fact]
	public void FightStartsFrozenForFourSecondsWithTheStageEnemy()
	{
		Host.Boot();
		PlayerPrefs.SetInt("Level", 3);
		SceneManager.LoadScene("Fight");
		// Four seconds in, the fight is still frozen at scale 0; 0.04 s later it runs and the
		// Ready sprite is gone.
		var screen = Game.Do("wait 4");
		Assert.Contains("scale 0", screen);
		Assert.Contains("EnemyIcon=Char3 Stage=3 Kick Jump Punch Ready=ready", screen);
		Assert.Contains("Enemy3(Clone) 1.00 at (3.00, 1.00)", screen);
		screen = Game.Do("wait 0.04");
		Assert.Contains("scale 1", screen);
		Assert.DoesNotContain("Ready", screen);
		Assert.Contains("sound start", screen);
	}

	[Fact]
	public void PauseFreezesAndResumes()
	{
		Game.Fight(1);
		Assert.Contains("scale 0", Game.Do("key P"));
		var x = Game.Enemy.transform.position.x;
		Assert.Contains("shown: PanelPause\n", Game.Do("wait 2"));
		Assert.Equal(x, Game.Enemy.transform.position.x);
		Assert.Contains("scale 1", Game.Do("call GameHUD.EndPause"));
		Assert.Contains("shown: PanelMain", Game.Do("call GameHUD.StartPause", "key L"));
	}

	[Fact]
	public void NoResumeAfterTheEndNorDuringAHitStop()
	{
		Game.Fight(1);
		GameManager.Instance.SlowMotion(0.3f);
		// During a 0.3 s hit stop, L does not lift scale 0; once the hit stop has run out, scale
		// is 1 again.
		Assert.Contains("scale 0", Game.Do("key P", "key L"));
		Assert.Contains("scale 1", Game.Do("wait 0.3"));
		GameManager.Instance.GameLose();
		// After a loss, L leaves time frozen.
		Assert.Contains("scale 0", Game.Do("key L"));
	}

	[Fact]
	public void RestartReloadsTheStageAndMenuGoesBack()
	{
		Game.Fight(2);
		Game.Do("hold LeftArrow", "wait 0.5", "release LeftArrow", "key P");
		var screen = Game.Do("call GameHUD.RestartLevel");
		Assert.Contains("scale 1", screen);
		Assert.Contains("player 0.00 at (-3.00, 0.80)\nEnemy2(Clone) 0.00 at (3.00, 1.00)", screen);
		Game.Do("wait 0.1");
		// Going back to the menu passes through the Boot scene, and MainScene is active a couple
		// of frames later.
		Assert.StartsWith("[Boot]", Game.Do("call GameHUD.BackToMainMenu"));
		Assert.StartsWith("[MainScene]", Game.Do("wait 0.04"));
	}

	[Fact]
	public void DebugKeysResetRaiseAndSpawn()
	{
		Game.Fight(1);
		PlayerPrefs.SetInt("MaxLevel", 3);
		// R sets both prefs back to 1, and five E presses raise Level to 5.
		Assert.Contains("Level 1 MaxLevel 1", Game.Do("key R"));
		Assert.Contains("Level 5", Game.Do("key E", "key E", "key E", "key E", "key E"));
		Game.Do("key O");
		var screen = Game.Do("key O");
		Assert.Contains("Enemy2(Clone) 0.00 at (0.00, 1.00)", screen);
		// Two O presses leave exactly one Enemy1 and add an Enemy2 at x 0.
		Assert.Equal(0, Game.Count("Enemy1") - 1);
	}
}
