/*
 * Describes one playfield as a set of tile layers plus start point, volcano point and background
 * names, and reads and writes it as XML through XmlSerializer's public properties. LoadLevel
 * deserializes a file and then runs Initialize, which reorders the layers and prepares each one.
 * Drawing, scaling and particle calls go to every layer. Collision queries go only to layers whose
 * LayerType is Collidable. SaveXml brackets the write with DeScale and Scale, so the file is
 * written from the descaled layers and the live level is scaled again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PixelEngine;
using System.IO;
using System.Xml.Serialization;

namespace Dragon
{
        public class Level
        {
                /// <summary>
                /// Backing fields for the public properties; XmlSerializer writes and restores them
                /// only through those read/write properties.
                /// </summary>
                private string _name;
                private string _backgroundImageName;
                private string _backgroundSoundName;
                private int _startX, _startY;
                private int _volcanoX, _volcanoY;

                private List<TileLayer> _tileLayers;

                public string Name
                {
                        get { return _name; }
                        set { _name = value; }
                }
                public string BackgroundImageName
                {
                        get { return _backgroundImageName; }
                        set { _backgroundImageName = value; }
                }
                public string BackgroundSoundName
                {
                        get { return _backgroundSoundName; }
                        set { _backgroundSoundName = value; }
                }
                public int StartX
                {
                        get { return _startX; }
                        set { _startX = value; }
                }
                public int StartY
                {
                        get { return _startY; }
                        set { _startY = value; }
                }
                public int VolcanoX
                {
                        get { return _volcanoX; }
                        set { _volcanoX = value; }
                }
                public int VolcanoY
                {
                        get { return _volcanoY; }
                        set { _volcanoY = value; }
                }
                
                public List<TileLayer> TileLayers
                {
                        get { return _tileLayers; }
                        set { _tileLayers = value; }
                }

                /// <summary>
                /// XmlSerializer builds instances through this parameterless constructor, so these
                /// defaults remain for any value the XML does not supply.
                /// </summary>
                public Level()
                {
                        TileLayers = new List<TileLayer>();
                        BackgroundImageName = "BackdropRuins";

                        StartX = StartY = 100;
                }

                /// <summary>
                /// A blank level holds one initialized layer sized DragonGame.NumTilesX by
                /// NumTilesY. It does not go through Initialize, so there is no sort, which one
                /// layer does not need.
                /// </summary>
                public static Level CreateBlankLevel(string name)
                {
                        Level level = new Level()
                        {
                            Name = name
                        };

                        // Tile width and height are TileSize divided by PixelScale; with a
                        // TileSize of 16 and a PixelScale of 2 each tile is 8 by 8.
                        TileLayer layer = new TileLayer("TileSet", DragonGame.TileSize / PixGame.PixelScale, DragonGame.TileSize / PixGame.PixelScale, DragonGame.NumTilesX, DragonGame.NumTilesY, 0.6f, "Foreground");
                        layer.Initialize();
                        level.TileLayers.Add(layer);

                        return level;
                }

                public static Level LoadLevel(string name)
                {
                        // The path is relative, "Levels\\" + name + ".xml". If the deserialized
                        // object is not a Level, the `as` cast yields null and the next line
                        // throws NullReferenceException.
                        var level = PixGame.Instance.DeserializeXml("Levels\\" + name + ".xml", typeof(Level)) as Level;
                        level.Initialize();
                        return level;
                }

                public void Initialize()
                {
                        // Order layers back to front
                        TileLayers.Sort(delegate(TileLayer l1, TileLayer l2)
                        {
                                // The arguments are swapped, so the sort is descending by Depth: a
                                // layer at depth 1.0 comes before one at 0.6, and Draw visits
                                // layers in this order. List.Sort is not stable, so layers with
                                // equal Depth may change order.
                                return l2.Depth.CompareTo(l1.Depth);
                        });

                        foreach (var layer in TileLayers)
                        {
                                layer.Initialize();
                        }
                }

                public void Scale()
                {
                        foreach (var layer in TileLayers)
                        {
                                layer.Scale();
                        }
                }

                public void DeScale()
                {
                        foreach (var layer in TileLayers)
                        {
                                layer.DeScale();
                        }
                }

                /// <summary>
                /// Returns true at the first collidable layer that reports an emitted particle, so
                /// later collidable layers are not tried for that point.
                /// </summary>
                public bool EmitGroundParticle(PixelParticleSystem particleSystem, string particleType, float x, float y)
                {
                        foreach (var layer in TileLayers)
                        {
                                if (layer.LayerType == ETileLayerType.Collidable)
                                {
                                        if (layer.EmitTileParticle(particleSystem, particleType, x, y))
                                        {
                                                return true;
                                        }
                                }
                        }
                        return false;
                }

                /// <summary>
                /// Returns true at the first collidable layer that reports a hit and skips the
                /// rest; false when no layer is Collidable or the list is empty.
                /// </summary>
                public bool CheckCollision(PixCollidableObject entity, PixMask mask)
                {
                        // Check all collidable layers
                        foreach (var layer in TileLayers)
                        {
                                if (layer.LayerType == ETileLayerType.Collidable)
                                {
                                        if (layer.CheckCollision(entity, mask))
                                        {
                                                return true;
                                        }
                                }
                        }
                        return false;
                }

                /// <summary>
                /// Every collidable layer adds into the same ref totals, which are never reset
                /// here, so the caller must set the starting values and reads the combined sums
                /// after the call.
                /// </summary>
                public void AccumulateCollisionCenter(PixCollidableObject entity, PixMask mask, ref float centerX, ref float centerY, ref int numPixels)
                {
                        // Check all collidable layers
                        foreach (var layer in TileLayers)
                        {
                                if (layer.LayerType == ETileLayerType.Collidable)
                                {
                                        layer.AccumulateCollisionCenter(entity, mask, ref centerX, ref centerY, ref numPixels);
                                }
                        }
                }

                public void Draw()
                {
                        foreach (var layer in TileLayers)
                        {
                                layer.Draw();
                        }
                }

                /// <summary>
                /// Overwrites DragonGame.SourcePath/Levels/&lt;Name&gt;.xml in UTF-8
                /// (FileMode.Create). If opening or serializing throws, the final Scale is skipped
                /// and the layers stay descaled.
                /// </summary>
                public void SaveXml()
                {
                        DeScale();

                        XmlSerializer serializer = new XmlSerializer(typeof(Level));
                        using (TextWriter writer = new StreamWriter(new FileStream(Path.Combine(DragonGame.SourcePath, "Levels", Name + ".xml"), FileMode.Create), System.Text.Encoding.UTF8))
                        {
                                serializer.Serialize(writer, this);
                        }

                        Scale();
                }
        }
}
