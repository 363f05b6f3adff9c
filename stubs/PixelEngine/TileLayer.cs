// Stand-in for the maker's engine (PixelEngine): a grid of tiles read from a level file. In the
// file the tiles are one string, a character a tile and a row a line; '.' or a space is no tile.
using System;
using System.Linq;
using MySpace.Render;

namespace PixelEngine
{
	public enum ETileLayerType { Collidable, Background }

	public class TileLayer
	{
		public string Name, ImageName, Tiles;
		public int TileWidth, TileHeight, NumTilesX, NumTilesY;
		public float Depth;
		public ETileLayerType LayerType;
		private char[][] grid;

		public TileLayer()
		{
		}

		public TileLayer(string imageName, int tileWidth, int tileHeight, int numTilesX, int numTilesY, float depth, string name)
		{
			ImageName = imageName;
			TileWidth = tileWidth;
			TileHeight = tileHeight;
			NumTilesX = numTilesX;
			NumTilesY = numTilesY;
			Depth = depth;
			Name = name;
		}

		/// <summary>
		/// Makes the grid from Tiles, blank where it has none, and scales the tile size.
		/// </summary>
		public void Initialize()
		{
			var rows = (Tiles ?? "").Trim().Split('\n');
			grid = Enumerable.Range(0, NumTilesY).Select(row => (row < rows.Length ? rows[row].TrimEnd() : "").PadRight(NumTilesX, '.').ToCharArray()).ToArray();
			Scale();
		}

		public void Scale()
		{
			TileWidth *= PixGame.PixelScale;
			TileHeight *= PixGame.PixelScale;
		}

		public void DeScale()
		{
			TileWidth /= PixGame.PixelScale;
			TileHeight /= PixGame.PixelScale;
		}

		public bool CheckCollision(PixCollidableObject entity, PixMask mask)
		{
			float x = 0, y = 0;
			return Overlap(entity, mask, ref x, ref y) > 0;
		}

		/// <summary>
		/// Adds the coordinates of the solid pixels under the mask, and their count.
		/// </summary>
		public void AccumulateCollisionCenter(PixCollidableObject entity, PixMask mask, ref float centerX, ref float centerY, ref int numPixels)
		{
			numPixels += Overlap(entity, mask, ref centerX, ref centerY);
		}

		/// <summary>
		/// Emits a particle where x, y is on a solid tile; says whether it did.
		/// </summary>
		public bool EmitTileParticle(PixelParticleSystem particleSystem, string particleType, float x, float y)
		{
			if (IsSolid(x, y))
			{
				particleSystem.Emit(particleType, x, y);
				return true;
			}
			return false;
		}

		public void Draw()
		{
			foreach (var row in grid)
			{
				TextRenderer.Line(new string(row));
			}
		}

		private int Overlap(PixCollidableObject entity, PixMask mask, ref float centerX, ref float centerY)
		{
			int count = 0;
			for (int y = (int)Math.Floor(entity.Y); y < Math.Ceiling(entity.Y + mask.Height); y++)
			{
				for (int x = (int)Math.Floor(entity.X); x < Math.Ceiling(entity.X + mask.Width); x++)
				{
					if (IsSolid(x, y))
					{
						centerX += x;
						centerY += y;
						count++;
					}
				}
			}
			return count;
		}

		private bool IsSolid(float x, float y)
		{
			int column = (int)Math.Floor(x / TileWidth), row = (int)Math.Floor(y / TileHeight);
			return row >= 0 && row < grid.Length && column >= 0 && column < grid[row].Length && grid[row][column] != '.' && grid[row][column] != ' ';
		}
	}
}
