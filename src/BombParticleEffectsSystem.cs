/*
 * Spawns particle bursts behind every bomb projectile in flight, at most every 200 ms. One shared
 * timer accumulates frame time. When it passes 200, the timer resets and each nearby
 * ProjectileComponent of kind Bomb gets a new entity placed 50 units behind it along its rotation.
 * That entity carries a spray ParticleEmitter that uses the bomb's own sprite region and is
 * destroyed after one second.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Particles;
using MonoGame.Extended.Particles.Modifiers;
using MonoGame.Extended.Particles.Profiles;
using MonoGame.Extended.TextureAtlases;
using System;

namespace talvoVan
{
    public class BombParticleEffectsSystem : ComponentSystem
    {
        EntityRangeSystem _entityRangeSystem;
        EntityComponentSystem _entityComponentSystem;
        /// <summary>
        /// Milliseconds since the last burst, shared by all bombs so they emit on the same frames.
        /// </summary>
        int _timer;

        public BombParticleEffectsSystem(EntityRangeSystem entityRangeSystem, EntityComponentSystem entityComponentSystem) : base()
        {
            this._entityRangeSystem = entityRangeSystem;
            this._entityComponentSystem = entityComponentSystem;
        }

        public override void Update(GameTime gameTime)
        {
            _timer += gameTime.ElapsedGameTime.Milliseconds;
            // The test is strictly greater than 200 and the timer is reset to 0, so leftover time
            // is dropped; at 16 ms per frame, a burst comes every 13 frames (208 ms).
            if (_timer > 200)
            {
                this._timer = 0;
                var projectiles = this._entityRangeSystem.GetComponents<ProjectileComponent>(false);
                foreach (var item in projectiles)
                {
                    if (item.Projectile == Projectile.Bomb)
                    {
                        TextureRegion2D atlasRegion = item.Entity.GetComponent<TransformableComponent<MonoGame.Extended.Sprites.Sprite>>().Target.TextureRegion;
                        // Adding a quarter turn to the rotation means a rotation of 0 gives the
                        // vector (0, 1), so the burst sits 50 units toward negative Y from the
                        // bomb.
                        var direction = new Vector2((float)Math.Cos(item.Entity.Rotation + Math.PI / 2), (float)Math.Sin(item.Entity.Rotation + Math.PI / 2));
                        Vector2 position = item.Entity.Position - (direction * 50);

                        Entity entity = this._entityComponentSystem.CreateEntity(position, 0);

                        var profile = Profile.Spray(new Vector2(0, -1), 0.5f);
                        // Particles reuse the bomb's texture region scaled 10 to 15 times, spray
                        // toward (0, -1), and the negative gravity strength along UnitY pushes
                        // them further toward negative Y.
                        var emitter = new ParticleEmitter(atlasRegion, 1, TimeSpan.FromSeconds(1.0), profile, parentIsRemoved: true)
                        {
                            Parameters = new ParticleReleaseParameters
                            {
                                Speed = new Range<float>(100f, 600f),
                                Quantity = new Range<int>(200, 500),
                                Rotation = new Range<float>(-MathHelper.TwoPi, MathHelper.TwoPi),
                                Scale = new Range<float>(10.0f, 15.0f),
                                Color = new Range<HslColor>(new HslColor(50, 0.25f, 0.80f), new HslColor(60, 0.44f, 0.90f))
                            },
                            Modifiers = new IModifier[]
                            {
                                new LinearGravityModifier {Direction = Vector2.UnitY, Strength = -500f },
                                new OpacityFastFadeModifier()
                            }
                        };

                        entity.AttachComponent(new TransformableComponent<ParticleEmitter>(emitter));
                        // The one-second delay matches the one-second particle lifetime given to
                        // the emitter.
                        entity.Destroy(1f);
                    }
                }
            }
            base.Update(gameTime);
        }
    }
}
