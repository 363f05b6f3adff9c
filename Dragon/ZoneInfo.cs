/*
 * Holds one zone's display text, level list and unlock rule, and answers lock and popup questions
 * from PixSaveState keys built from its names.
 */
using System;
using PixelEngine;

namespace Dragon
{
        public class ZoneInfo
        {
                public string ZoneName;
                public string BaseName;
                public string ZoneDescription;
                public string UnlockZone;
                public int UnlockWave;
                public string[] LevelRotation;

                public bool AvailableInTrial = false;

                public bool IsLocked()
                {
                        // A zone with no UnlockZone is never locked. Otherwise it is locked while
                        // the saved "<UnlockZone>MaxWave" is below UnlockWave, and a missing key
                        // counts as 0. With Volcano, RuinsMaxWave 5 means locked and 6 means
                        // unlocked.
                        if(!String.IsNullOrEmpty(UnlockZone))
                        {
                                int maxWave = 0;
                                PixSaveState.TryGetInt(UnlockZone + "MaxWave", ref maxWave);
                                if(maxWave < UnlockWave)
                                {
                                        return true;
                                }
                        }
                        return false;
                }

                public bool HasShowedUnlockPopup()
                {
                        // Only the key's presence is checked, not its stored value.
                        return PixSaveState.HasKey(BaseName + "ShowedPopup");
                }

                /// <summary>
                /// Only sets the key; callers call PixSaveState.Save to keep it.
                /// </summary>
                public void RegisterShowedUnlockPopup()
                {
                        PixSaveState.SetBool(BaseName + "ShowedPopup", true);
                }
        }
}
