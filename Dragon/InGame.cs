using PixelEngine;

namespace Dragon
{
	/// <summary>
	/// The play: a zone's levels in rotation, the player against waves of enemies, the joust,
	/// lives, score, hi score and rain in the Sky zone.
	/// </summary>
	public class InGame : PopupGameState
	{
		public static InGame Instance;

		public ZoneInfo ZoneInfo;
		public Player Player;
		public PixScene Scene;
		public Level Level;
		public PixelParticleSystem Particles;
		public int Score;

		private int levelPos, lives, wave, drops;
		private float rainSeconds;
		private bool gameOver;
		private TextBlock hud = new TextBlock();

		public InGame()
			:
			base(PixGameBase.Instance.GetImage("PopupOutline"))
		{
			Instance = this;
			var dock = new Dock();
			dock.Children.Add(new TapOverlay());
			dock.Children.Add(hud);
			Element = dock;
		}

		/// <summary>
		/// Loads that level of the zone's rotation.
		/// </summary>
		public void SetLevelPos(int pos)
		{
			levelPos = pos.Mod(ZoneInfo.LevelRotation.Length);
			Level = Level.LoadLevel(ZoneInfo.LevelRotation[levelPos]);
		}

		/// <summary>
		/// A new run: no score, three lives, wave 1, the player at the level's start.
		/// </summary>
		public void Reset()
		{
			Score = 0;
			lives = 3;
			wave = 1;
			gameOver = false;
			Particles = new PixelParticleSystem();
			Particles.AddType("Dust", new SimplePhysicsParticle());
			Particles.AddType("Rain", new RainParticle());
			Scene = new PixScene();
			Player = new Player();
			Scene.Add(Player, "Player");
			StartWave();
		}

		public void LoseLife()
		{
			lives--;
			if (lives <= 0)
			{
				GameOver();
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			if (gameOver || PixGame.Instance.State != this)
			{
				return;
			}

			Scene.Update(secondsElapsed);
			if (ZoneInfo.BaseName == "Sky")
			{
				for (rainSeconds += secondsElapsed; rainSeconds > 0.1f; rainSeconds -= 0.1f)
				{
					drops++;
					Particles.Emit("Rain", drops * 211 % PixGame.Instance.ScreenWidth, 0).DY = 200 * PixGame.PixelScale;
				}
			}
			Particles.Update(secondsElapsed);

			// Joust: the higher flier wins.
			var enemy = Scene.CheckCollision(Player, Player.Mask, "Enemy") as Enemy;
			if (enemy != null && !Player.KnockedOut)
			{
				if (Player.Y < enemy.Y)
				{
					enemy.LoseJoust();
				}
				else
				{
					Player.LoseJoust();
				}
			}

			if (!gameOver && Scene.GetCollisionGroup("Enemy").Count == 0)
			{
				NextWave();
			}
			hud.Text = "Score: " + Score + "  Lives: " + lives + "  Wave: " + wave;
		}

		public override void Draw()
		{
			PixGameBase.Instance.GetImage(Level.BackgroundImageName).Draw();
			Level.Draw();
			Scene.Draw();
			Particles.Draw();
			base.Draw();
		}

		/// <summary>
		/// The player back at the level's start, and wave + 1 enemies spread across the top.
		/// </summary>
		private void StartWave()
		{
			Player.X = Level.StartX;
			Player.Y = Level.StartY;
			Player.DX = Player.DY = 0;
			int count = wave + 1;
			for (int i = 0; i < count; i++)
			{
				Scene.Add(new Enemy((2 * i + 1) * PixGame.Instance.ScreenWidth / (2 * count), DragonGame.TileSize * (1 + i % 3), i % 2 == 0 ? 1 : -1), "Enemy");
			}
		}

		/// <summary>
		/// Keeps the zone's best cleared wave, then the next level of the rotation and the next wave.
		/// </summary>
		private void NextWave()
		{
			KeepHigher(ZoneInfo.BaseName + "MaxWave", wave);
			wave++;
			SetLevelPos(levelPos + 1);
			StartWave();
		}

		/// <summary>
		/// Keeps the hi score; a popup names a newly opened zone, else tells the score. Both lead
		/// back to the zone selection.
		/// </summary>
		private void GameOver()
		{
			gameOver = true;
			KeepHigher(ZoneInfo.BaseName + "HiScore", Score);
			var zone = LevelSelector.CheckForNewlyUnlockedZone();
			if (zone != null)
			{
				ShowPopup(new UnlockPopup(zone));
			}
			else
			{
				ShowPopup("Game Over\nScore: " + Score, new DialogInput[] {
					new DialogInput() { Text = "Continue", ButtonName = "ContinueOrBack", Action = delegate() { PixGame.Instance.SetGameState("LevelSelection"); } }
				});
			}
		}

		private static void KeepHigher(string key, int value)
		{
			int saved = 0;
			PixSaveState.TryGetInt(key, ref saved);
			if (value > saved)
			{
				PixSaveState.SetInt(key, value);
				PixSaveState.Save();
			}
		}
	}
}
