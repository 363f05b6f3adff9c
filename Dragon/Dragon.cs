using System;
using PixelEngine;

namespace Dragon
{
	/// <summary>
	/// A flier: gravity, flapping, collision with the level, wrapping at the screen's sides, and
	/// being knocked out for a while after a lost joust.
	/// </summary>
	public class Dragon : PixAnimatedEntity
	{
		public float KnockOutDelay = 5f;
		public string KnockoutSound = "Knockout";
		public float DX, DY;
		public bool OnGround, KnockedOut;

		protected bool flap;
		protected float knockOutSeconds;
		protected float direction = 1;
		private float suppressFlapSeconds;

		public Dragon(string name)
			:
			base(PixGameBase.Instance.GetImage(name))
		{
			Animation.PlaySequence("Fly");
		}

		public virtual void LoseJoust()
		{
			KnockedOut = true;
			knockOutSeconds = 0;
			PixGame.Instance.PlaySound(KnockoutSound);
			Animation.PlaySequence("KnockedOut");
		}

		public void Revive()
		{
			KnockedOut = false;
			knockOutSeconds = 0;
			UpdateAnimation();
		}

		/// <summary>
		/// An upward push this frame, unless rain holds the flap off.
		/// </summary>
		public void Flap()
		{
			if (suppressFlapSeconds <= 0)
			{
				flap = true;
				Animation.PlaySequence("Flap");
			}
		}

		public void SuppressFlap(float seconds)
		{
			suppressFlapSeconds = seconds;
		}

		public void UpdateAnimation()
		{
			Animation.PlaySequence(OnGround ? "Walk" : "Fly");
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			int scale = PixGame.PixelScale;
			bool wasOnGround = OnGround;
			suppressFlapSeconds -= secondsElapsed;

			if (KnockedOut)
			{
				knockOutSeconds += secondsElapsed;
				if (knockOutSeconds >= KnockOutDelay)
				{
					Revive();
				}
			}

			if (flap)
			{
				DY = -80 * scale;
				DX = Math.Clamp(DX + direction * 20 * scale, -100 * scale, 100 * scale);
			}
			DY += 200 * scale * secondsElapsed;
			if (OnGround)
			{
				DX -= DX * 3 * secondsElapsed;
			}

			// Sideways first: a wall stops the flier and turns it back.
			X += DX * secondsElapsed;
			float centerX, centerY;
			if (HitLevel(out centerX, out centerY))
			{
				X = centerX > X + Mask.Width / 2 ? (int)(centerX / DragonGame.TileSize) * DragonGame.TileSize - Mask.Width : ((int)(centerX / DragonGame.TileSize) + 1) * DragonGame.TileSize;
				DX = -DX;
				direction = -direction;
			}
			if (X + Mask.Width / 2 < 0)
			{
				X += PixGame.Instance.ScreenWidth;
			}
			else if (X + Mask.Width / 2 >= PixGame.Instance.ScreenWidth)
			{
				X -= PixGame.Instance.ScreenWidth;
			}

			// Then up and down: a floor below lands the flier, a ceiling above stops it.
			Y = Math.Max(0, Y + DY * secondsElapsed);
			OnGround = false;
			if (HitLevel(out centerX, out centerY))
			{
				if (centerY > Y + Mask.Height / 2)
				{
					Y = (int)(centerY / DragonGame.TileSize) * DragonGame.TileSize - Mask.Height;
					OnGround = true;
					if (!wasOnGround)
					{
						InGame.Instance.Level.EmitGroundParticle(InGame.Instance.Particles, "Dust", X + Mask.Width / 2, Y + Mask.Height);
					}
				}
				else
				{
					Y = ((int)(centerY / DragonGame.TileSize) + 1) * DragonGame.TileSize;
				}
				DY = 0;
			}

			if (!KnockedOut && (OnGround != wasOnGround && !flap || Animation.CurrentSequence.Name == "Flap" && Animation.CurrentFrame >= 3))
			{
				UpdateAnimation();
			}
			flap = false;
		}

		/// <summary>
		/// Whether the flier touches the level's solid tiles, and the centre of what it touches.
		/// </summary>
		private bool HitLevel(out float centerX, out float centerY)
		{
			centerX = centerY = 0;
			int numPixels = 0;
			if (!InGame.Instance.Level.CheckCollision(this, Mask))
			{
				return false;
			}
			InGame.Instance.Level.AccumulateCollisionCenter(this, Mask, ref centerX, ref centerY, ref numPixels);
			centerX /= numPixels;
			centerY /= numPixels;
			return true;
		}
	}
}
