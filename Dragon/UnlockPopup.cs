using System;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Dragon
{
        public class UnlockPopup : InputDialog
        {
                /// <summary>
                /// Static and shared by every popup; the Continue button sets the game state to
                /// "LevelSelection".
                /// </summary>
                private static Action returnToLevelSelection = delegate()
                {
                        PixGame.Instance.SetGameState("LevelSelection");
                };

                /// <summary>
                /// Names the newly opened zone and marks its popup as shown.
                /// </summary>
                public UnlockPopup(ZoneInfo zone)
                        :
                        base(zone.ZoneName + " is now unlocked!", new DialogInput[] {
                                new DialogInput() { Text = "Continue", ButtonName = "ContinueOrBack", Action = returnToLevelSelection } })
                {
                        // Constructing the popup marks the zone as shown and saves right away,
                        // before the player presses Continue.
                        zone.RegisterShowedUnlockPopup();
                        PixSaveState.Save();
                }
        }
}
