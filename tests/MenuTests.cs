/*
 * Drives the title screen and zone selection with text scripts through the harness. It checks both
 * the active game state and the printed output: "show" dumps, "[...]" buttons, "sound" and
 * "popup:" lines. A fresh Start deletes the save file. Passing false keeps it, so save-state
 * effects such as the one-time tutorial offer and zone unlocks carry over between runs.
 */
using PixelEngine;
using Xunit;
using static Dragon.Tests.Harness;

namespace Dragon.Tests
{
	/// <summary>
	/// The title screen and the zone selection.
	/// </summary>
	public class MenuTests
	{
		[Fact]
		public void StartOpensTheTitleScreen()
		{
			var shown = Start("show");
			Assert.IsType<TitleScreen>(PixGame.Instance.State);
			Assert.Contains("[Play]", shown);
		}

		[Fact]
		public void TitlePlayOpensTheZoneSelection()
		{
			Start("tap Play");
			Assert.IsType<LevelSelection>(PixGame.Instance.State);
		}

		[Fact]
		public void ZoneSelectionShowsTheZone()
		{
			var shown = Start("tap Play\ntap No, thanks\nshow");
			// Each expected line is matched with its trailing newline, so a longer line containing
			// the text would not pass.
			Assert.Contains("background 92,150,230\n", shown);
			foreach (var line in new[] { "The Jungle", "Hi Score: 0", "Fly among the trees and fight in", "<ShotJungle>", "[Play]", "[Main Menu]", "[Tutorial]" })
			{
				Assert.Contains(line + "\n", shown);
			}
		}

		[Fact]
		public void TutorialOfferComesOnceAndNoThanksStaysOnTheZoneSelection()
		{
			Assert.Contains("popup: Would you like", Start("tap Play\nshow"));
			var shown = Play("tap No, thanks\nshow");
			Assert.DoesNotContain("popup:", shown);
			Assert.DoesNotContain("sound MenuBack", shown);
			Assert.IsType<LevelSelection>(PixGame.Instance.State);

			// The save file is kept here, so the offer declined above must not return.
			Assert.DoesNotContain("popup:", Start("tap Play\nshow", false));
		}

		[Fact]
		public void TutorialOfferYesPlaysTheTutorial()
		{
			Start("tap Play\ntap Yes");
			Assert.Equal("Tutorial", InGame.Instance.Level.Name);
		}

		[Fact]
		public void BrowsingWrapsAroundTheZones()
		{
			Start("tap Play\ntap No, thanks");
			// From the Jungle, MenuLeft wraps to the last zone, The Sky.
			var shown = Play("press MenuLeft\nshow");
			Assert.Contains("sound MenuMove", shown);
			Assert.Contains("The Sky\n", shown);
			// A mostly horizontal swipe of 200 by 10 moves one zone, back to the Jungle.
			shown = Play("swipe 200 10\nshow");
			Assert.Contains("sound Swipe", shown);
			Assert.Contains("The Jungle\n", shown);
			// A swipe that is mostly vertical changes nothing.
			Assert.Contains("The Jungle\n", Play("swipe 10 200\nshow"));
		}

		[Fact]
		public void DoubleTapOnTheShotPlaysTheZone()
		{
			Start("tap Play\ntap No, thanks\ndoubletap");
			Assert.IsType<InGame>(PixGame.Instance.State);
			Assert.Equal("Jungle1", InGame.Instance.Level.Name);
		}

		[Fact]
		public void LockedZoneShowsWhatUnlocksIt()
		{
			// MenuRight from the Jungle reaches a locked zone. That zone shows no Play button, and
			// tapping Locked explains the unlock rule.
			var shown = Start("tap Play\ntap No, thanks\npress MenuRight\nshow\ntap Locked\nshow");
			Assert.DoesNotContain("[Play]", shown);
			Assert.Contains("popup: This zone is currently locked. Clear wave 3\non The Jungle to unlock it.", shown);
			Play("tap Continue");
			Assert.IsType<LevelSelection>(PixGame.Instance.State);
			// Dismissing the popup must leave no InputDialog holding input, or the selection
			// screen would stop responding.
			Assert.Null(PixGame.Instance.UserInterface.ActiveInputUIElement as InputDialog);
		}

		[Fact]
		public void MainMenuAndTutorialButtons()
		{
			Start("tap Play\ntap No, thanks\ntap Tutorial");
			Assert.Equal("Tutorial", InGame.Instance.ZoneInfo.BaseName);
			Assert.Contains("sound MenuBack", Start("tap Play\ntap No, thanks\ntap Main Menu"));
			Assert.IsType<TitleScreen>(PixGame.Instance.State);
		}

		[Fact]
		public void ZoneUnlocksAtItsWaveAndItsPopupIsReportedOnce()
		{
			// An empty script only boots the game, so the save state exists before values are set
			// directly.
			Start("");
			var ruins = LevelSelector.GetZoneInfo("Ruins");
			// Wave 2 is one short of the Ruins' unlock wave of 3.
			PixSaveState.SetInt("JungleMaxWave", 2);
			Assert.True(ruins.IsLocked());
			Assert.Null(LevelSelector.CheckForNewlyUnlockedZone());
			PixSaveState.SetInt("JungleMaxWave", 3);
			Assert.False(ruins.IsLocked());
			// The zone is reported as newly unlocked until its popup has been shown.
			Assert.Same(ruins, LevelSelector.CheckForNewlyUnlockedZone());
			// Selecting the open zone marks its popup as shown.
			Play("tap Play\ntap No, thanks\npress MenuRight");
			Assert.Null(LevelSelector.CheckForNewlyUnlockedZone());
		}
	}
}
