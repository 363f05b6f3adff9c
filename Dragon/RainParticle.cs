/*
 * Applies rain drops to dragons. A single static one-pixel entity and mask are moved to each
 * particle's position and tested against the Enemy collision group first and then the player. A
 * hit pushes that dragon down, suppresses its flapping and returns false without running the base
 * physics update. A drop that misses both is updated by SimplePhysicsParticle as usual.
 */
using PixelEngine;

namespace Dragon
{
        public class RainParticle : SimplePhysicsParticle
        {
                /// <summary>
                /// The static constructor reads PixGame.Instance, so the game instance must exist
                /// before RainParticle is first used.
                /// </summary>
                static RainParticle()
                {
                        rainCollider = new PixEntity()
                        {
                            Image = PixGame.Instance.SingleWhitePixelImage,
                            CollisionEnabled = true
                };

                        rainMask = new PixMask(PixGame.Instance.SingleWhitePixelImage);
                }

                /// <summary>
                /// Shared by every particle; each update sets X and Y before testing.
                /// </summary>
                public static PixEntity rainCollider;
                public static PixMask rainMask;

                public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
                {
                        rainCollider.X = particle.X;
                        rainCollider.Y = particle.Y;

                        // Enemies are tested before the player, so a drop over both affects only
                        // the enemy.
                        var enemyCollision = InGame.Instance.Scene.CheckCollision(rainCollider, rainMask, "Enemy") as Enemy;
                        if(enemyCollision != null)
                        {
                                RainOn(enemyCollision);
                                return false;
                        }

                        // check for player collision
                        if(PixelCollision.CheckCollision(rainCollider, rainMask, InGame.Instance.Player, InGame.Instance.Player.Mask))
                        {
                                RainOn(InGame.Instance.Player);
                                return false;
                        }

                        return base.UpdateParticle(particle, secondsElapsed);
                }

                private void RainOn(Dragon dragon)
                {
                        // Calls SuppressFlap with 0.5 and adds 2 scaled pixels to the dragon's DY.
                        dragon.SuppressFlap(0.5f);
                        dragon.DY += 2 * PixGame.PixelScale;
                }
        }
}
