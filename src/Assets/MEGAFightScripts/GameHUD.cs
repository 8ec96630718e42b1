using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameHUD : MonoBehaviour
{
	#region Public Variables



	#endregion

	#region Private Variables


	[Header("Panels")]
	[SerializeField]
	private GameObject panelMain;
	[SerializeField]
	private GameObject panelPause;
	[SerializeField]
	private GameObject panelGameOver;
	[SerializeField]
	private GameObject panelWin;
	[Space]
	[Header("HUD")]
	[SerializeField]
	private UISprite myHealthBar;
	[SerializeField]
	private UISprite enemyHealthBar;
	[SerializeField]
	private UISprite enemyIcon;
	[SerializeField]
	private UISprite stageIdx;
	[SerializeField]
	private UISprite readySpr;

	private GameManager GM;

	#endregion



	#region UnityMethods



	void Start ()
	{
		Common.Event("gameplay");
		GM = GameManager.Instance;
		stageIdx.spriteName = GameManager.Instance.Level.ToString();
		enemyIcon.spriteName = "Char" + GameManager.Instance.Level.ToString();
		StartCoroutine( Ready() );
	}

	/// <summary>
	/// Holds the game paused with time frozen for 4 real seconds before play starts. The wait has
	/// to be unscaled because timeScale is 0 throughout it.
	/// </summary>
	IEnumerator Ready () {
		GM.isPause = true;
		GM.FreezeTime();
		yield return new WaitForSecondsRealtime(3 + 1);
		GM.UnFreezeTime();
		GM.isPause = false;
		readySpr.gameObject.SetActive(false);
		SoundControl.PlayEffect("start");
		Common.Event("gameplay_start");
	}
	
	void Update ()
	{
		if( Input.GetKeyDown(KeyCode.L) )
		{
			EndPause();
		}
		if( Input.GetKeyDown(KeyCode.P) )
		{
			StartPause();
		}
	}

	/// <summary>
	/// Only sets the pause flag and swaps the panels; callers freeze or unfreeze time themselves.
	/// </summary>
	void Pause(bool on)
	{
		GM.isPause = on;
		panelPause.SetActive(on);
		panelMain.SetActive(!on);
	}



	#endregion

	#region GameHUD Methods

	public void StartPause()
	{
		SoundControl.PlayButton();
		Pause(true);
		GM.FreezeTime();
		Common.Event("pause");
	}

	public void EndPause()
	{
		SoundControl.PlayButton();
		Pause(false);
		// With false, UnFreezeTime does nothing once the game has ended or during slow motion, so
		// time stays frozen in those cases.
		GM.UnFreezeTime(false);
		Common.Event("resume");
	}

	public void GameOver()
	{
		// Sound and event fire only on the first call; later calls just keep the panel shown.
		if( panelGameOver.activeSelf == false )
		{
			SoundControl.PlayEffect("fail");
			Common.Event("over");
		}
		panelGameOver.SetActive(true);
		panelMain.SetActive(false);
	}

	public void BackToMainMenu()
	{
		SoundControl.PlayButton();
		GM.StartCoroutine( GM.BackToMainMenu(0) );
	}

	public void GameWin()
	{
		if( panelWin.activeSelf == false )
		{
			SoundControl.PlayEffect("clear");
			Common.Event("clear");
		}
		panelWin.SetActive(true);
		panelMain.SetActive(false);
	}

	public void RestartLevel()
	{
		GM.RestartLevel();
	}
	
    private static GameHUD instance = null;

    /// <summary>
    /// Looked up on first access and cached; returns null if no GameHUD is in the scene.
    /// </summary>
    public static GameHUD Instance
    {
        get
        {
            if( instance == null )
            {
                instance = FindObjectOfType<GameHUD>();
            }
            return instance;
        }
    }

	public void UpdateMyHealthBar(float fillAmount)
	{
		myHealthBar.fillAmount = fillAmount;
	}

	public void UpdateEnemyHealthBar(float fillAmount)
	{
		enemyHealthBar.fillAmount = fillAmount;
	}


	#endregion

	#region Methods



	#endregion
	
	
}
