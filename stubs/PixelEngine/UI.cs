// Stand-in for the maker's engine (PixelEngine): game states, popups and the user interface.
// No layout is computed: alignments, paddings and sizes are kept as they are set. Drawing prints
// texts, buttons as [Text] and images as <Name>.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using MySpace.Render;

namespace PixelEngine
{
	public enum EHorizontalAlignment { Left, Center, Right, Stretch }
	public enum EVerticalAlignment { Top, Center, Stretch }
	public enum EPixGestureType { Swipe, DoubleTap }
	public enum EPixTouchState { Began, Moving, Stationary, Ended, Click }

	public class PixGesture
	{
		public EPixGestureType GestureType;
		public Vector2 Delta;
	}

	public class PixTouch
	{
		public EPixTouchState TouchState;
		public Vector2 Position;
	}

	public class PixUserInterface
	{
		public bool NeedLayoutUpdate;

		/// <summary>
		/// The element that takes input: the top open popup, else the state's Element.
		/// </summary>
		public UIElement ActiveInputUIElement
		{
			get { return PixGame.Instance.State?.ActiveElement; }
		}
	}

	public class UIElement
	{
		public EHorizontalAlignment HorizontalAlignment;
		public EVerticalAlignment VerticalAlignment;
		public float HorizontalPadding, VerticalPadding, Width, Height;
		public bool Visible = true;

		public virtual bool HandleGesture(PixGesture gesture)
		{
			return false;
		}

		public virtual void HandleInput(PixInputManager inputManager)
		{
		}

		public virtual bool HandleTouch(PixTouch touch)
		{
			return false;
		}

		/// <summary>
		/// A finger taps the button that shows label; false where there is none.
		/// </summary>
		public virtual bool Tap(string label)
		{
			return false;
		}

		public virtual void Draw()
		{
		}
	}

	/// <summary>
	/// Holds children and hands input, gestures, touches and taps to the visible ones.
	/// </summary>
	public class Dock : UIElement
	{
		public List<UIElement> Children = new List<UIElement>();

		private IEnumerable<UIElement> Shown
		{
			get { return Children.Where(child => child.Visible).ToList(); }
		}

		public override bool HandleGesture(PixGesture gesture)
		{
			return Shown.Any(child => child.HandleGesture(gesture));
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			foreach (var child in Shown)
			{
				child.HandleInput(inputManager);
			}
		}

		public override bool HandleTouch(PixTouch touch)
		{
			return Shown.Any(child => child.HandleTouch(touch));
		}

		public override bool Tap(string label)
		{
			return Shown.Any(child => child.Tap(label));
		}

		public override void Draw()
		{
			foreach (var child in Shown)
			{
				child.Draw();
			}
		}
	}

	public class HorizontalStack : Dock
	{
	}

	public class VerticalStack : Dock
	{
	}

	/// <summary>
	/// A frame around one child.
	/// </summary>
	public class NinePatch : Dock
	{
		public NinePatch(PixImage image, bool fill)
		{
		}

		public UIElement Child
		{
			set
			{
				Children.Clear();
				Children.Add(value);
			}
		}
	}

	public class TextBlock : UIElement
	{
		public string Text;
		public PixColor TextColor;
		public bool Greedy;

		public override void Draw()
		{
			TextRenderer.Line(Text);
		}
	}

	public class ImageElement : UIElement
	{
		private PixImage image;

		public ImageElement(string imageName)
		{
			image = PixGameBase.Instance.GetImage(imageName);
		}

		public override void Draw()
		{
			image.Draw();
		}
	}

	/// <summary>
	/// A button showing text; a tap on it presses its buttonName.
	/// </summary>
	public class DialogButton : UIElement
	{
		private string buttonName, text;

		public DialogButton(string buttonName, string text)
		{
			this.buttonName = buttonName;
			this.text = text;
		}

		public override bool Tap(string label)
		{
			if (label == text)
			{
				PixGameBase.InputManager.AddPressed(buttonName);
			}
			return label == text;
		}

		public override void Draw()
		{
			TextRenderer.Line("[" + text + "]");
		}
	}

	/// <summary>
	/// A button showing an image, tapped by the image's name.
	/// </summary>
	public class ImageTouchButton : DialogButton
	{
		public ImageTouchButton(string buttonName, string imageName)
			:
			base(buttonName, imageName)
		{
		}
	}

	public class PixGameState
	{
		public UIElement Element;

		public virtual UIElement ActiveElement
		{
			get { return Element; }
		}

		public virtual void Start()
		{
		}

		public virtual void Update(float secondsElapsed)
		{
		}

		public virtual void Draw()
		{
			Element?.Draw();
		}
	}

	/// <summary>
	/// A state that shows popups over its Element; the top popup takes the input while it is open.
	/// </summary>
	public class PopupGameState : PixGameState
	{
		public float PopupHorizontalPadding, PopupVerticalPadding;
		private List<InputDialog> popups = new List<InputDialog>();

		public PopupGameState(PixImage outline)
		{
		}

		public override UIElement ActiveElement
		{
			get { return popups.Count > 0 ? popups[popups.Count - 1] : Element; }
		}

		public void ShowPopup(string text, DialogInput[] inputs)
		{
			ShowPopup(new InputDialog(text, inputs));
		}

		public void ShowPopup(InputDialog popup)
		{
			popups.Add(popup);
		}

		public override void Update(float secondsElapsed)
		{
			ActiveElement?.HandleInput(PixGameBase.InputManager);
			popups.RemoveAll(popup => popup.Closed);
		}

		public override void Draw()
		{
			base.Draw();
			foreach (var popup in popups)
			{
				popup.Draw();
			}
		}
	}

	public class DialogInput
	{
		public string Text, ButtonName;
		public Action Action;
		public bool CloseOnInput = true;
	}

	/// <summary>
	/// A popup's text and a button per input. "ContinueOrBack" answers Continue or MenuBack.
	/// </summary>
	public class InputDialog : Dock
	{
		public bool Closed;
		private string text;
		private DialogInput[] inputs;

		public InputDialog(string text, DialogInput[] inputs)
		{
			this.text = text;
			this.inputs = inputs;
			foreach (var input in inputs)
			{
				Children.Add(new DialogButton(input.ButtonName, input.Text));
			}
		}

		/// <summary>
		/// A click on an input runs its Action and closes the popup; the click is then forgotten so
		/// the screen under it does not see it that frame.
		/// </summary>
		public override void HandleInput(PixInputManager inputManager)
		{
			foreach (var input in inputs)
			{
				if (inputManager.WasClicked(input.ButtonName) || input.ButtonName == "ContinueOrBack" && (inputManager.WasClicked("Continue") || inputManager.WasClicked("MenuBack")))
				{
					inputManager.Clear();
					Closed = input.CloseOnInput;
					input.Action?.Invoke();
					return;
				}
			}
		}

		public override void Draw()
		{
			TextRenderer.Line("popup: " + text);
			base.Draw();
		}
	}
}
