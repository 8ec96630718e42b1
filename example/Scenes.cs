// The scenes of the game in build order, built in code as the scene files would hold them: only the objects,
// fields and prefab templates that the scripts use.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Boot is built by an inline lambda that makes one root object carrying SoundControl, while
	/// the other two scenes name the builder methods below.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("Boot", () => Add<SoundControl>(Obj("SoundControl")));
		Engine.AddScene("MainScene", MainScene);
		Engine.AddScene("Fight", Fight);
	}

	/// <summary>
	/// The position is local to the parent, with z 0. For example, GroundCheck at (0, -0.9) under
	/// the player at (-3, 0.8) lands at (-3, -0.1) in world space, 0.1 below the bottom of the
	/// player's 1.6-high box. With no parent, x and y are world coordinates.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f)
	{
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3(x, y);
		return g;
	}

	/// <summary>
	/// Panels built this way (select, pause, game over, win) start inactive. Children added under
	/// them later are still attached, and they are inactive in the hierarchy along with their
	/// panel.
	/// </summary>
	static GameObject Hidden(string name, GameObject parent)
	{
		var g = Obj(name, parent);
		g.SetActive(false);
		return g;
	}

	static GameObject Template(string name)
	{
		return Engine.Template(Obj(name));
	}

	/// <summary>
	/// The fields argument is a flat list of name and value pairs, such as "mass", 1.5f. The
	/// component is added first and then passed with the pairs to Engine.Set, whose result is
	/// returned.
	/// </summary>
	static T Add<T>(GameObject g, params object[] fields) where T : Component
	{
		return Engine.Set(g.AddComponent<T>(), fields);
	}

	/// <summary>
	/// With no spriteName, the "spriteName" pair is still passed to Engine.Set, carrying a null
	/// value.
	/// </summary>
	static UISprite Sprite(string name, GameObject parent, string spriteName = null)
	{
		return Add<UISprite>(Obj(name, parent), "spriteName", spriteName);
	}

	/// <summary>
	/// PanelMain stays active and PanelSelect starts hidden. The Left and Right groups are children
	/// of the hidden select panel, while the stage widgets hang from Stage, which stays active.
	/// Locked starts with the sprite name lock.
	/// </summary>
	static void MainScene()
	{
		var ui = Obj("UI");
		var main = Obj("PanelMain", ui);
		var select = Hidden("PanelSelect", ui);
		var stage = Obj("Stage", ui);
		Add<MainSceneManager>(ui, "panelMain", main, "panelSelect", select, "gameTitle", Obj("GameTitle", ui),
			"_soundSprite", Sprite("Sound", main), "leftGroup", Obj("Left", select), "rightGroup", Obj("Right", select),
			"enemyIcon", Sprite("EnemyIcon", stage), "stageIndex", Sprite("StageIndex", stage),
			"lockedSpr", Sprite("Locked", stage, "lock"), "playButton", Obj("Play", stage));
	}

	/// <summary>
	/// Each object is built before the ones that take it: effects and damage boxes before weapons,
	/// weapons before enemies, and the mobs array before GameManager and TestSpawner, which both
	/// receive that same array. Team numbers pair up: the player's box is team 1 like the player's
	/// Hitbox, and the enemy hit, bullet and missile boxes are team 2 like the enemies' Hitboxes.
	/// </summary>
	static void Fight()
	{
		var hitEffect = Effect("HitEffect");
		// This is the player's melee box: 0.25 damage, a 0.6 by 0.6 square with a DestroySelfTimer
		// of 0.2. It is the only damage box that also carries StopDashControl.
		var playerHit = DamageBox("PlayerHit", 1, 0.25f, hitEffect, 0.6f, 0.2f);
		playerHit.AddComponent<StopDashControl>();
		var enemyHit = DamageBox("EnemyHit", 2, 0.1f, hitEffect, 0.6f, 0.2f);
		var bullet = DamageBox("Bullet", 2, 0.1f, hitEffect, 0.2f, 3f);
		// BulletMovement reuses the Rigidbody2D that DamageBox already added, so this call must
		// come after the box is built.
		Add<BulletMovement>(bullet, "moveSpeed", 8f, "rig", bullet.GetComponent<Rigidbody2D>());
		var missile = DamageBox("Missile", 2, 0.1f, hitEffect, 0.2f, 4f);
		// The missile is built like the bullet but is HOMING: it is slower at 5, turns at 200,
		// starts homing after 0.3, and its DestroySelfTimer is 4.
		Add<BulletMovement>(missile, "moveType", BulletMovement.MoveType.HOMING, "moveSpeed", 5f, "rotationSpeed", 200f,
			"timeBeforeHoming", 0.3f, "rig", missile.GetComponent<Rigidbody2D>());
		// The grenade is a plain template, not a DamageBox, so its gravity scale stays at the
		// default and it falls. Its ExplodeGrenade has a timer of 2 and a radius of 1.5, and the
		// mask 1 selects layer 0 only.
		var grenade = Template("Grenade");
		Add<Rigidbody2D>(grenade, "mass", 1.5f);
		Add<CircleCollider2D>(grenade, "radius", 0.15f);
		Add<ExplodeGrenade>(grenade, "explosionPrefab", Effect("Explosion"), "castDamageInRadius", true, "radius", 1.5f,
			"damage", 0.2f, "castDamageLayerMask", (LayerMask)1, "timer", 2f);

		// Each weapon is a template whose BulletPos child sits reach units ahead and 0.2 up; the
		// fist's, for example, is at (0.7, 0.2). The gun also keeps the fist as its melee weapon.
		var fist = Weapon<MeleeController>("Fist", "Punch", 0.7f, enemyHit, "weaponRange", 1.5f);
		var gun = Weapon<GunController>("Gun", "Shoot", 0.6f, bullet, "meleeWeapon", fist, "muzzleEffect", Effect("Muzzle"),
			"shouldCrouch", true, "crouchDistance", 0.3f, "weaponRange", 12f, "attackSpeed", 0.4f, "bulletAmount", 3);
		var grenades = Weapon<GrenadeController>("Grenades", "Throw", 0.3f, grenade, "weaponRange", 10f, "attackSpeed", 1f);
		var homingGun = Weapon<GunController>("HomingGun", "Shoot", 0.6f, missile, "weaponRange", 12f, "attackSpeed", 0.6f, "bulletAmount", 2);
		// Enemies share the weapon templates and this single die effect; Enemy2 and Enemy5 both
		// get the same gun.
		var dieEffect = Effect("DieEffect");
		// Element i holds the template named Enemy(i+1). Only Enemy5 is a chopper, so it is given
		// no move fields.
		var mobs = new[]
		{
			Enemy(1, fist, dieEffect, false, "stopRange", 1.2f, "rangeToFlee", 0.5f),
			Enemy(2, gun, dieEffect, false, "stopRange", 4f),
			Enemy(3, grenades, dieEffect, false, "stopRange", 4f),
			Enemy(4, homingGun, dieEffect, false, "stopRange", 5f),
			Enemy(5, gun, dieEffect, true),
		};

		// SpawnPoint is a root object at (3, 1). The map borders at -8 and 8 lie well inside the
		// ground, which spans x from -20 to 20.
		Add<GameManager>(Obj("GameManager"), "mapLeftBorder", -8f, "mapRightBorder", 8f, "mobs", mobs, "spawnPoint", Obj("SpawnPoint", null, 3f, 1f).transform);

		var ui = Obj("UI");
		var main = Obj("PanelMain", ui);
		Add<GameHUD>(ui, "panelMain", main, "panelPause", Hidden("PanelPause", ui), "panelGameOver", Hidden("PanelGameOver", ui),
			"panelWin", Hidden("PanelWin", ui), "myHealthBar", Sprite("MyHealth", main), "enemyHealthBar", Sprite("EnemyHealth", main),
			"enemyIcon", Sprite("EnemyIcon", main), "stageIdx", Sprite("Stage", main), "readySpr", Sprite("Ready", ui, "ready"));
		Add<KungfuButton>(Obj("Kick", main), "buttonType", KungfuButton.Button.KICK);
		Add<KungfuButton>(Obj("Jump", main), "buttonType", KungfuButton.Button.JUMP);
		Add<KungfuButton>(Obj("Punch", main), "buttonType", KungfuButton.Button.PUNCH);

		// The player is placed so its 1.6-high box spans y from 0 to 1.6, with its bottom resting
		// on the ground's top at y 0 (ground centre -1, height 2).
		var player = Obj("Player", null, -3f, 0.8f);
		player.tag = "Player";
		var rig = Add<Rigidbody2D>(player, "mass", 2.5f, "gravityScale", 2.5f);
		var body = Add<BoxCollider2D>(player, "size", new Vector2(0.8f, 1.6f));
		Add<Renderer>(player);
		Add<Hitbox>(player, "parentHitBoxGroup", player.transform, "TeamID", 1);
		var weapon = Add<PlayerWeaponController>(player, "meleeDmgBoxPrefab", playerHit, "meleeSpeed", 0.3f);
		Add<DashController>(player);
		// The ground mask is the single bit of the Ground layer; with the layer number 8 that
		// NameToLayer gives here, the mask is 256. AttackPoint sits at the player's origin, and
		// hitboxes holds the body collider made above.
		Add<PlayerController>(player, "anim", Add<Animator>(player), "rig", rig, "myRenderer", player.transform,
			"attackPosition", Obj("AttackPoint", player).transform, "myWeapon", weapon, "groundLayerMask", (LayerMask)(1 << LayerMask.NameToLayer("Ground")),
			"groundCheckPosition", Obj("GroundCheck", player, 0f, -0.9f).transform, "hitboxes", new Collider2D[] { body });

		// The ground is a 40 by 2 box centred at y -1, so its top is at y 0. It has no
		// Rigidbody2D, and its Ground layer is the one the player's ground mask selects.
		var ground = Obj("Ground", null, 0f, -1f);
		ground.tag = "Ground";
		ground.layer = LayerMask.NameToLayer("Ground");
		Add<BoxCollider2D>(ground, "size", new Vector2(40f, 2f));
		Add<CameraController>(Obj("Camera", null, 0f, 1f), "verticalBorder", 1f, "minX", -4f, "maxX", 4f, "minY", 0f, "maxY", 3f);
		Add<TestSpawner>(Obj("TestSpawner", null, 0f, 1f), "objToSpawn", mobs);
	}

	/// <summary>
	/// Every effect is a template with a 0.5 DestroySelfTimer. Each call makes a separate template,
	/// so HitEffect is shared by all damage boxes while Explosion, Muzzle and DieEffect are each
	/// their own.
	/// </summary>
	static GameObject Effect(string name)
	{
		var g = Template(name);
		Add<DestroySelfTimer>(g, "timer", 0.5f);
		return g;
	}

	/// <summary>
	/// A gravity scale of 0 keeps the box from falling. Its square collider is also handed to
	/// DamageBox as damageVolume, and hitEffect is the shared effect template.
	/// </summary>
	static GameObject DamageBox(string name, int team, float damage, GameObject hitEffect, float size, float lifetime)
	{
		var g = Template(name);
		Add<Rigidbody2D>(g, "gravityScale", 0f);
		var box = Add<BoxCollider2D>(g, "size", new Vector2(size, size));
		Add<DamageBox>(g, "TeamID", team, "damage", damage, "damageVolume", box, "hitEffect", hitEffect);
		Add<DestroySelfTimer>(g, "timer", lifetime);
		return g;
	}

	/// <summary>
	/// The extra fields go through a second Engine.Set call after the shared ones are set.
	/// prefabBullets is a one-element array holding bullet.
	/// </summary>
	static T Weapon<T>(string name, string animTrigger, float reach, GameObject bullet, params object[] fields) where T : WeaponController
	{
		var g = Template(name);
		var bulletPos = Obj("BulletPos", g, reach, 0.2f);
		return Engine.Set(Add<T>(g, "animTrigger", animTrigger, "bulletPos", bulletPos.transform, "prefabBullets", new[] { bullet }), fields);
	}

	/// <summary>
	/// Builds the enemy template named from the stage number. Its three states form a loop from
	/// idle to move to attack and back to idle, starting from idle. A chopper gets zero gravity and
	/// a StateChopperMove added with no fields, so moveFields reach StateMove only.
	/// </summary>
	static GameObject Enemy(int stage, WeaponController weapon, GameObject dieEffect, bool chopper, params object[] moveFields)
	{
		var g = Template("Enemy" + stage);
		Add<Rigidbody2D>(g, "gravityScale", chopper ? 0f : 1f);
		Add<BoxCollider2D>(g, "size", new Vector2(0.8f, 1.6f));
		Add<Renderer>(g);
		Add<Hitbox>(g, "parentHitBoxGroup", g.transform, "TeamID", 2);
		var idle = Add<StateIdle>(g, "maxIdleDuration", 1.5f);
		IState move = chopper ? Add<StateChopperMove>(g) : Add<StateMove>(g, moveFields);
		var attack = Add<StateAttack>(g);
		idle.nextState = move;
		move.nextState = attack;
		attack.nextState = idle;
		Add<EnemyController>(g, "anim", Add<Animator>(g), "facingPlayer", true, "canMove", true, "weaponController", weapon,
			"defaultState", idle, "objCreateOnDie", new[] { dieEffect });
		return g;
	}
}
