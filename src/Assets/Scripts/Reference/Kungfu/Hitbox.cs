/*
 * Marks one hit region of a character and forwards damage to the IHarmable on parentHitBoxGroup.
 * Several hitboxes can share a group; when one takes damage it silences the others until the next
 * fixed update, so overlapping hits reach the owner once per physics step. Damage is also ignored
 * while the group's renderer is off screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hitbox : MonoBehaviour
{
	#region Public Variables



	#endregion

	#region Private Variables

	[SerializeField]
	[Tooltip("Drag the hitbox owner here")]
	private Transform parentHitBoxGroup;
	/// <summary>
	/// Every Hitbox under the group, including this one, collected in Awake; Damage relies on it
	/// and on owner being set here.
	/// </summary>
	private Hitbox[] hitboxesInGroup;
	private IHarmable owner;
	private PlayerController ownerController;

	[SerializeField]
	public int TeamID = 2;

	private bool shouldSendDamageMessageToOwner = true; 

	#endregion

	#region Methods

	public Transform GetParentGroup()
	{
		return parentHitBoxGroup;
	}

	#endregion

	#region Unity Methods

	void Awake()
	{
		if (parentHitBoxGroup != null)
		{
			owner = parentHitBoxGroup.GetComponent<IHarmable>();
			hitboxesInGroup = parentHitBoxGroup.GetComponentsInChildren<Hitbox>();
		}
			
	}

	#endregion

	
	
	#region Hitbox Methods

	public void Damage(float damage)
	{
		if (shouldSendDamageMessageToOwner == false)
			return; // Only send damage message to owner once per fixed update.

		// Visibility is taken from the first Renderer found under the group.
		if (GetParentGroup().GetComponentInChildren<Renderer>().isVisible == false )
			return; // Avoid OffScreen damage.

		// Turn this off BEFORE sending damage to the owner to avoid bad recursion.
		foreach (Hitbox hb in hitboxesInGroup)
		{
			if (hb != this)
				hb.PreventSendingDamageMessageToOwner();
		}

		if (owner != null)
			owner.Damage(damage);

		StartCoroutine(ResetSendingDamageMessageState());
	}

	IEnumerator ResetSendingDamageMessageState()
	{
		// After one fixed update, every hitbox in the group, this one included, accepts damage
		// again.
		yield return new WaitForFixedUpdate();
		foreach (Hitbox hb in hitboxesInGroup)
		{
			hb.AllowSendingDamageMessageToOwner();
		}
	}

	void PreventSendingDamageMessageToOwner()
	{
		shouldSendDamageMessageToOwner = false;
	}

	void AllowSendingDamageMessageToOwner()
	{
		shouldSendDamageMessageToOwner = true;
	}

	void OnDestroy()
	{
		Destroy(GetComponent<Rigidbody>());
		Destroy(GetComponent<Collider>());
	}

	#endregion
}
