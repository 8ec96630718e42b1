/*
 * Drives the main menu: it switches between the main and stage-select panels, pages through stages
 * 1 to 5, and toggles sound. Stage choice is written to the PlayerPrefs key "Level", which
 * GameManager reads when the "Fight" scene loads. Stages above MaxLevel are shown with a lock and
 * no play button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainSceneManager : MonoBehaviour
{
	#region Public Variables



	#endregion

	#region Private Variables

	[SerializeField]
	private GameObject panelMain;
	[SerializeField]
	private GameObject panelSelect;
	[SerializeField]
	private GameObject leftGroup;
	[SerializeField]
	private GameObject rightGroup;
	[SerializeField]
	private UISprite enemyIcon;
	[SerializeField]
	private UISprite stageIndex;
	[SerializeField]
	private UISprite lockedSpr;
	[SerializeField]
	private GameObject playButton;
	[SerializeField]
	private UISprite _soundSprite;
	[SerializeField]
	private GameObject gameTitle;
	private int currentSelectLevel = 1;

	#endregion

	#region Properties

	public int MaxLevel
	{
		get {
			// Unlike GameManager.Level, this falls back to 1 without writing the key.
			if( PlayerPrefs.HasKey("MaxLevel") == false )
			{
				return 1;
			}
			else
			{
				return PlayerPrefs.GetInt("MaxLevel");
			}
		}
	}



	#endregion



	#region UnityMethods

	/// <summary>
	/// Sprite names come from the level number, for example lv 3 gives "Char3" and "3". The arrows
	/// hide at the ends 1 and 5, and with MaxLevel 2, stage 3 shows the lock and hides Play.
	/// </summary>
	void Init( int lv )
	{
		enemyIcon.spriteName = "Char" + lv.ToString();
		stageIndex.spriteName = lv.ToString();
		leftGroup.SetActive( lv != 1 );
		rightGroup.SetActive( lv != 5 );
		playButton.SetActive( lv <= MaxLevel );
		lockedSpr.enabled = lv > MaxLevel;
	}

	void Start ()
	{
		Common.Event("mainmenu");
		// The selector opens on the highest unlocked stage.
		currentSelectLevel = MaxLevel;
		Init(currentSelectLevel);
		UpdateSound();
		SoundControl.PlayBackground("bg_game", true);
	}

	#endregion

	
	
	#region MainSceneManager Methods

	public void PreviousStage()
	{
		SoundControl.PlayButton();
		if( currentSelectLevel > 1 )
		{
			currentSelectLevel--;
			Init(currentSelectLevel);
			// The level is saved even when the shown stage is locked; Play writes it again before
			// loading.
			PlayerPrefs.SetInt("Level", currentSelectLevel);
		}
	}

	public void NextStage()
	{
		SoundControl.PlayButton();
		if( currentSelectLevel < 5 )
		{
			currentSelectLevel++;
			Init(currentSelectLevel);
			PlayerPrefs.SetInt("Level", currentSelectLevel);
		}
	}

	void Update()
	{
		if( Input.GetKeyDown(KeyCode.Escape) )
		{
			Common.Event("askrate");
		}
	}

	public void SelectStage()
	{
		SoundControl.PlayButton();
		panelMain.SetActive(false);
		panelSelect.SetActive(true);
		gameTitle.SetActive(false);
	}

	public void BackToMain()
	{
		SoundControl.PlayButton();
		panelMain.SetActive(true);
		panelSelect.SetActive(false);
		gameTitle.SetActive(true);
	}

	public void SoundButton()
	{
		// Flip first, then UpdateSound applies the new volume and icon.
		SoundControl.IsSoundOn = !SoundControl.IsSoundOn;
		UpdateSound();
	}

	public void MoreButton()
	{
		Common.Event("more");
	}

	public void Play()
	{
		SoundControl.PlayButton();
		PlayerPrefs.SetInt("Level", currentSelectLevel);
		SceneManager.LoadScene ("Fight");
	}

	public void RateButton()
	{
		Common.OpenRate();
	}

	void UpdateSound()
	{
		SoundControl.ChangeVolume();
		_soundSprite.spriteName = SoundControl.IsSoundOn ? "sound_on" : "sound_off";
	}


	#endregion
	
}
