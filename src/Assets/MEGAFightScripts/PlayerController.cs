/*
 * Controls the player fighter and takes damage as an IHarmable. Each frame it reads the -1/0/1
 * input from KungfuInput to crouch, move, face left or right, and jump. Attacks go to
 * PlayerWeaponController, and its IsAttacking state blocks ground movement and jumps. Health
 * starts at maxHealth in Start and changes only through SetHealth, which also updates the HUD bar.
 * At zero health, OnDie disables the hitboxes, takes a life from GameManager and calls GameLose.
 * Whether the player is on the ground comes from a linecast.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour, IHarmable
{
	#region Public Variables



	#endregion

	#region Private Variables

	[SerializeField]
	private float maxHealth = 1;
	private float health;
	[SerializeField]
	private float moveSpeed = 5;
	[SerializeField]
	private float jumpPower = 1000;
	[SerializeField]
	private float jumpCooldown = 0.5f;
	[SerializeField]
	public Animator anim;
	[SerializeField]
	private Rigidbody2D rig;
	private bool alive = true;
	[SerializeField]
	private Transform myRenderer;
	[SerializeField]
	private Transform attackPosition;
	[SerializeField]
	private PlayerWeaponController myWeapon;
	[HideInInspector]
	public VelsaRel.Direction facingDirection = VelsaRel.Direction.RIGHT;
	private bool crouch;
	private float lastJump;
	[SerializeField]
	private LayerMask groundLayerMask;
	[SerializeField]
	private Transform groundCheckPosition;
	[SerializeField]
	private Collider2D[] hitboxes;
	/// <summary>
	/// Toggled with F10; while set, Damage does nothing.
	/// </summary>
	private bool godMode;
	#endregion

	#region Properties



	#endregion



	#region Methods

	public float GetCurrentHealth()
	{
		return health;
	}

	public float GetMaxHealth()
	{
		return maxHealth;
	}

	public void SetHealth( float amount )
	{
		health = amount;
		// The HUD gets a fraction, for example 0.5 of max 1 gives 0.5; maxHealth must not be zero.
		GameHUD.Instance.UpdateMyHealthBar( GetCurrentHealth() / GetMaxHealth() );
	}

	public void Damage(float damage)
    {
		if (alive == false || GodMode)
			return;

		// A hit cancels current motion, including jump momentum.
		rig.velocity = Vector3.zero;
        
		// Clamped into [0, maxHealth], for example health 1 with damage 3 gives 0, which then
		// triggers death.
		float newHealth = Mathf.Clamp(GetCurrentHealth() - damage, 0, maxHealth);
		
		SetHealth(newHealth);
		
		if (GetCurrentHealth() <= 0)
		{
			OnDie();
		}
	}

	public bool IsAlive
	{
		get{
			return alive;
		}
	}
	#endregion

    #region Unity Methods

	void Start()
	{
		SetHealth(maxHealth);
		GodMode = false;
	}
	
	void Update ()
	{
		// While paused, nothing below runs; the F10 toggle is checked before the alive test, so it
		// also works after death.
		if( GameManager.Instance.isPause )
		{
			return;
		}
		if( Input.GetKeyDown(KeyCode.F10) )
		{
			GodMode = !godMode;
		}
		if( alive == false )
		{
			return;
		}
		
		float hSpeed = VelsaRel.KungfuInput.Horizontal;
		float vSpeed = VelsaRel.KungfuInput.Vertical;
		anim.SetBool("Alive", alive);
		MovingControl(hSpeed, vSpeed);
	}

	public bool IsCrouch
	{
		get {
			return crouch;
		}
	}

	void MovingControl(float hSpeed, float vSpeed)
	{
		// Crouching needs both down input and ground contact; while crouching or airborne the
		// player does not move sideways and the attack point drops.
		crouch = (vSpeed < 0) && isGround();

		if (crouch == false && IsJumping == false)
		{
			Move(hSpeed);
			attackPosition.localPosition = Vector3.zero;
			anim.SetFloat("Crouch", 0);
		}
		else
		{
			attackPosition.localPosition = new Vector3(0f, -0.65f, 0f);
			anim.SetFloat("Crouch", 1);
		}

		// The run animation plays only for sideways input without down input, while not attacking
		// and while grounded.
		anim.SetBool("Run", (hSpeed != 0) && (vSpeed >= 0) && myWeapon.IsAttacking == false && IsJumping == false);
		
		// Zero input keeps the last facing.
		if ( hSpeed < 0 )
			facingDirection = VelsaRel.Direction.LEFT;
		else if ( hSpeed > 0 )
			facingDirection = VelsaRel.Direction.RIGHT;

		Rotate( facingDirection );

		Jump();
	}

	void Move(float speed)
	{
		// Attacks on the ground root the player, but attacks in the air do not stop movement.
		if (myWeapon.IsAttacking == true && IsJumping == false)
			return;

		transform.Translate (transform.right * speed * Time.deltaTime * moveSpeed);
	}

	void Rotate(VelsaRel.Direction direction)
	{
		// The Direction value's integer is used directly as the Y rotation in degrees.
		transform.eulerAngles = new Vector2(0f, (int)direction);
	}

	public bool IsJumping {
		get {
			return !isGround();
		}
	}
	void Jump()
	{
		// timeScale below 1 covers any freeze, so no jumps start while time is stopped.
		if (GameManager.Instance.isPause || Time.timeScale < 1 || GameManager.Instance.isSlowMotion)
		{
			return; // Player cannot jump while time is freeze
		}
		// The keyboard jump needs straight up with no sideways input, ground contact, no attack,
		// and the cooldown since lastJump to have passed.
		if ( ( VelsaRel.KungfuInput.Horizontal == 0 )
			&& ( VelsaRel.KungfuInput.Vertical == 1 )
			&& isGround() 
			&& myWeapon.IsAttacking == false
			&& Time.time > lastJump + jumpCooldown )
		{
				lastJump = Time.time;
				// Velocity is zeroed so every jump gets the same impulse: jumpPower up and
				// jumpPower/2.5 forward, for example 1000 and 400.
				rig.velocity = Vector3.zero;
				rig.AddForce(Vector3.up * jumpPower);
				rig.AddForce(transform.right * jumpPower / 2.5f);
				SoundControl.PlayEffect("jump");
		}
		//if not on the ground
		if (!isGround())
		{
			// update the parameter Jump of my animator with the same value as myBody.velocity.y
			anim.SetFloat("Jump", rig.velocity.y);

		}
		// else if I am on the ground
		else
		{
			// update the parameter Jump of my animator to 0
			anim.SetFloat("Jump", 0);
		}

		anim.SetBool("IsJumping", isGround() == false);
	}

	bool isGround()
	{
        // Grounded means the line from the player's origin to groundCheckPosition hits something
        // on groundLayerMask.
        if (Physics2D.Linecast(transform.position, groundCheckPosition.position, groundLayerMask ))
        {
			return true;
		}
		else
		{
			return false;
		}
	}

	public void OnDie()
	{
		// Guards against a second death taking another life.
		if (alive == false)
			return;

		anim.SetBool("Alive", false);
		anim.SetTrigger("Die");
		alive = false;
		GameManager.Instance.SetLife(GameManager.Instance.Life - 1);
		foreach( Collider2D col in hitboxes )
		{
			col.enabled = false;
		}
		GameManager.Instance.GameLose();
	}

	bool GodMode 
	{
		get {
			return godMode;
		}
		set {
			godMode = value;
		}
	}
	#endregion
	
	#region PlayerController Methods

	public void ButtonKick()
	{
		if( GameManager.Instance.isPause )
		{
			return;
		}
		if( alive == false || GameManager.Instance.GameEnded )
		{
			return;
		}
		myWeapon.Melee("Kick", 1);
	}

	public void ButtonPunch()
	{
		if( GameManager.Instance.isPause )
		{
			return;
		}
		if( alive == false || GameManager.Instance.GameEnded )
		{
			return;
		}
		// A punch pressed in the air becomes a kick.
		if( IsJumping )
		{
			myWeapon.Melee("Kick", 1);
			return;
		}
		myWeapon.Melee("Punch", 0.6f);
	}

	public void ButtonJump()
	{
		if (GameManager.Instance.isPause || Time.timeScale < 1 || GameManager.Instance.isSlowMotion)
		{
			return; // Player cannot jump while time is freeze
		}
		if( alive == false || GameManager.Instance.GameEnded )
		{
			return;
		}
		if( isGround() == false )
		{
			return;
		}
		if( myWeapon.IsAttacking == true )
		{
			return;
		}
		// Unlike Jump, this path has no cooldown check and plays no sound.
		rig.velocity = Vector3.zero;
		rig.AddForce(Vector3.up * jumpPower);
		rig.AddForce(transform.right * jumpPower / 2.5f);
	}
	#endregion
	
}
