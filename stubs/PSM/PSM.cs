// Stand-in for the console's SDK (Sce.PlayStation.Core): the device is a typed input script on
// standard input, one command a line, and the screen is 960 x 544.
using System;
using System.Globalization;

namespace Sce.PlayStation.Core.Graphics
{
	/// <summary>
	/// The console's screen size in pixels.
	/// </summary>
	public static class GraphicsContext
	{
		public const int ScreenWidth = 960, ScreenHeight = 544;
	}
}

namespace Sce.PlayStation.Core.Input
{
	/// <summary>
	/// The input script's current command: Verb, its Words, the Rest of the line after the verb,
	/// and which of its frames (1/60 s each) this is.
	/// </summary>
	public static class InputScript
	{
		public const float FrameSeconds = 1f / 60;
		public static string Verb = "";
		public static string Rest = "";
		public static string[] Words = new string[0];
		public static int Frame, Frames;

		/// <summary>
		/// Moves to the next frame, reading the next command once the last one's frames are done.
		/// False at the end of input.
		/// </summary>
		public static bool Advance()
		{
			if (++Frame < Frames)
			{
				return true;
			}
			string line;
			do
			{
				line = Console.In.ReadLine();
				if (line == null)
				{
					return false;
				}
				line = line.Trim();
			} while (line == "" || line.StartsWith("#"));

			Words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Verb = Words[0];
			Rest = line.Substring(Verb.Length).Trim();
			Frame = 0;
			Frames = Verb == "wait" ? ToFrames(Words[1]) : Verb == "hold" ? ToFrames(Words[2]) : Verb == "touch" ? 2 : 1;
			return true;
		}

		public static float Number(int word)
		{
			return float.Parse(Words[word], CultureInfo.InvariantCulture);
		}

		private static int ToFrames(string seconds)
		{
			return Math.Max(1, (int)Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) / FrameSeconds));
		}
	}
}

namespace Sce.PlayStation.Core.Environment
{
	/// <summary>
	/// The system's event pump: reads the device's input. At the end of input the program ends.
	/// </summary>
	public static class SystemEvents
	{
		public static void CheckEvents()
		{
			if (!Sce.PlayStation.Core.Input.InputScript.Advance())
			{
				System.Environment.Exit(0);
			}
		}
	}
}
