/*
 * Forwards a UI button's OnClick to the player action picked by the serialized buttonType, looking
 * up the PlayerController once and caching it.
 */
using UnityEngine;

public class KungfuButton : MonoBehaviour
{
	#region Public Variables

	public enum Button { KICK, JUMP, PUNCH }
	[SerializeField]
	private Button buttonType;

	#endregion

	#region Private Variables

	private PlayerController player;
	#endregion



	#region Properties

	private PlayerController Player
	{
		get
		{
			// The lookup repeats until a PlayerController exists in the scene.
			if( player == null )
			{
				player = FindObjectOfType<PlayerController>();
			}
			return player;
		}
	}

	#endregion



	#region Methods

	void OnClick()
	{
		switch (buttonType)
		{
			case Button.KICK:
			Player.ButtonKick();
			break;

			case Button.JUMP:
			Player.ButtonJump();
			break;

			case Button.PUNCH:
			Player.ButtonPunch();
			break;
		}
	}
	#endregion
	
}
