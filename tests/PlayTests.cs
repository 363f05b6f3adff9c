/*
 * Plays the Jungle and checks movement, the joust, lives, waves, unlocks and rain. The two
 * properties always read the current InGame instance, because StartJungle or a wave change
 * replaces the player and enemies. Many tests change positions or call LoseJoust directly. They
 * then run "wait 0" so that one update applies the game's rules before asserting.
 */
using System.Linq;
using PixelEngine;
using Xunit;
using static Dragon.Tests.Harness;

namespace Dragon.Tests
{
	/// <summary>
	/// Flying, the joust, waves, unlocking, rain and touch play.
	/// </summary>
	public class PlayTests
	{
		private static Player Player
		{
			get { return InGame.Instance.Player; }
		}

		private static Enemy[] Enemies
		{
			// Reads the enemies from the scene's "Enemy" collision group, so enemies that have
			// left that group are no longer counted.
			get { return InGame.Instance.Scene.GetCollisionGroup("Enemy").Cast<Enemy>().ToArray(); }
		}

		[Fact]
		public void PlayerWalksFlapsAndStandsIdle()
		{
			StartJungle();
			Play("wait 1");
			float x = Player.X, y = Player.Y;
			Assert.True(Player.OnGround);
			Assert.Contains("Dragon Walk", Play("hold Right 0.5\nshow"));
			Assert.True(Player.X > x);
			Assert.Contains("Dragon Idle", Play("wait 0.5\nshow"));
			Play("press Flap\nwait 0.1");
			Assert.True(Player.Y < y);
		}

		[Fact]
		public void KnockedOutPlayerRevivesByFlapAfterFourSecondsOrByItselfAtSeven()
		{
			StartJungle();
			Player.LoseJoust();
			// At 3.9 seconds a flap does not yet revive the player; at 4.1 seconds it does.
			Play("wait 3.9\npress Flap");
			Assert.True(Player.KnockedOut);
			Play("wait 0.2\npress Flap");
			Assert.False(Player.KnockedOut);
			Player.LoseJoust();
			// With no input the player stays out at 6.9 seconds and is up again by 7.1.
			Play("wait 6.9");
			Assert.True(Player.KnockedOut);
			Play("wait 0.2");
			Assert.False(Player.KnockedOut);
		}

		[Fact]
		public void HigherFlierWinsTheJoust()
		{
			StartJungle();
			var enemies = Enemies;
			Player.X = enemies[0].X;
			// Twenty pixels above the enemy wins the joust. That is worth 250 points and leaves
			// one of the two enemies.
			Player.Y = enemies[0].Y - 20;
			Play("wait 0");
			Assert.Equal(250, InGame.Instance.Score);
			Assert.Single(Enemies);

			// Lost from below: a life, and only enemies within 100 scaled pixels turn around.
			StartJungle();
			enemies = Enemies;
			Player.X = enemies[0].X;
			Player.Y = enemies[0].Y + 20;
			// Two updates are played, and the shown Lives count drops from 3 to 2.
			var shown = Play("wait 0\nwait 0\nshow");
			Assert.True(Player.KnockedOut);
			Assert.Contains("Lives: 2", shown);
			Assert.True(enemies[0].DX < 0);
			Assert.True(enemies[1].DX < 0);
		}

		[Fact]
		public void LastLifeEndsTheGameAndKeepsTheHiScore()
		{
			StartJungle();
			Enemies[0].LoseJoust();
			Player.LoseJoust();
			Player.LoseJoust();
			// Two losses still leave a life, so no popup appears until the third.
			Assert.DoesNotContain("popup:", Play("show"));
			Player.LoseJoust();
			Assert.Contains("popup: Game Over\nScore: 250", Play("show"));
			Assert.Contains("Hi Score: 250", Play("tap Continue\nshow"));
		}

		[Fact]
		public void ClearedWaveLoadsTheNextLevelWithMoreEnemies()
		{
			StartJungle();
			foreach (var enemy in Enemies)
			{
				enemy.LoseJoust();
			}
			// One update lets the game see the cleared wave and load Jungle2, recording wave 1 as
			// the Jungle's best.
			Play("wait 0");
			Assert.Equal("Jungle2", InGame.Instance.Level.Name);
			Assert.Equal(3, Enemies.Length);
			int maxWave = 0;
			PixSaveState.TryGetInt("JungleMaxWave", ref maxWave);
			Assert.Equal(1, maxWave);
		}

		[Fact]
		public void ClearingWaveThreeOfTheJungleOpensTheRuins()
		{
			StartJungle();
			for (int wave = 1; wave <= 3; wave++)
			{
				foreach (var enemy in Enemies)
				{
					enemy.LoseJoust();
				}
				Play("wait 0");
			}
			// Losing all three lives ends the game, and the game-over flow then reports the Ruins
			// unlock.
			Player.LoseJoust();
			Player.LoseJoust();
			Player.LoseJoust();
			Assert.Contains("popup: The Ruins is now unlocked!", Play("show"));
			var shown = Play("tap Continue\npress MenuRight\nshow");
			Assert.Contains("The Ruins\n", shown);
			Assert.Contains("[Play]", shown);
		}

		[Fact]
		public void RainFallsInTheSkyZone()
		{
			Start("tap Play\ntap No, thanks");
			// The test relies on this save value to make the Sky, reached by wrapping left,
			// playable.
			PixSaveState.SetInt("VolcanoMaxWave", 9);
			Assert.Contains("\nRain ", Play("press MenuLeft\ntap Play\nwait 0.5\nshow"));
		}

		[Fact]
		public void RainPushesDownTheEnemyBeforeThePlayer()
		{
			StartJungle();
			var enemy = Enemies[0];
			Player.X = enemy.X;
			Player.Y = enemy.Y;
			float enemyDY = enemy.DY, playerDY = Player.DY;
			// A rain drop one pixel inside the enemy adds 2 * PixelScale to the enemy's DY. The
			// player at the same spot is left unchanged, and the particle call returns false.
			Assert.False(new RainParticle().UpdateParticle(new PixParticle() { X = enemy.X + 1, Y = enemy.Y + 1 }, 0));
			Assert.Equal(enemyDY + 2 * PixGame.PixelScale, enemy.DY);
			Assert.Equal(playerDY, Player.DY);
			// Right after the rain hit, a flap is expected not to start the Flap animation.
			enemy.Flap();
			Assert.NotEqual("Flap", enemy.Animation.CurrentSequence.Name);
		}

		[Fact]
		public void TouchTurnsThePlayerAndLiftingFlaps()
		{
			StartJungle();
			// A touch on the left of the screen turns the player left, and lifting it flaps
			// upward. The touch at 1200 below turns right.
			Play("wait 1\ntouch 100 300\nwait 0");
			Assert.True(Player.DX < 0);
			Assert.True(Player.DY < 0);
			Play("wait 1\ntouch 1200 300\nwait 0");
			Assert.True(Player.DX > 0);
		}
	}
}
