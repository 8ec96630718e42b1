/*
 * Runs the fight scene: it spawns the enemy for the saved level, tracks the player's lives, and
 * drives the win, lose and slow-motion flow. The current level is kept in the PlayerPrefs key
 * "Level" and the highest unlocked level in "MaxLevel". GameWin and GameLose both stop time, tell
 * GameHUD, and then start a coroutine that reloads the scene for the next level or loads scene 0.
 * Because time is frozen at that point, every wait uses real time. FreezeTime and UnFreezeTime
 * share the time scale with the slow-motion coroutine through the GameEnded and isSlowMotion
 * flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	#region Public Variables

	public float mapLeftBorder;
	public float mapRightBorder;
	public bool GameEnded;

	#endregion

	#region Private Variables

	/// <summary>
	/// Cached singleton, filled on the first read of Instance.
	/// </summary>
	private static GameManager instance = null;

	[SerializeField]
	private GameObject[] mobs;
	[SerializeField]
	private Transform spawnPoint;
	private float defaultFixedDeltaTime;
	public bool isPause = false;
	public bool isSlowMotion = false;

	private int life = 5;

	#endregion

	#region Properties

	public static GameManager Instance
    {
        get
        {
            if( instance == null )
            {
                // FindObjectOfType returns null when no GameManager is in the scene, so the search
                // repeats on every access until one exists.
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
    }

	public int Life {
		get {
			return life;
		}
	}

	public void SetLife(int amount)
	{
		life = amount;
	}

	public int Level {
		get {
			// Reading Level has a side effect: the first read stores 1, so later reads and the
			// menu see a saved value.
			if( PlayerPrefs.HasKey("Level") )
			{
				return PlayerPrefs.GetInt("Level");
			}
			else
			{
				PlayerPrefs.SetInt("Level", 1);
				return 1;
			}
		}
		set {
			PlayerPrefs.SetInt("Level", value);
		}
	}



	#endregion


	#region Methods

	public float GetHalfMapSize()
	{
		// Half the distance between the borders, for example -10 and 10 give 10.
		return (mapRightBorder - mapLeftBorder)/2;
	}
	#endregion

    #region Unity Methods

	void Awake()
	{
		// Starts the scene at normal speed whatever time scale was left before, and saves
		// fixedDeltaTime before FreezeTime can zero it, because UnFreezeTime restores it from this
		// copy.
		Time.timeScale = 1;
		defaultFixedDeltaTime = Time.fixedDeltaTime;
		if( mobs.Length > 0 )
		{
			// Level is 1-based, so Level 1 spawns mobs[0]; the array needs at least Level entries.
			Instantiate(mobs[Level - 1], spawnPoint.position, Quaternion.identity);
		}
	}

	void Update()
	{
		// R clears progress back to level 1, and E raises the stored level up to 5; neither
		// reloads the scene, so the change shows on the next load.
		if( Input.GetKeyDown(KeyCode.R) )
		{
			PlayerPrefs.SetInt("Level", 1);
			PlayerPrefs.SetInt("MaxLevel", 1);
		}
		if( Input.GetKeyDown(KeyCode.E) )
		{
			if( Level < 5 )
			{
				PlayerPrefs.SetInt("Level", Level + 1);
			}
		}
	}

	#endregion

	#region GameManager Methods

	public void GameWin()
	{
		GameEnded = true;
		FreezeTime();
		GameHUD.Instance.GameWin();
		StartCoroutine( NextLevel() );
	}

	public void GameLose()
	{
		GameEnded = true;
		FreezeTime();
		GameHUD.Instance.GameOver();
		StartCoroutine( BackToMainMenu() );
	}

	public IEnumerator NextLevel()
	{
		// Real-time wait, because FreezeTime has set timeScale to 0 and a scaled wait would not
		// finish.
		yield return new WaitForSecondsRealtime(2);
		if( Level < 5 )
		{
			Level++;
			// When MaxLevel was never saved, GetInt gives 0, so the first win always records it.
			if( PlayerPrefs.GetInt("MaxLevel") < Level )
			{
				PlayerPrefs.SetInt("MaxLevel", Level);
			}
			RestartLevel();
		}
		else
		{
			// After winning level 5 the game goes straight back to the menu with a zero delay.
			StartCoroutine( BackToMainMenu(0) );
		}
	}

	public IEnumerator BackToMainMenu(float duration = 2)
	{
		yield return new WaitForSecondsRealtime(duration);
		// isReset true passes the GameEnded guard, so the next scene does not start frozen.
		UnFreezeTime(true);
		SceneManager.LoadScene(0);
	}

	public void RestartLevel()
	{
		UnFreezeTime(true);
		// Reloading the active scene runs Awake again, which spawns the mob for the newly
		// incremented Level.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	IEnumerator SlowTime(float duration)
	{
		// The "slow motion" fully stops time for the duration, then keeps waiting while the game
		// is paused.
		FreezeTime();
		isSlowMotion = true;
		yield return new WaitForSecondsRealtime(duration);
		while(isPause)
		{
			yield return null;
		}
		// The flag is cleared first because UnFreezeTime(false) does nothing while isSlowMotion is
		// set.
		isSlowMotion = false;
		UnFreezeTime(false);
	}

	public void SlowMotion(float duration)
	{
		StopCoroutine( SlowTime(duration) );
		StartCoroutine( SlowTime(duration) );
	}

	public void FreezeTime()
	{
		Time.timeScale = 0;
		// Also zeroing fixedDeltaTime stops physics steps as well as scaled time.
		Time.fixedDeltaTime = 0;
	}

	public void UnFreezeTime(bool isReset = false)
	{
		// Normal unfreeze calls are ignored after the game ends or during slow motion; only
		// isReset forces normal speed back.
		if( GameEnded && !isReset )
		{
			return;
		}
		if( isSlowMotion && !isReset )
		{
			return;
		}
		Time.timeScale = 1;
		Time.fixedDeltaTime = defaultFixedDeltaTime;
	}
	#endregion
	
}
