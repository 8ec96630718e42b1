/*
 * Each fight test starts a stage through Game.Fight, which boots, spends half a second on the
 * menu, loads Fight at the chosen level and waits past the countdown. It then drives the player
 * with typed commands and checks either the printed screen or the components directly. Movement,
 * attacks and their cooldown, hit boxes, the rules for damage, winning and losing, each stage's
 * enemy weapon and sameness across frame rates are covered.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
	/// <summary>
	/// The default height 0.8 is where the player stands on the ground, as the landing check below
	/// asserts.
	/// </summary>
	static Vector3 At(float x, float y = 0.8f)
	{
		return new Vector3(x, y);
	}

	[Fact]
	public void PlayerRunsCrouchesJumpsAndLands()
	{
		Game.Fight(1);
		var player = Game.Player;
		Assert.Contains(" Run", Game.Do("hold LeftArrow", "wait 0.5"));
		float x = player.transform.position.x;
		Assert.True(x < -5f && player.transform.right.x < 0);
		Game.Do("release LeftArrow", "hold DownArrow", "hold RightArrow");
		Assert.Contains(" Crouch\n", Game.Do("wait 0.2"));
		Assert.Equal(x, player.transform.position.x);
		Assert.Equal(1f, player.anim.GetFloat("Crouch"));
		Assert.Equal(-0.65f, player.transform.Cast<Transform>().First(t => t.name == "AttackPoint").localPosition.y);
		var screen = Game.Do("release DownArrow", "release RightArrow", "hold UpArrow", "wait 0.1");
		Assert.Contains("IsJumping", screen);
		Assert.Contains("sound jump", screen);
		Assert.True(player.anim.GetFloat("Jump") > 0 && player.transform.position.y > 1f);
		Game.Do("release UpArrow");
		Assert.DoesNotContain("IsJumping", Game.Do("wait 0.8"));
		Assert.Equal(0.8f, player.transform.position.y, 3);

		// The same half second at 25 frames a second, 0.04 s a frame, must cover the same distance
		// to within 0.2.
		Game.Fight(1, fps: 25);
		Game.Do("hold LeftArrow", "wait 0.5");
		Assert.Equal(x, Game.Player.transform.position.x, 0.2f); // as far in the same time at another frame rate
	}

	[Fact]
	public void PunchAndKickOnTheFacingSideWithCooldown()
	{
		Game.Fight(1);
		var player = Game.Player;
		Game.Do("key J", "wait 0.1");
		var box = Engine.Live().Single(g => g.name == "PlayerHit(Clone)").transform;
		// The player stands at x -3 at a stage start, as the restart test shows, so a punch box at
		// -2.4 lies on its right.
		Assert.Equal(-2.4f, box.position.x, 3);
		Assert.True(player.anim.GetBool("Punch") && player.GetCurrentHealth() == 1f, "own team is not hurt");
		Game.Do("key K", "wait 0.1");
		Assert.False(player.anim.GetBool("Kick"), "cooldown");
		// A tap of LeftArrow turns the player; once 0.3 s has let the cooldown pass, the kick box
		// appears beyond its left side, mirrored by a negative x scale.
		Game.Do("hold LeftArrow", "release LeftArrow", "wait 0.3", "key K", "wait 0.1");
		box = Engine.Live().Single(g => g.name == "PlayerHit(Clone)").transform;
		Assert.True(player.anim.GetBool("Kick") && box.position.x < player.transform.position.x - 0.9f && box.localScale.x < 0);
		Game.Do("wait 0.5", "click Jump", "wait 0.1");
		Assert.True(player.transform.position.y > 1f);
		Game.Do("click Punch", "wait 0.1");
		Assert.InRange(player.transform.position.x - Engine.Live().Single(g => g.name == "PlayerHit(Clone)").transform.position.x, 0.9f, 1.1f);
		Game.Do("wait 1", "click Kick", "wait 0.1");
		Assert.Equal(1, Game.Count("PlayerHit"));
	}

	[Fact]
	public void HitDamagesTheOwnerWithHitStopAndRemovesTheBox()
	{
		Game.Fight(1);
		Game.Enemy.transform.position = At(-2f);
		// The enemy at -2 is inside the punch box near -2.4; the hit takes 0.25 of its health,
		// freezes time at scale 0 and swaps the box for a HitEffect.
		var screen = Game.Do("key J", "wait 0.12");
		Assert.Contains("scale 0", screen);
		Assert.Contains("Enemy1(Clone) 0.75", screen);
		Assert.Contains("objects: HitEffect\nlog: sound hit", screen);
		Assert.Contains("scale 1", Game.Do("wait 0.3"));
	}

	[Fact]
	public void BoxesRemovedByGroundAndDashStopped()
	{
		Game.Fight(1);
		var enemy = Game.Enemy;
		enemy.transform.position = At(-1.5f);
		var player = Game.Player;
		player.transform.position = At(-3f, 1.5f);
		player.GetComponent<Rigidbody2D>().velocity = new Vector2(3f, 0f);
		// Moving through the air at 3 units a second, the kick both hurts the enemy and zeroes the
		// player's horizontal velocity.
		Game.Do("key K", "wait 0.12");
		Assert.Equal(0.75f, enemy.GetCurrentHealth());
		Assert.Equal(0f, player.GetComponent<Rigidbody2D>().velocity.x);
		Game.Do("wait 1", "key J", "wait 0.1");
		// Moved down to y 0.2, the box is gone within two fixed steps.
		Engine.Live().Single(g => g.name == "PlayerHit(Clone)").transform.position = At(-5f, 0.2f);
		Game.Do("wait 0.04");
		Assert.Equal(0, Game.Count("PlayerHit"));
	}

	[Fact]
	public void OneDamagePerGroupPerStepAndNoneOffScreen()
	{
		Game.Fight(1);
		var player = Game.Player;
		Hitbox second = null;
		Engine.Build(() => second = Engine.Set(new GameObject("Arm") { transform = { parent = player.transform } }.AddComponent<Hitbox>(),
			"parentHitBoxGroup", player.transform, "TeamID", 1));
		player.gameObject.SendMessage("Awake");
		player.GetComponent<Hitbox>().Damage(0.1f);
		// Both hitboxes share the player as their group, so two hits in one step cost only 0.1 in
		// all; the next step allows another.
		second.Damage(0.1f);
		Assert.Equal(0.9f, player.GetCurrentHealth(), 3);
		Game.Do("wait 0.02");
		second.Damage(0.1f);
		Assert.Equal(0.8f, player.GetCurrentHealth(), 3);
		// With its renderer disabled the player is not visible, and a hit does no damage.
		player.GetComponent<Renderer>().enabled = false;
		Game.Do("wait 0.02");
		second.Damage(0.1f);
		Assert.Equal(0.8f, player.GetCurrentHealth(), 3);
	}

	[Fact]
	public void HealthBarsFollowHealthWithinBounds()
	{
		Game.Fight(1);
		Game.Player.Damage(0.3f);
		Game.Enemy.Damage(-2f);
		Assert.Contains("MyHealth 0.70 EnemyHealth 1.00", Game.Do("wait 0.02"));
	}

	[Fact]
	public void PlayerLosesAndGoesBackToTheMenu()
	{
		Game.Fight(1);
		// After one F10 press a full hit leaves health at 1; a second press makes damage count
		// again.
		Game.Do("key F10");
		Game.Player.Damage(1f);
		Assert.Equal(1f, Game.Player.GetCurrentHealth());
		Game.Do("key F10");
		Game.Player.Damage(1f);
		var screen = Game.Do("wait 0.02");
		Assert.Contains("shown: PanelGameOver\n", screen);
		Assert.Contains("scale 0", screen);
		Assert.Contains("dead", screen);
		Assert.Contains("sound fail", screen);
		Assert.False(Game.Player.GetComponent<Collider2D>().enabled);
		Assert.Equal(4, GameManager.Instance.Life);
		Assert.Contains("[MainScene]", Game.Do("wait 2.1"));
	}

	[Fact]
	public void WinningEveryStageReturnsToTheMenuWithAllUnlocked()
	{
		Game.Fight(1);
		for (int level = 1; level <= 5; level++)
		{
			var enemy = Game.Enemy;
			Assert.Equal("Enemy" + level + "(Clone)", enemy.name);
			enemy.Damage(1f);
			var screen = Game.Do("wait 0.02");
			Assert.Contains("shown: PanelWin", screen);
			Assert.Contains("sound clear", screen);
			Assert.Contains("DieEffect", screen);
			Assert.True(enemy.currentWeapon == null);
			Assert.True(enemy.GetComponentsInChildren<Collider2D>().All(c => c.gameObject.layer == 0));
			Game.Do("wait 2", "wait 4.1");
		}
		Assert.Contains("[MainScene] time", Game.Do("wait 0.1"));
		Assert.Contains("Level 5 MaxLevel 5", Game.Do("call MainSceneManager.SelectStage"));
		Assert.Contains("EnemyIcon=Char5 StageIndex=5 Play", Game.Do("call MainSceneManager.PreviousStage", "call MainSceneManager.NextStage"));
	}

	[Fact]
	public void EnemyApproachesFleesAndStopsWhenNotVisible()
	{
		// A first run at 25 frames a second records where the enemy gets to in 4.5 s, for the
		// comparison below.
		Game.Fight(1, fps: 25);
		Game.Do("wait 4.5");
		float slow = Game.Enemy.transform.position.x;
		Game.Fight(1);
		var enemy = Game.Enemy;
		Game.Do("wait 4.5");
		Assert.True(enemy.transform.position.x < 3f && enemy.transform.right.x < 0);
		Assert.Equal(enemy.transform.position.x, slow, 0.2f); // as far in the same time at another frame rate
		Game.Player.transform.position = At(enemy.transform.position.x - 0.3f);
		float x = enemy.transform.position.x;
		Game.Do("wait 2");
		// Put 0.3 units from the player, the enemy moves more than one unit away, in either
		// direction, within two seconds.
		Assert.True(enemy.transform.position.x - x > 1f || x - enemy.transform.position.x > 1f, "fled");
		enemy.GetComponent<Renderer>().enabled = false;
		x = enemy.transform.position.x;
		Game.Do("wait 2");
		Assert.Equal(x, enemy.transform.position.x);
	}

	[Theory]
	[InlineData(1, "EnemyHit")]
	[InlineData(2, "Bullet")]
	[InlineData(3, "Explosion")]
	[InlineData(4, "Missile")]
	[InlineData(5, "Bullet")]
	public void EachStageEnemyHurtsThePlayerWithItsWeapon(int level, string weapon)
	{
		Game.Fight(level);
		bool seen = false;
		// Up to 300 waits of 0.06 s, 18 s in all, until the weapon's name has appeared on some
		// screen and the player has lost health.
		for (int i = 0; i < 300 && !(seen && Game.Player.GetCurrentHealth() < 1f); i++)
		{
			seen |= Game.Do("wait 0.06").Contains(weapon);
		}
		Assert.True(seen && Game.Player.GetCurrentHealth() < 1f);
	}

	[Fact]
	public void GunUsesItsMeleeUpCloseAndMissilesVanishWithoutTarget()
	{
		Game.Fight(2);
		var enemy = Game.Enemy;
		Game.Player.transform.position = At(enemy.transform.position.x - 1f);
		// With the player one unit away, the gun's attack does melee damage of 0.1 and fires no
		// bullet.
		enemy.currentWeapon.Attack();
		Game.Do("wait 0.12");
		Assert.Equal(0.9f, Game.Player.GetCurrentHealth(), 3);
		Assert.Equal(0, Game.Count("Bullet"));

		Game.Fight(4);
		while (Game.Count("Missile") == 0)
		{
			Game.Do("wait 0.02");
		}
		var missile = Engine.Live().First(g => g.name == "Missile(Clone)");
		// Without a target the missile is destroyed within 0.4 s, and a destroyed object tests
		// false.
		missile.GetComponent<BulletMovement>().SetTarget(null);
		Game.Do("wait 0.4");
		Assert.False(missile);
	}
}
