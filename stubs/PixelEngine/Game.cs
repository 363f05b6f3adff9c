// Stand-in for the maker's engine (PixelEngine): the game, its states, sound, images, colours,
// input and save state. Images are blank placeholders; sounds and drawing print text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using MySpace.Render;

namespace PixelEngine
{
	/// <summary>
	/// The running game: screen size, user interface and input.
	/// </summary>
	public class PixGameBase
	{
		public static PixGameBase Instance;
		public static bool HasSimpleController;
		public static PixInputManager InputManager;

		public int ScreenWidth, ScreenHeight;
		public PixUserInterface UserInterface = new PixUserInterface();

		/// <summary>
		/// A blank placeholder of 16 x 16 scaled pixels under any name.
		/// </summary>
		public PixImage GetImage(string name)
		{
			return new PixImage(name, 16 * PixGame.PixelScale, 16 * PixGame.PixelScale);
		}
	}

	/// <summary>
	/// The game with its named states, sound, background colour and content folder.
	/// </summary>
	public class PixGame : PixGameBase
	{
		public static int PixelScale = 1;
		public static new PixGame Instance;
		public static readonly string ContentFolder = Path.Combine(AppContext.BaseDirectory, "Content");

		public PixColor BackgroundColor;
		public PixImage SingleWhitePixelImage = new PixImage("WhitePixel", 1, 1);
		public PixGameState State;
		private Dictionary<string, PixGameState> states = new Dictionary<string, PixGameState>();

		public PixGame(int screenWidth, int screenHeight)
		{
			Instance = this;
			PixGameBase.Instance = this;
			ScreenWidth = screenWidth;
			ScreenHeight = screenHeight;
			InputManager = new PixInputManager();
			PixSaveState.Load();
		}

		public void AddGameState(string name, PixGameState state)
		{
			states[name] = state;
		}

		public void SetGameState(string name)
		{
			State = states[name];
			State.Start();
		}

		public void PlaySound(string name)
		{
			TextRenderer.Line("sound " + name);
		}

		/// <summary>
		/// Reads an object from an XML file under the content folder; '\' separates folders.
		/// </summary>
		public object DeserializeXml(string path, Type type)
		{
			using (var stream = File.OpenRead(Path.Combine(ContentFolder, path.Replace('\\', '/'))))
			{
				return new XmlSerializer(type).Deserialize(stream);
			}
		}

		public void Update(float secondsElapsed)
		{
			State.Update(secondsElapsed);
		}

		public void Draw()
		{
			TextRenderer.Line("background " + BackgroundColor);
			State.Draw();
		}
	}

	/// <summary>
	/// A blank image with a name and size; drawn as its name.
	/// </summary>
	public class PixImage
	{
		public string Name;
		public int Width, Height;

		public PixImage(string name, int width, int height)
		{
			Name = name;
			Width = width;
			Height = height;
		}

		public void Draw()
		{
			TextRenderer.Line("<" + Name + ">");
		}
	}

	public struct PixColor
	{
		public static readonly PixColor Yellow = new PixColor(255, 255, 0);
		public int R, G, B;

		public PixColor(int r, int g, int b)
		{
			R = r;
			G = g;
			B = b;
		}

		public override string ToString()
		{
			return R + "," + G + "," + B;
		}
	}

	/// <summary>
	/// The ad service's interface.
	/// </summary>
	public interface IAdInterface
	{
		void ShowBanner(string name);
	}

	/// <summary>
	/// The store's settings: no title-safe area, and no ad service here.
	/// </summary>
	public static class AppStore
	{
		public static bool NeedsTitleSafeArea;
		public static IAdInterface AdInterface;
	}

	public static class PixExtensions
	{
		/// <summary>
		/// The remainder in 0..n-1, for negative values too.
		/// </summary>
		public static int Mod(this int value, int n)
		{
			return (value % n + n) % n;
		}
	}

	/// <summary>
	/// Saved values by key, kept in a file beside the program so they last from run to run.
	/// </summary>
	public static class PixSaveState
	{
		private static readonly string fileName = Path.Combine(AppContext.BaseDirectory, "Dragon.save");
		private static Dictionary<string, string> values = new Dictionary<string, string>();

		public static void Load()
		{
			values.Clear();
			if (File.Exists(fileName))
			{
				foreach (var line in File.ReadAllLines(fileName))
				{
					var parts = line.Split('=');
					values[parts[0]] = parts[1];
				}
			}
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void SetBool(string key, bool value)
		{
			values[key] = value.ToString();
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value.ToString();
		}

		/// <summary>
		/// Leaves value as it is where the key is missing.
		/// </summary>
		public static void TryGetInt(string key, ref int value)
		{
			string text;
			if (values.TryGetValue(key, out text))
			{
				value = int.Parse(text);
			}
		}

		public static void Save()
		{
			File.WriteAllLines(fileName, values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	/// <summary>
	/// This frame's pressed and held buttons by input name, and axes made of two buttons.
	/// </summary>
	public class PixInputManager
	{
		private HashSet<string> pressed = new HashSet<string>(), held = new HashSet<string>();
		private Dictionary<string, string[]> axes = new Dictionary<string, string[]>();

		public bool WasClicked(string name)
		{
			return pressed.Contains(name);
		}

		public bool WasPressed(string name)
		{
			return pressed.Contains(name);
		}

		public void AddPressed(string name)
		{
			pressed.Add(name);
		}

		public void Hold(string name)
		{
			held.Add(name);
		}

		/// <summary>
		/// Forgets this frame's buttons: at each frame's start, and once a popup takes a click.
		/// </summary>
		public void Clear()
		{
			pressed.Clear();
			held.Clear();
		}

		public void AddAxis(string name, string negative, string positive)
		{
			axes[name] = new string[] { negative, positive };
		}

		/// <summary>
		/// -1 while the axis's first button is down or pressed, +1 for its second, else 0.
		/// </summary>
		public float GetAxis(string name)
		{
			var buttons = axes[name];
			return IsDown(buttons[0]) ? -1 : IsDown(buttons[1]) ? 1 : 0;
		}

		private bool IsDown(string name)
		{
			return held.Contains(name) || pressed.Contains(name);
		}
	}
}
