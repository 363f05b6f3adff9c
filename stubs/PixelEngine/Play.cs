// Stand-in for the maker's engine (PixelEngine): entities, animation, the scene, rectangle
// collision and particles. Drawing prints each entity and particle type with its position.
using System;
using System.Collections.Generic;
using System.Linq;
using MySpace.Render;

namespace PixelEngine
{
	public class PixCollidableObject
	{
		public float X, Y;
		public bool CollisionEnabled;
	}

	/// <summary>
	/// The image's rectangle.
	/// </summary>
	public class PixMask
	{
		public int Width, Height;

		public PixMask(PixImage image)
		{
			Width = image.Width;
			Height = image.Height;
		}
	}

	public static class PixelCollision
	{
		/// <summary>
		/// True where the two masks' rectangles overlap.
		/// </summary>
		public static bool CheckCollision(PixCollidableObject a, PixMask maskA, PixCollidableObject b, PixMask maskB)
		{
			return a.X < b.X + maskB.Width && b.X < a.X + maskA.Width && a.Y < b.Y + maskB.Height && b.Y < a.Y + maskA.Height;
		}
	}

	public class PixEntity : PixCollidableObject
	{
		private PixImage image;
		public PixMask Mask;
		public PixScene Scene;

		/// <summary>
		/// Setting the image also sets the mask.
		/// </summary>
		public PixImage Image
		{
			get { return image; }
			set
			{
				image = value;
				Mask = new PixMask(value);
			}
		}

		public float GetDistance(PixEntity other)
		{
			return (float)Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y));
		}

		public virtual void Update(float secondsElapsed)
		{
		}

		public virtual void Draw()
		{
		}
	}

	public class PixSequence
	{
		public string Name;
	}

	/// <summary>
	/// The playing sequence and its frame, ten frames a second.
	/// </summary>
	public class PixAnimation
	{
		public PixSequence CurrentSequence = new PixSequence() { Name = "" };
		private float seconds;

		public int CurrentFrame
		{
			get { return (int)(seconds * 10); }
		}

		public void PlaySequence(string name)
		{
			CurrentSequence = new PixSequence() { Name = name };
			seconds = 0;
		}

		public void Update(float secondsElapsed)
		{
			seconds += secondsElapsed;
		}
	}

	public class PixAnimatedEntity : PixEntity
	{
		public PixAnimation Animation = new PixAnimation();

		public PixAnimatedEntity(PixImage image)
		{
			Image = image;
		}

		public override void Update(float secondsElapsed)
		{
			Animation.Update(secondsElapsed);
		}

		public override void Draw()
		{
			TextRenderer.Line(Image.Name + " " + Animation.CurrentSequence.Name + " " + (int)X + "," + (int)Y);
		}
	}

	/// <summary>
	/// Entities by collision group, updated and drawn in the order their groups were made.
	/// </summary>
	public class PixScene
	{
		private Dictionary<string, List<PixEntity>> groups = new Dictionary<string, List<PixEntity>>();

		public void Add(PixEntity entity, string group)
		{
			entity.Scene = this;
			GetCollisionGroup(group).Add(entity);
		}

		public void Remove(PixEntity entity)
		{
			foreach (var group in groups.Values)
			{
				group.Remove(entity);
			}
		}

		public List<PixEntity> GetCollisionGroup(string name)
		{
			if (!groups.ContainsKey(name))
			{
				groups[name] = new List<PixEntity>();
			}
			return groups[name];
		}

		/// <summary>
		/// The first other enabled entity of the group that overlaps, else null.
		/// </summary>
		public PixEntity CheckCollision(PixEntity entity, PixMask mask, string group)
		{
			return GetCollisionGroup(group).FirstOrDefault(other => other != entity && other.CollisionEnabled && PixelCollision.CheckCollision(entity, mask, other, other.Mask));
		}

		public void Update(float secondsElapsed)
		{
			foreach (var entity in groups.Values.SelectMany(group => group).ToList())
			{
				entity.Update(secondsElapsed);
			}
		}

		public void Draw()
		{
			foreach (var entity in groups.Values.SelectMany(group => group))
			{
				entity.Draw();
			}
		}
	}

	public class PixParticle
	{
		public string Type;
		public float X, Y, DX, DY;
	}

	/// <summary>
	/// Moves a particle and lets it fall.
	/// </summary>
	public class SimplePhysicsParticle
	{
		/// <summary>
		/// False once the particle is off the screen.
		/// </summary>
		public virtual bool UpdateParticle(PixParticle particle, float secondsElapsed)
		{
			particle.DY += 100 * PixGame.PixelScale * secondsElapsed;
			particle.X += particle.DX * secondsElapsed;
			particle.Y += particle.DY * secondsElapsed;
			return particle.X >= 0 && particle.X < PixGame.Instance.ScreenWidth && particle.Y < PixGame.Instance.ScreenHeight;
		}
	}

	/// <summary>
	/// Particles of named types; a particle is removed once its type's UpdateParticle says false.
	/// </summary>
	public class PixelParticleSystem
	{
		private Dictionary<string, SimplePhysicsParticle> types = new Dictionary<string, SimplePhysicsParticle>();
		private List<PixParticle> particles = new List<PixParticle>();

		public void AddType(string name, SimplePhysicsParticle type)
		{
			types[name] = type;
		}

		public PixParticle Emit(string type, float x, float y)
		{
			var particle = new PixParticle() { Type = type, X = x, Y = y };
			particles.Add(particle);
			return particle;
		}

		public void Update(float secondsElapsed)
		{
			particles.RemoveAll(particle => !types[particle.Type].UpdateParticle(particle, secondsElapsed));
		}

		public void Draw()
		{
			foreach (var type in particles.GroupBy(particle => particle.Type))
			{
				TextRenderer.Line(type.Key + " " + string.Join(" ", type.Select(particle => (int)particle.X + "," + (int)particle.Y)));
			}
		}
	}
}
