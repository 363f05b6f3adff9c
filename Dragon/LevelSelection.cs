/*
 * Runs the level-selection screen as a popup game state wrapping a LevelSelector, and publishes
 * the most recently built instance through a static Instance so LevelSelector can show popups on
 * it. Start refreshes the selector and, the first time ever, offers a tutorial. The offer's
 * save-state key is stored at once, so it is shown at most once. Update handles the Main Menu and
 * Tutorial buttons, which exist only without a simple controller. Both the button and the offer
 * start the tutorial through PlayTutorial.
 */
using System;
using PixelEngine;

namespace Dragon
{
        public class LevelSelection : PopupGameState
        {
                private static LevelSelection instance;
                public static LevelSelection Instance
                {
                        get { return instance; }
                        private set { instance = value; }
                }

                private Dock mainDock;
                private LevelSelector selector;

                public LevelSelection()
                        :
                        base(PixGameBase.Instance.GetImage("PopupOutline"))
                {
                        // Instance is overwritten by every construction, so
                        // LevelSelector.PlayCurrentLevel shows its popups on the latest screen.
                        LevelSelection.Instance = this;

                        PopupHorizontalPadding = PixGame.PixelScale * 5;
                        PopupVerticalPadding = PixGame.PixelScale * 5;

                        mainDock = new Dock();

                        this.Element = mainDock;

                        selector = new LevelSelector();
                        selector.HorizontalAlignment = EHorizontalAlignment.Stretch;
                        selector.VerticalAlignment = EVerticalAlignment.Stretch;
                        mainDock.Children.Add(selector);

                        // With a title-safe area the padding is 10% of the screen size, for
                        // example 128 pixels on a 1280-wide screen; otherwise it is 10 scaled
                        // pixels.
                        float titleXPad = AppStore.NeedsTitleSafeArea ? PixGameBase.Instance.ScreenWidth * 0.1f : PixGame.PixelScale * 10;
                        float titleYPad = AppStore.NeedsTitleSafeArea ? PixGameBase.Instance.ScreenHeight * 0.1f : PixGame.PixelScale * 10;
                        // Only devices without a simple controller get the on-screen Main Menu and
                        // Tutorial buttons.
                        if (!PixGameBase.HasSimpleController)
                        {
                                mainDock.Children.Add(new DialogButton("MenuBack", "Main Menu")
                                {
                                        HorizontalAlignment = EHorizontalAlignment.Right,
                                        VerticalAlignment = EVerticalAlignment.Top,
                                        HorizontalPadding = titleXPad,
                                        VerticalPadding = titleYPad
                                });

                                mainDock.Children.Add(new DialogButton("Tutorial", "Tutorial")
                                {
                                        HorizontalAlignment = EHorizontalAlignment.Left,
                                        VerticalAlignment = EVerticalAlignment.Top,
                                        HorizontalPadding = titleXPad,
                                        VerticalPadding = titleYPad
                                });
                        }
                }

                public override void Start()
                {
                        base.Start();

                        if (AppStore.AdInterface != null)
                        {
                                AppStore.AdInterface.ShowBanner("BottomBanner");
                        }

                        // The selector is refreshed on every entry, so hi score and lock state
                        // reflect save data written while playing.
                        selector.UpdateLevel();

                        PixGame.Instance.BackgroundColor = new PixColor(92, 150, 230);

                        // The Tutorial key is written and saved right after the popup is shown,
                        // before the player answers. Choosing "No, thanks", which has no Action,
                        // still stops the question from appearing again.
                        if (!PixSaveState.HasKey("Tutorial"))
                        {
                                ShowPopup("Would you like to play a brief tutorial\nto show you how to play the game?", new DialogInput[] { 
                                        new DialogInput() { Text = "Yes", ButtonName = "Continue", Action = PlayTutorial },
                                        new DialogInput() { Text = "No, thanks", ButtonName = "MenuBack" }
                    });
                                PixSaveState.SetBool("Tutorial", true);
                                PixSaveState.Save();
                        }
                }

                public override void Update(float secondsElapsed)
                {
                        base.Update(secondsElapsed);

                        // Is our dock active?
                        if (PixGameBase.Instance.UserInterface.ActiveInputUIElement == mainDock)
                        {
                                // Clicks are acted on only while mainDock holds the active input
                                // element.
                                if (PixGameBase.InputManager.WasClicked("MenuBack"))
                                {
                                        PixGame.Instance.PlaySound("MenuBack");
                                        PixGame.Instance.SetGameState("TitleScreen");
                                }
                                else if (PixGameBase.InputManager.WasClicked("Tutorial"))
                                {
                                        PixGame.Instance.PlaySound("MenuSelect");
                                        PlayTutorial();
                                }
                        }
                }

                /// <summary>
                /// Builds a one-level zone with no UnlockZone, so IsLocked is false. Zone and level
                /// position are set before Reset and the state switch, the same order
                /// PlayCurrentLevel uses.
                /// </summary>
                private void PlayTutorial()
                {
                        InGame.Instance.ZoneInfo = new ZoneInfo()
                        {
                                BaseName = "Tutorial",
                                AvailableInTrial = true,
                                LevelRotation = new string[]
                                { "Tutorial" }
                        };
                        InGame.Instance.SetLevelPos(0);
                        InGame.Instance.Reset();
                        PixGame.Instance.SetGameState("InGame");
                }
        }
}
