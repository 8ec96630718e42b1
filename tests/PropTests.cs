/*
 * Tests level props: camera follow and lock-on, a destructible crate, a spawner started by a
 * trigger, player-only triggers, tower platforms and a self-destroying timer. Each test runs
 * inside Calm's fight and adds its objects in Engine.Build. Engine.Set fills their fields by name.
 * The fight is then stepped with Game.Do, and positions, health, object counts and layers are
 * checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class PropTests
{
	// A fight whose enemy is off screen, so it neither moves nor hits.
	static PlayerController Calm(int fps = -1)
	{
		// fps is passed straight to Game.Fight. The camera test runs with both -1 and 25.
		Game.Fight(1, fps: fps);
		Game.Enemy.GetComponent<Renderer>().enabled = false;
		return Game.Player;
	}

	/// <summary>
	/// Creates an empty named object at (x, y) with z left at 0.
	/// </summary>
	static GameObject Obj(string name, float x, float y)
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y);
		return g;
	}

	[Fact]
	public void CameraFollowsWithinBoundsAndLocksOn()
	{
		var player = Calm();
		var camera = Object.FindObjectOfType<CameraController>().transform;
		Game.Do("wait 2");
		// With the player at rest, the camera settles at about (-3, 1.8).
		Assert.Equal(-3f, camera.position.x, 1);
		Assert.Equal(1.8f, camera.position.y, 1);
		// The player is moved far right to x 20, but the camera stops at x 4, its right limit.
		player.transform.position = new Vector3(20f, 0.8f);
		Game.Do("wait 3");
		Assert.Equal(4f, camera.position.x);
		var point = Obj("Point", -1f, 2.5f).transform;
		// Locked on, the camera goes to the point and not to the player. Passing null hands it
		// back to the player, so it returns to the limit of 4.
		camera.GetComponent<CameraController>().TurnLockOn(point);
		Game.Do("wait 3");
		Assert.Equal(-1f, camera.position.x, 1);
		Assert.Equal(2.5f, camera.position.y, 1);
		camera.GetComponent<CameraController>().TurnLockOn(null);
		Game.Do("wait 3");
		Assert.Equal(4f, camera.position.x);

		foreach (int fps in new[] { -1, 25 })
		{
			player = Calm(fps);
			camera = Object.FindObjectOfType<CameraController>().transform;
			Game.Do("wait 2");
			player.transform.position = new Vector3(3f, 0.8f);
			Game.Do("wait 0.5");
			Assert.Equal(0.8f, camera.position.x, 0.15f); // as far in the same time at either frame rate
		}
	}

	[Fact]
	public void CrateTakesHitsThroughItsHitboxAndLeavesRemains()
	{
		Calm();
		DestructibleObject crate = null;
		Engine.Build(() =>
		{
			var g = Obj("Crate", -2f, 0.8f);
			g.AddComponent<Renderer>();
			g.AddComponent<BoxCollider2D>();
			// The hitbox names the crate's own transform as its group, so attacks landing on its
			// collider reach the DestructibleObject.
			Engine.Set(g.AddComponent<Hitbox>(), "parentHitBoxGroup", g.transform);
			crate = Engine.Set(g.AddComponent<DestructibleObject>(), "remainingObject", Engine.Template(new GameObject("Remains")), "maxHealth", 0.5f);
		});
		// One attack takes 0.5 down to 0.25, so each hit here removes 0.25.
		Game.Do("key J", "wait 0.2");
		Assert.Equal(0.25f, crate.GetCurrentHealth());
		// The second hit empties the health. The destroyed crate then tests false, and exactly one
		// Remains clone is left.
		Game.Do("wait 0.6", "key J", "wait 0.2");
		Assert.False(crate);
		Assert.Equal(1, Game.Count("Remains"));
	}

	[Fact]
	public void SpawnerStartedByTheTriggerSpawnsWavesThenEnds()
	{
		Calm();
		ObjectSpawner spawner = null;
		TriggerEvent trigger = null;
		bool ended = false;
		Engine.Build(() =>
		{
			trigger = Engine.Set(Obj("Trigger", 0f, 0.8f).AddComponent<TriggerEvent>(), "myEvent", new UnityEvent(), "endEvent", new UnityEvent());
			trigger.gameObject.AddComponent<BoxCollider2D>();
			var g = Obj("Spawner", 5f, 1f);
			Engine.Set(g.AddComponent<DoorController>(), "anim", g.AddComponent<Animator>());
			// Four in total at two per wave gives two waves 0.5 s apart. A randomRange of 0.5
			// around x 5 gives the 4.5 to 5.5 band checked below. The trigger also serves as the
			// end trigger whose endEvent fires.
			spawner = Engine.Set(g.AddComponent<ObjectSpawner>(), "objects", new[] { Engine.Template(new GameObject("Mob")) }, "totalAmount", 4,
				"amountPerWave", 2, "spawnRate", 0.5f, "spawnPosition", g.transform, "randomRange", 0.5f, "endTriggerPlayer", trigger);
		});
		trigger.myEvent.AddListener(spawner.StartSpawn);
		trigger.endEvent.AddListener(() => ended = true);
		// Walking right into the trigger at x 0 calls StartSpawn. That opens the door's animator
		// and leaves the trigger collider set as a trigger.
		Game.Do("hold RightArrow", "wait 0.5");
		Assert.True(spawner.GetComponent<Animator>().GetBool("Open") && trigger.GetComponent<Collider2D>().isTrigger);
		Assert.Equal(0, Game.Count("Mob"));
		Game.Do("wait 0.5");
		Assert.Equal(2, Game.Count("Mob"));
		Game.Do("wait 0.5");
		Assert.Equal(4, Game.Count("Mob"));
		Assert.All(Engine.Live().Where(g => g.name == "Mob(Clone)"), g => Assert.InRange(g.transform.position.x, 4.5f, 5.5f));
		Assert.False(ended);
		// endEvent fires only after every spawned mob is gone, one frame after they are destroyed.
		foreach (var mob in Engine.Live().Where(g => g.name == "Mob(Clone)"))
		{
			Object.Destroy(mob);
		}
		Game.Do("wait 0.04");
		Assert.True(ended);
	}

	[Fact]
	public void TriggerFiresForThePlayerOnlyAndLetsItThrough()
	{
		var player = Calm();
		int fired = 0;
		Engine.Build(() =>
		{
			var t = Engine.Set(Obj("Trigger", -2f, 3f).AddComponent<TriggerEvent>(), "myEvent", new UnityEvent());
			t.gameObject.AddComponent<BoxCollider2D>();
			t.myEvent.AddListener(() => fired++);
			// The falling crate passes through the trigger, yet fired stays 0, because only the
			// player counts.
			Obj("Crate", -2f, 4.5f).AddComponent<Rigidbody2D>().gameObject.AddComponent<BoxCollider2D>();
		});
		Game.Do("wait 0.5");
		Assert.Equal(0, fired);
		// Dropped from y 5, the player falls through the trigger once. It lands back at 0.8, so
		// the trigger does not hold it up.
		player.transform.position = new Vector3(-2f, 5f);
		Game.Do("wait 0.5", "wait 1");
		Assert.Equal(1, fired);
		Assert.Equal(0.8f, player.transform.position.y, 3);
	}

	[Fact]
	public void TowerPlatformIsGroundOnlyWhenThePlayerStandsAboveIt()
	{
		var player = Calm();
		GameObject platform = null;
		Engine.Build(() =>
		{
			platform = Obj("Platform", 0f, 2.5f);
			var check = Obj("Check", 0f, 3f);
			check.transform.parent = platform.transform;
			// The check point sits 0.5 above the platform, at y 3.
			check.transform.localPosition = new Vector3(0f, 0.5f);
			Engine.Set(platform.AddComponent<TowerController>(), "checkPos", check.transform);
		});
		Game.Do("wait 0.02");
		// With the player below the check point, the platform stays on the Tower layer.
		Assert.Equal(LayerMask.NameToLayer("Tower"), platform.layer);
		player.transform.position = new Vector3(0f, 4f);
		// Just after an upward launch, the platform is still Tower. 0.3 s later, with the player
		// above, it has turned Ground.
		player.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 5f);
		Game.Do("wait 0.02");
		Assert.Equal(LayerMask.NameToLayer("Tower"), platform.layer);
		Game.Do("wait 0.3");
		Assert.Equal(LayerMask.NameToLayer("Ground"), platform.layer);
	}

	[Fact]
	public void TimedObjectGoesAfterItsTime()
	{
		Calm();
		GameObject spark = null;
		Engine.Build(() => spark = Engine.Set(new GameObject("Spark").AddComponent<DestroySelfTimer>(), "timer", 1f).gameObject);
		// The one-second timer leaves the object alive at 0.98 s and removes it by 1.02 s.
		Game.Do("wait 0.98");
		Assert.True(spark);
		Game.Do("wait 0.04");
		Assert.False(spark);
	}
}
