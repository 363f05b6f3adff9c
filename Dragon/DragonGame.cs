using PixelEngine;

namespace Dragon
{
	/// <summary>
	/// The game: a virtual screen 240 unscaled pixels high, its tile grid, the input axis and the
	/// three screens, starting on the title screen.
	/// </summary>
	public class DragonGame : PixGame
	{
		public static int TileSize, NumTilesX, NumTilesY;

		/// <summary>
		/// The folder whose Levels/ Level.LoadLevel reads.
		/// </summary>
		public static string SourcePath = ContentFolder;

		public DragonGame(int virtualWidth, int virtualHeight)
			:
			base(virtualWidth, virtualHeight)
		{
			PixelScale = virtualHeight / 240;
			TileSize = 16 * PixelScale;
			NumTilesX = virtualWidth / TileSize + 1;
			NumTilesY = virtualHeight / TileSize;

			InputManager.AddAxis("MoveLeftRight", "Left", "Right");

			AddGameState("TitleScreen", new TitleScreen());
			AddGameState("LevelSelection", new LevelSelection());
			AddGameState("InGame", new InGame());
			SetGameState("TitleScreen");
		}
	}
}
