using System;
using System.IO;
using MySpace.Game;
using Sce.PlayStation.Core.Input;
using Xunit;

// The engine stand-in keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dragon.Tests
{
	/// <summary>
	/// Starts the game as AppMain does and feeds it input scripts; the save file lives in the
	/// tests' output folder.
	/// </summary>
	public static class Harness
	{
		private static PSMHost host;

		public static string Start(string script, bool fresh = true)
		{
			if (fresh)
			{
				File.Delete(Path.Combine(AppContext.BaseDirectory, "Dragon.save"));
			}
			int width, height;
			host = new PSMHost();
			host.SetScreenScale(720, 0.5f, out width, out height);
			host.StartGame(new DragonGame(width, height));
			return Play(script);
		}

		/// <summary>
		/// Starts the game and plays the Jungle, past the tutorial offer.
		/// </summary>
		public static void StartJungle()
		{
			Start("tap Play\ntap No, thanks\ntap Play");
		}

		public static string Play(string script)
		{
			var output = new StringWriter();
			Console.SetOut(output);
			Console.SetIn(new StringReader(script));
			while (InputScript.Advance())
			{
				host.Update();
			}
			return output.ToString();
		}
	}
}
