/*
 * Shows a zone's preview image, named "Shot" plus the zone's BaseName (such as "ShotJungle"), and
 * ties a double-tap on it to the owning selector's Play action.
 */
using PixelEngine;

namespace Dragon
{
	public class LevelShot : ImageElement
	{
		private LevelSelector selector;

		public ZoneInfo ZoneInfo { get;
			private set; }

		public LevelShot(ZoneInfo zoneInfo, LevelSelector selector)
			:
			base("Shot" + zoneInfo.BaseName)
		{
			this.ZoneInfo = zoneInfo;
			this.selector = selector;

			this.HorizontalAlignment = EHorizontalAlignment.Center;
			this.VerticalAlignment = EVerticalAlignment.Center;
		}

		public override bool HandleGesture(PixGesture gesture)
		{
			switch (gesture.GestureType)
			{
				case EPixGestureType.DoubleTap:
					// Plays the selector's current selection, which is this shot because
					// UpdateLevel places only the selected shot in the wrapper.
					selector.PlayCurrentLevel();
					return true;
			}
			return base.HandleGesture(gesture);
		}

	}
}
