/*
 * Drives the dragon from player input: steering axis, flap presses, revive presses and an idle
 * pose when the dragon stands still. Input is applied before base.Update and animation is adjusted
 * after it.
 */
using System;
using PixelEngine;

namespace Dragon
{
	public class Player : Dragon
	{
		private float idleSeconds;

		public Player()
			:
			base("Dragon")
		{
			CollisionEnabled = true;

			KnockOutDelay = 7f;
			KnockoutSound = "PlayerKnockout";
		}

		public override void LoseJoust()
		{
			base.LoseJoust();

			InGame.Instance.LoseLife();

			// Every enemy within 100 scaled pixels of the player turns around after the player
			// loses a life.
			foreach (Enemy enemy in Scene.GetCollisionGroup("Enemy"))
			{
				if (enemy.GetDistance(InGame.Instance.Player) < PixGame.PixelScale * 100)
				{
					enemy.ChangeDirection();
				}
			}
		}

		public override void Update(float secondsElapsed)
		{
			float axis = PixGameBase.InputManager.GetAxis("MoveLeftRight");

			// flap is cleared every frame, so it can be true during base.Update only when Flap()
			// ran in this frame.
			flap = false;

			// Revive opens only in the last 3 seconds of the knockout; with KnockOutDelay 7 that
			// is after 4 seconds.
			if(KnockedOut && knockOutSeconds > KnockOutDelay-3f)
			{
					// Press to revive!
					if(PixGameBase.InputManager.WasPressed("Flap"))
					{
							Revive();
					}
			}

			if (!KnockedOut)
			{
				if (axis != 0)
				{
					direction = axis;
					if (OnGround)
					{
						// Horizontal acceleration is 150 scaled pixels per second squared per unit
						// of axis, and is applied only on the ground. In the air the axis changes
						// only the facing direction.
						DX += axis * secondsElapsed * 150 * PixGame.PixelScale;
					}
				}
				// A new flap is accepted unless a Flap sequence is still on its first frame, which
				// blocks repeat presses within that frame.
				if (PixGameBase.InputManager.WasPressed("Flap") && (!Animation.CurrentSequence.Name.StartsWith("Flap") || Animation.CurrentFrame > 0))
				{
					Flap();
				}
			}

			base.Update(secondsElapsed);

			// Go to idle pose when standing still
			if (!KnockedOut)
			{
				// Switches to Idle only after more than 0.1 s of standing with no input and DX
				// under 10 scaled pixels; DX is then zeroed.
				if (axis == 0 && OnGround && Math.Abs(DX) < PixGame.PixelScale * 10)
				{
					if (Animation.CurrentSequence.Name != "Idle")
					{
						idleSeconds += secondsElapsed;
						if (idleSeconds > 0.1f)
						{
							DX = 0;
							Animation.PlaySequence("Idle");
						}
					}
				}
				else
				{
					idleSeconds = 0;
					if (Animation.CurrentSequence.Name == "Idle")
					{
						UpdateAnimation();
					}
				}
			}
		}
	}
}
