using PixelEngine;

namespace Dragon
{
	/// <summary>
	/// The first screen: its Play button opens the zone selection.
	/// </summary>
	public class TitleScreen : PixGameState
	{
		public TitleScreen()
		{
			Element = new DialogButton("Continue", "Play");
		}

		public override void Update(float secondsElapsed)
		{
			if (PixGameBase.InputManager.WasClicked("Continue"))
			{
				PixGame.Instance.SetGameState("LevelSelection");
			}
		}
	}
}
