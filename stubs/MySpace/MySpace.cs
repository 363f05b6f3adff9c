// Stand-in for the host layer (MySpace.Game) and its renderer (MySpace.Render): one frame per
// call to Update, fed by the console stand-in's input script; the renderer prints text.
using System;
using Microsoft.Xna.Framework;
using PixelEngine;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace MySpace.Render
{
	/// <summary>
	/// Prints what is drawn, a line each.
	/// </summary>
	public static class TextRenderer
	{
		public static void Line(string text)
		{
			Console.WriteLine(text);
		}
	}
}

namespace MySpace.Game
{
	/// <summary>
	/// Runs a game on the console: the virtual screen size and one frame per Update.
	/// </summary>
	public class PSMHost
	{
		private PixGame game;

		/// <summary>
		/// The virtual height as given and the width in the screen's proportion.
		/// </summary>
		public void SetScreenScale(int virtualHeight, float scale, out int virtualWidth, out int outHeight)
		{
			outHeight = virtualHeight;
			virtualWidth = virtualHeight * GraphicsContext.ScreenWidth / GraphicsContext.ScreenHeight;
		}

		public void StartGame(PixGame game)
		{
			this.game = game;
		}

		/// <summary>
		/// One frame: this frame's input to the engine, then the game's Update; on "show" it draws.
		/// </summary>
		public void Update()
		{
			var input = PixGameBase.InputManager;
			var element = game.UserInterface.ActiveInputUIElement;
			input.Clear();
			switch (InputScript.Verb)
			{
				case "press":
					input.AddPressed(InputScript.Words[1]);
					break;
				case "hold":
					if (InputScript.Frame == 0)
					{
						input.AddPressed(InputScript.Words[1]);
					}
					input.Hold(InputScript.Words[1]);
					break;
				case "tap":
					element?.Tap(InputScript.Rest);
					break;
				case "touch":
					element?.HandleTouch(new PixTouch() { TouchState = InputScript.Frame == 0 ? EPixTouchState.Began : EPixTouchState.Ended, Position = new Vector2(InputScript.Number(1), InputScript.Number(2)) });
					break;
				case "swipe":
					element?.HandleGesture(new PixGesture() { GestureType = EPixGestureType.Swipe, Delta = new Vector2(InputScript.Number(1), InputScript.Number(2)) });
					break;
				case "doubletap":
					element?.HandleGesture(new PixGesture() { GestureType = EPixGestureType.DoubleTap });
					break;
			}
			game.Update(InputScript.FrameSeconds);
			if (InputScript.Verb == "show")
			{
				game.Draw();
			}
		}
	}
}
