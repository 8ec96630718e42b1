/*
 * Carries out the player's melee attacks from keyboard keys or from PlayerController's buttons.
 * Melee rate-limits attacks, then PlayerMelee sets isAttacking, fires the animation trigger and,
 * after 0.1 s, spawns the damage-box prefab in front of the player, mirrored to the facing
 * direction. ResetAttack clears isAttacking later, and PlayerController reads IsAttacking to block
 * movement and jumps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerWeaponController : MonoBehaviour
{
	#region Public Variables



	#endregion

	#region Private Variables

	
	[SerializeField]
	private GameObject meleeDmgBoxPrefab;
	private float lastMelee;
	private bool isAttacking;
	private PlayerController player;

	[Header("Melee")]
	[SerializeField]
	private float meleeSpeed = 1;
	[SerializeField]
	private float meleeRange = 1;

	#endregion

	#region Properties



	#endregion



	#region Unity Methods

	void Start()
	{
		// Needs a PlayerController on the same GameObject.
		player = this.gameObject.GetComponent<PlayerController>();
	}
	
	void Update ()
	{
		if( GameManager.Instance.isPause )
		{
			return;
		}
		if( player.IsAlive == false )
			return;
		player.anim.SetBool("IsAttacking", isAttacking);
		// In the air either key kicks, and the return stops the same press from also punching.
		if( player.IsJumping )
		{
			// Kick if we're in air (either key)
			if (Input.GetKeyDown(KeyCode.J) || Input.GetKeyDown(KeyCode.K))
			{
				Melee("Kick", 1);
				return;
			}
		}

		// J = Punch
		if( Input.GetKeyDown(KeyCode.J))
		{
			Melee ("Punch", 0.6f);
		}

		// K = Kick
		if( Input.GetKeyDown(KeyCode.K))
		{
			Melee("Kick", 1);
		}
	}


	#endregion

	
	
	#region PlayerWeaponController Methods

	public bool IsAttacking {
		get {
			return isAttacking;
		}
	}

	public void Melee(string attack, float range)
	{
		// Do not melee if we're currently melee, and do not spam click!
		if (Time.time < lastMelee + meleeSpeed + 0.2f)
			return;

		// Do not melee if we do not hook the attack prefab!
		if (meleeDmgBoxPrefab == null)
			return;

		StartCoroutine(PlayerMelee(attack, range));
	}

	IEnumerator PlayerMelee(string attack, float range)
	{
		lastMelee = Time.time;
		isAttacking = true;
		player.anim.SetTrigger(attack);
		// Invoke and WaitForSeconds run on scaled time, so both stall while GameManager has time
		// frozen.
		Invoke("ResetAttack", meleeSpeed + 0.2f);
		yield return new WaitForSeconds(0.1f);

		// Spawn the melee attack attribute
		Vector2 meleeCheckPos = new Vector2(this.transform.position.x + (range * meleeRange * VelsaRel.FacingDirection.ToHorizontal( player.facingDirection )), this.transform.position.y);
		GameObject bullet = Instantiate(meleeDmgBoxPrefab, meleeCheckPos, Quaternion.identity);
		// Negating the x scale mirrors the box for a left-facing player.
		bullet.transform.localScale = new Vector2(VelsaRel.FacingDirection.ToHorizontal(player.facingDirection) * bullet.transform.localScale.x, bullet.transform.localScale.y);
	}

	void ResetAttack()
	{
		isAttacking = false;
	}
	#endregion
	
}
