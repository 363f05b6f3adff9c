using System;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Dragon
{
        public class UnlockPopup : InputDialog
        {
                /// <summary>
                /// Shared callback that sends the player back to the zone selection screen.
                /// </summary>
                private static Action returnToLevelSelection = delegate()
                {
                        PixGame.Instance.SetGameState("LevelSelection");
                };
        }
}
