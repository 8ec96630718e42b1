/*
 * Marks a hit volume that damages the first Hitbox of another team it collides with, or explodes
 * against "Ground"-tagged objects. The exploded flag, reset in OnEnable, makes Explode run at most
 * once. A successful hit starts a 0.3 s GameManager.SlowMotion and, depending on the serialized
 * flags, disables the collider or destroys the box. The ColliderExtensions helpers test a
 * collider's concrete 2D type.
 */
using UnityEngine;

namespace DamageBoxHelpers
{
	public static class ColliderExtensions
	{
		public static bool IsBoxCollider(this Collider2D col)
		{
	        // The as-cast yields null for any other type, so this is true only for that subtype.
	        return (col as BoxCollider2D) != null;
		}

		public static bool IsSphereCollider(this Collider2D col)
		{
	        return (col as CircleCollider2D) != null;
		}

		public static bool IsCapsuleCollider(this Collider2D col)
		{
	        return (col as CapsuleCollider2D) != null;
		}


	}
}

public class DamageBox : MonoBehaviour
{
	#region Public Variables



	#endregion

	#region Private Variables

	[SerializeField]
	private GameObject objSpawnOnDestroy;
	[SerializeField]
	private float damage;
	[SerializeField]
	private Collider2D damageVolume;
	[SerializeField]
	private GameObject hitEffect;
	private bool exploded = false;
	[SerializeField]
	public int TeamID = 2;
	[SerializeField]
	private bool destroyAfterCastingDamage = true;
	[SerializeField]
	private bool disableColliderAfterCastingDamage = true;
	[SerializeField]
    private bool destroyByTerrain = true;

	#endregion



	#region UnityMethods



	public void OnEnable()
	{
		exploded = false;
	}

	void OnCollisionEnter2D ( Collision2D collision )
	{
		if (exploded) return;

		Vector3 pos = transform.position;

		// Uses the first contact point when there is one, otherwise the box's own position.
		if( collision.contacts != null && collision.contacts.Length > 0 )
		{
			pos = collision.contacts [0].point;
		}

		// Terrain ends the box only when destroyByTerrain is set; otherwise ground hits are
		// ignored.
		if( collision.gameObject.tag == "Ground" && destroyByTerrain )
		{
			Explode(pos);
			return;
		}

		if( collision.gameObject.GetComponent<Hitbox>() != null )
		{
			Hitbox other = collision.gameObject.GetComponent<Hitbox>();

			if (TeamID == other.TeamID)
				return; // Bumped into our own team hitbox, do not damage it.

			if( exploded == false )
			{
				CastDamage(other, pos, damage);
				// Slow motion starts on every successful hit.
				GameManager.Instance.SlowMotion(0.3f);
			}
		}
	}

	#endregion
	
	
	#region DamageBox Methods

	void CastDamage( Hitbox other, Vector3 collisionPoint, float damage )
	{
		other.Damage(damage);
		// StopDashControl is optional; when present, the dash stops on impact.
		if( transform.GetComponent<StopDashControl>() != null )
		{
			transform.GetComponent<StopDashControl>().StopDashing();
		}
		if( disableColliderAfterCastingDamage )
		{
			// Disabling the collider stops repeat hits when the box is kept alive.
			damageVolume.enabled = false;
		}
		if( hitEffect != null )
		{
			Instantiate(hitEffect, collisionPoint, Quaternion.identity);
			SoundControl.PlayEffect("hit");
		}
		if( destroyAfterCastingDamage )
		{
			Explode(collisionPoint);
		}
	}

	private void Explode(Vector3 explodePosition)
	{
		// Both the ground path and CastDamage can reach here, so the flag keeps the spawn and
		// Destroy to once.
		if (exploded) return;
		exploded = true;

		if ( objSpawnOnDestroy != null)
			Instantiate(objSpawnOnDestroy, explodePosition, transform.rotation);

		Destroy(this.gameObject);
	}

	#endregion
}
