using PixelEngine;

namespace Dragon
{
	/// <summary>
	/// An enemy flier: it flies its way and flaps whenever it drops below the height it started at.
	/// </summary>
	public class Enemy : Dragon
	{
		private float height;

		public Enemy(float x, float y, float direction)
			:
			base("Enemy")
		{
			X = x;
			Y = height = y;
			this.direction = direction;
			CollisionEnabled = true;
		}

		public void ChangeDirection()
		{
			direction = -direction;
		}

		/// <summary>
		/// A lost joust scores for the player and takes the enemy out of the game.
		/// </summary>
		public override void LoseJoust()
		{
			base.LoseJoust();
			InGame.Instance.Score += 250;
			Scene.Remove(this);
		}

		public override void Update(float secondsElapsed)
		{
			DX = direction * 60 * PixGame.PixelScale;
			if (DY > 0 && Y > height)
			{
				Flap();
			}
			base.Update(secondsElapsed);
		}
	}
}
