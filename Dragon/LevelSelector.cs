/*
 * Shows one zone at a time from a fixed static list of four, with title, saved hi score,
 * description and a Play or Locked button. Arrow buttons and horizontal swipes step the selection
 * through SelectLevel, and every change is redrawn by UpdateLevel. Unlocking is chained: each
 * later zone requires a wave reached in the zone before it. Viewing an unlocked zone records its
 * unlock popup as shown, which keeps CheckForNewlyUnlockedZone from returning it later. Play goes
 * through PlayCurrentLevel, which shows a requirement popup for a locked zone or starts InGame.
 */
using System;
using System.Collections.Generic;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Dragon
{
	public class LevelSelector : Dock
	{
		/// <summary>
		/// One LevelShot per zone, in the same order as zones; selectedLevel indexes this list.
		/// </summary>
		private List<LevelShot> levelShots = new List<LevelShot>();

		/// <summary>
		/// Shared by all instances and static helpers. Its order is the carousel order and also
		/// decides which zone CheckForNewlyUnlockedZone reports first.
		/// </summary>
		private static List<ZoneInfo> zones;

		private NinePatch shotWrapper;
		private TextBlock titleText, scoreText, descriptionText;
		private DialogButton playButton;
		private ImageTouchButton lockedButton;

		private int selectedLevel = 0;

		private bool locked;

		static LevelSelector()
		{
			zones = new List<ZoneInfo>()
			{
				new ZoneInfo()
				{
						// Jungle has no UnlockZone, so it is never locked. Each later zone names
						// the zone before it and the wave to reach there: 3, 6 and 9.
						BaseName = "Jungle",
						ZoneName = "The Jungle",
						ZoneDescription = "Fly among the trees and fight in\nthis lush jungle setting.",
						AvailableInTrial = true,
						LevelRotation = new string[]
					{ "Jungle1", "Jungle2", "Jungle3", "Jungle4" }
				},
				new ZoneInfo()
				{
						BaseName = "Ruins",
						ZoneName = "The Ruins",
						ZoneDescription = "Challenge your enemies amid the ruins\nof an ancient island city.",
						UnlockZone = "Jungle", UnlockWave = 3,
						LevelRotation = new string[]
					{ "Ruins1", "Ruins2", "Ruins3", "Ruins4" }
				},
				new ZoneInfo()
				{
						BaseName = "Volcano",
						ZoneName = "The Volcano",
						ZoneDescription = "Your enemies aren't the only danger\nhere. Beware of molten fireballs!",
						UnlockZone = "Ruins", UnlockWave = 6,
						LevelRotation = new string[]
					{ "Volcano1", "Volcano2", "Volcano3", "Volcano4" }
				},
				new ZoneInfo()
				{
						BaseName = "Sky",
						ZoneName = "The Sky",
						ZoneDescription = "Fight among the clouds, but watch\nout for rain storms and lightning!",
						UnlockZone = "Volcano", UnlockWave = 9,
						LevelRotation = new string[]
					{ "Sky1", "Sky2", "Sky3", "Sky4" }
				}
		};
	}

	/// <summary>
	/// Linear search; returns the first zone with the exact BaseName, or null.
	/// </summary>
	public static ZoneInfo GetZoneInfo(string baseName)
	{
			foreach (var zone in zones)
			{
					if (zone.BaseName == baseName) return zone;
			}
			return null;
	}

	/// <summary>
	/// Returns the first zone in list order that has an UnlockZone, is unlocked, and has no
	/// ShowedPopup key. For example, once JungleMaxWave is 3 or more and RuinsShowedPopup is
	/// missing, it returns Ruins; Jungle is never returned.
	/// </summary>
	public static ZoneInfo CheckForNewlyUnlockedZone()
	{
			foreach (var zone in zones)
			{
					// Set unlocked and don't already have the popup
					if(!String.IsNullOrEmpty(zone.UnlockZone) && !zone.IsLocked() && !zone.HasShowedUnlockPopup())
					{
							// The popup is not marked here; UnlockPopup's constructor or
							// UpdateLevel records it.
							return zone;
					}
			}
			return null;
	}

	public LevelSelector()
	{
			foreach (var zone in zones)
			{
					levelShots.Add(new LevelShot(zone, this));
			}

			var selectorStack = new HorizontalStack();
			selectorStack.HorizontalAlignment = EHorizontalAlignment.Center;
			selectorStack.VerticalAlignment = EVerticalAlignment.Stretch;
			this.Children.Add(selectorStack);

			selectorStack.Children.Add(new ImageTouchButton("MenuLeft", "ButtonLeft")
			{
					VerticalAlignment = EVerticalAlignment.Center,
					HorizontalPadding = PixGame.PixelScale * 15
				});

			var wrapperStack = new VerticalStack();
			wrapperStack.HorizontalAlignment = EHorizontalAlignment.Center;
			wrapperStack.VerticalAlignment = EVerticalAlignment.Center;
			selectorStack.Children.Add(wrapperStack);

			// Level text
			var titleStack = new HorizontalStack();
			titleStack.HorizontalPadding = PixGame.PixelScale * 5;
			titleStack.HorizontalAlignment = EHorizontalAlignment.Stretch;
			wrapperStack.Children.Add(titleStack);

			titleText = new TextBlock()
			{
					TextColor = PixColor.Yellow,
					HorizontalAlignment = EHorizontalAlignment.Left
				};
			titleStack.Children.Add(titleText);

			scoreText = new TextBlock()
			{
					HorizontalAlignment = EHorizontalAlignment.Right,
					Greedy = true
				};
			titleStack.Children.Add(scoreText);

			// Level image
			shotWrapper = new NinePatch(PixGameBase.Instance.GetImage("ScreenOutline"), false);
			shotWrapper.HorizontalAlignment = EHorizontalAlignment.Center;
			shotWrapper.VerticalAlignment = EVerticalAlignment.Center;
			// Adds 8*PixelScale twice to each image dimension; with PixelScale 2 the wrapper is
			// 432 by 272.
			shotWrapper.Width = 400 + 8 * PixGame.PixelScale * 2;
			shotWrapper.Height = 240 + 8 * PixGame.PixelScale * 2;
			wrapperStack.Children.Add(shotWrapper);

			descriptionText = new TextBlock() { HorizontalAlignment = EHorizontalAlignment.Center };
			wrapperStack.Children.Add(descriptionText);

			wrapperStack.Children.Add(new UIElement()
			{
					Height = PixGame.PixelScale * 30
				});

			selectorStack.Children.Add(new ImageTouchButton("MenuRight", "ButtonRight")
			{
					VerticalAlignment = EVerticalAlignment.Center,
					HorizontalPadding = PixGame.PixelScale * 15
				});

			// playButton and lockedButton share the input name "Continue", so HandleInput reacts
			// to either. UpdateLevel shows at most one of them.
			playButton = new DialogButton("Continue", "Play")
			{
					HorizontalAlignment = EHorizontalAlignment.Center,
					VerticalAlignment = EVerticalAlignment.Top,
					VerticalPadding = AppStore.NeedsTitleSafeArea ? PixGameBase.Instance.ScreenHeight * 0.1f : PixGame.PixelScale * 10
			};
			this.Children.Add(playButton);

			lockedButton = new ImageTouchButton("Continue", "Locked")
			{
					HorizontalAlignment = EHorizontalAlignment.Center,
					VerticalAlignment = EVerticalAlignment.Top,
					VerticalPadding = AppStore.NeedsTitleSafeArea ? PixGameBase.Instance.ScreenHeight * 0.1f : PixGame.PixelScale * 10
			};
			this.Children.Add(lockedButton);

			// Must come last, because UpdateLevel writes into the text blocks, the wrapper and
			// both buttons created above.
			SelectLevel(0);
		}

		public void SelectLevel(int pos)
		{
			// The requested index, which can be -1 or Count from the arrow and swipe handlers,
			// goes through the Mod extension with the shot count before use.
			selectedLevel = pos.Mod(levelShots.Count);
			UpdateLevel();
		}

		public void UpdateLevel()
		{
			shotWrapper.Child = levelShots[selectedLevel];

			titleText.Text = levelShots[selectedLevel].ZoneInfo.ZoneName;

			int score = 0;
			// score starts at 0, which is what gets displayed when the save holds no
			// "<BaseName>HiScore" value.
			PixSaveState.TryGetInt(levelShots[selectedLevel].ZoneInfo.BaseName + "HiScore", ref score);
			scoreText.Text = "Hi Score: " + score;

			descriptionText.Text = levelShots[selectedLevel].ZoneInfo.ZoneDescription;

			// Stored in the field so PlayCurrentLevel decides from the state computed at the last
			// refresh.
			locked = levelShots[selectedLevel].ZoneInfo.IsLocked();

			// Viewing an unlocked zone marks its popup as shown and saves, so a zone seen here
			// first never gets a separate unlock popup.
			if(!locked && !levelShots[selectedLevel].ZoneInfo.HasShowedUnlockPopup())
			{
					levelShots[selectedLevel].ZoneInfo.RegisterShowedUnlockPopup();
					PixSaveState.Save();
			}

			// With a simple controller or an ad interface both buttons are hidden; otherwise
			// exactly one of Play and Locked is visible.
			if (PixGameBase.HasSimpleController || AppStore.AdInterface != null)
			{
					playButton.Visible = lockedButton.Visible = false;
			}
			else
			{
					playButton.Visible = !locked;
					lockedButton.Visible = locked;
			}

			// Text and the wrapper's child changed, so the interface is asked to lay out again.
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		public override bool HandleGesture(PixGesture gesture)
		{
				switch (gesture.GestureType)
				{
				case EPixGestureType.Swipe:
						// Only mostly-horizontal swipes change zones: a Delta of (30, -10) selects
						// the next zone and (-30, 10) the previous. Mostly-vertical swipes go to
						// the base handler.
						if (Math.Abs(gesture.Delta.X) > Math.Abs(gesture.Delta.Y))
						{
								PixGame.Instance.PlaySound("Swipe");
								if (gesture.Delta.X > 0)
								{
										SelectLevel(selectedLevel + 1);
								}
								else
								{
										SelectLevel(selectedLevel - 1);
								}
								return true;
						}
						break;
				}
				return base.HandleGesture(gesture);
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			// Checked separately from the arrow buttons, so a Continue click and an arrow click in
			// the same frame are both handled.
			if(inputManager.WasClicked("Continue"))
			{
					PlayCurrentLevel();
			}

			if (inputManager.WasClicked("MenuLeft"))
			{
					PixGame.Instance.PlaySound("MenuMove");
					SelectLevel(selectedLevel - 1);
			}
			else if (inputManager.WasClicked("MenuRight"))
			{
					PixGame.Instance.PlaySound("MenuMove");
					SelectLevel(selectedLevel + 1);
			}
		}

		/// <summary>
		/// Plays the select sound in both branches. When locked, the message uses the zone's
		/// UnlockWave and the display name of its UnlockZone; for Volcano it reads "Clear wave 6 on
		/// The Ruins".
		/// </summary>
		public void PlayCurrentLevel()
		{
			PixGame.Instance.PlaySound("MenuSelect");
			if (locked)
			{
					LevelSelection.Instance.ShowPopup("This zone is currently locked. Clear wave " + levelShots[selectedLevel].ZoneInfo.UnlockWave + "\non " + GetZoneName(levelShots[selectedLevel].ZoneInfo.UnlockZone) + " to unlock it.",
							new DialogInput[] {new DialogInput() {
																Text = "Continue",
																ButtonName = "ContinueOrBack",
																CloseOnInput = true}});
			}
			else
			{
					InGame.Instance.ZoneInfo = levelShots[selectedLevel].ZoneInfo;
					InGame.Instance.SetLevelPos(0);
					InGame.Instance.Reset();
					PixGame.Instance.SetGameState("InGame");
			}
		}

		/// <summary>
		/// Returns the ZoneName of the first zone whose BaseName matches, or null when none does.
		/// </summary>
		private string GetZoneName(string baseName)
		{
				foreach(var zone in zones)
				{
						if(zone.BaseName == baseName)
						{
								return zone.ZoneName;
						}
				}
				return null;
		}
	}
}
