/*
 * Checks how a loaded or hand-built Level handles tile collision, ground dust, layer order and
 * saving. Each test first boots the game into the Jungle through the harness, so the engine
 * singleton and its images exist before levels are built.
 */
using System.IO;
using PixelEngine;
using Xunit;
using static Dragon.Tests.Harness;

namespace Dragon.Tests
{
	/// <summary>
	/// Level files, layers and collisions.
	/// </summary>
	public class LevelTests
	{
		[Fact]
		public void LoadedLevelCollidesOnItsTilesAndEmitsDustThere()
		{
			StartJungle();
			var level = Level.LoadLevel("Jungle1");
			// The 48-pixel-high mask ends exactly at the top of tile row 14, so nothing overlaps
			// yet.
			var floor = new PixCollidableObject() { X = 0, Y = 14 * DragonGame.TileSize - 48 };
			var mask = new PixMask(new PixImage("Test", 48, 48));
			Assert.False(level.CheckCollision(floor, mask));
			// One pixel lower, the mask's bottom row of 48 pixels overlaps the floor. The next
			// assertions expect all 48 to be counted, with a mean Y on the row's top edge.
			floor.Y += 1;
			Assert.True(level.CheckCollision(floor, mask));
			float x = 0, y = 0;
			int count = 0;
			level.AccumulateCollisionCenter(floor, mask, ref x, ref y, ref count);
			Assert.Equal(48, count);
			Assert.Equal(14 * DragonGame.TileSize, y / count);
			var particles = new PixelParticleSystem();
			// Dust is expected only where a solid tile lies at the given point: row 14 has one,
			// row 13 does not.
			Assert.True(level.EmitGroundParticle(particles, "Dust", 10, 14 * DragonGame.TileSize));
			Assert.False(level.EmitGroundParticle(particles, "Dust", 10, 13 * DragonGame.TileSize));
		}

		[Fact]
		public void LayersRunBackToFrontAndOnlyCollidableOnesCollide()
		{
			StartJungle();
			var level = new Level();
			// The layer added first has the smaller factor and is marked Background. After
			// Initialize the test expects the other layer at index 0, and neither layer to collide
			// or emit dust.
			level.TileLayers.Add(new TileLayer("TileSet", 16, 16, 2, 2, 0.2f, "Front") { LayerType = ETileLayerType.Background, Tiles = "##\n##" });
			level.TileLayers.Add(new TileLayer("TileSet", 16, 16, 2, 2, 0.9f, "Back") { Tiles = ".." });
			level.Initialize();
			Assert.Equal("Back", level.TileLayers[0].Name);
			var entity = new PixCollidableObject() { X = 1, Y = 1 };
			Assert.False(level.CheckCollision(entity, new PixMask(PixGame.Instance.SingleWhitePixelImage)));
			Assert.False(level.EmitGroundParticle(new PixelParticleSystem(), "Dust", 1, 1));
		}

		[Fact]
		public void SavedLevelHoldsUnscaledSizesAndLoadsBack()
		{
			StartJungle();
			var level = Level.CreateBlankLevel("Saved");
			level.SaveXml();
			// The file keeps the unscaled width of 16, while the layer in memory, and one loaded
			// back, holds it multiplied by PixelScale.
			Assert.Contains("<TileWidth>16</TileWidth>", File.ReadAllText(Path.Combine(DragonGame.SourcePath, "Levels", "Saved.xml")));
			Assert.Equal(16 * PixGame.PixelScale, level.TileLayers[0].TileWidth);
			Assert.Equal(16 * PixGame.PixelScale, Level.LoadLevel("Saved").TileLayers[0].TileWidth);
		}
	}
}
