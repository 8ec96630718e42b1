/*
 * Runs one enemy: it holds health, spawns its weapon, faces the player and drives a chain of
 * IState components, calling the current state's Action each unpaused frame while alive and on
 * screen. Start spawns the weapon before entering the default state, because states such as
 * StateAttack read currentWeapon when they are entered. States move on by calling SwitchState with
 * their nextState. Damage clamps health, pushes the ratio to the HUD and, at zero, runs OnDie.
 * OnDie stops the state machine, removes the weapon, spawns the death objects, reports the win and
 * destroys the enemy after three seconds.
 */
using UnityEngine;
using VelsaRel;

public class EnemyController : MonoBehaviour, IHarmable
{
    [SerializeField] private GameObject objTurnOffWhenDie;

    //setup enemy
    [SerializeField] private float maxHealth = 1f;
    private float health;
    private bool alive = true;


    [Header("Appearance")]
    [SerializeField] public Animator anim;
    public bool facingPlayer;

    [Header("Move")]
    [SerializeField] public bool canMove;

    [Header("Combat")]
    [SerializeField] private WeaponController weaponController;
    [HideInInspector] public WeaponController currentWeapon;

    [Header("State Machine")]
    [SerializeField] private IState defaultState;
    private IState currentState;

    [HideInInspector] public Direction facingDirection;

    private PlayerController _target;

    [SerializeField] private GameObject[] objCreateOnDie;

    #region Health
    public float GetCurrentHealth()
    {
        return health;
    }

    public float GetMaxHealth()
    {
        return maxHealth;
    }

    public void SetHealth(float amount)
    {
        health = amount;
        // Every health change goes through here so the HUD bar stays in step; with max 1 and
        // health 0.6 the bar gets 0.6.
        GameHUD.Instance.UpdateEnemyHealthBar(GetCurrentHealth() / GetMaxHealth());
    }

    public void Damage(float damage)
    {
        // Clamps to 0..maxHealth: with max 1, health 1 and damage 0.4 the result is 0.6, while
        // damage 2 gives 0, which triggers OnDie. Negative damage heals, but never above max.
        float newHP = Mathf.Clamp(GetCurrentHealth() - damage, 0f, maxHealth);
        SetHealth(newHP);
        if (GetCurrentHealth() <= 0f)
        {
            OnDie();
        }
    }
    #endregion

    public PlayerController target
    {
        get
        {
            // The player is looked up once and cached; Unity's null check also treats a destroyed
            // player as null, so a later call searches again.
            if (_target == null)
            {
                _target = FindObjectOfType<PlayerController>();
            }
            return _target;
        }
    }

    public bool IsAlive
    {
        get { return alive; }
    }

    void Start()
    {
        InitWeapon();
        InitStates();
        FaceToPlayer();
        SetHealth(maxHealth);
    }

    private void InitWeapon()
    {
        if (weaponController != null)
        {
            // The weapon is made a child so it moves with the enemy, and it shares the enemy's
            // Animator for its attack triggers.
            currentWeapon = Instantiate(weaponController, transform);
            currentWeapon.anim = anim;
            currentWeapon.Init(target.transform);
        }
    }

    private void FaceToPlayer()
    {
        if (transform.position.x > target.transform.position.x)
        {
            facingDirection = Direction.LEFT;
        }
        else
        {
            facingDirection = Direction.RIGHT;
        }
        // The Direction value cast to an int is used as the Y rotation, so the enemy turns around
        // rather than flipping its scale.
        transform.eulerAngles = new Vector2(0, (int)facingDirection);
    }

    private void InitStates()
    {
        currentState = defaultState;
        defaultState.EnterState(this);
    }

    void Update()
    {
        if (GameManager.Instance.isPause)
        {
            return;
        }
        if (!alive)
        {
            return;
        }
        if (facingPlayer)
        {
            FaceToPlayer();
        }
        // Off-screen enemies keep facing the player but do not run their state, so countdowns such
        // as idle time pause; only the first child Renderer found is checked.
        if (!GetComponentInChildren<Renderer>().isVisible)
        {
            return;
        }
        if (currentState != null)
        {
            currentState.Action();
        }
    }

    public void SwitchState(IState state)
    {
        currentState = state;
        // The old state's LeaveState is not called here; states call SwitchState from their own
        // LeaveState.
        currentState.EnterState(this);
    }

    private void OnDie()
    {
        alive = false;
        // Clearing both the alive flag and the state keeps Update from driving any state after
        // death.
        currentState = null;
        currentWeapon.StopAllCoroutines();

        if (objTurnOffWhenDie != null)
        {
            objTurnOffWhenDie.SetActive(false);
        }

        Destroy(currentWeapon.gameObject);
        // Every child collider is moved to the Default layer, taking the body off the layers it
        // used while it lingers for three seconds.
        foreach (var c in GetComponentsInChildren<Collider2D>())
        {
            c.gameObject.layer = LayerMask.NameToLayer("Default");
        }
        foreach (var obj in objCreateOnDie)
        {
            Instantiate(obj, transform.position, Quaternion.identity);
        }
        anim.SetTrigger("Die");
        // Any enemy's death calls GameWin directly.
        GameManager.Instance.GameWin();
        Destroy(gameObject, 3f);
    }
}
