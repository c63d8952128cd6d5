/*
 * Plays a particle burst where an entity loses its ParticlesOnDestructionComponent. Attached
 * components are added to a list and removed from it again on detach. On detach, a new entity is
 * created at the owning entity's position with a box-filled ParticleEmitter. The texture, box
 * size, capacity, scale range and colour range all come from the component. The new entity is then
 * scheduled for destruction.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Particles;
using MonoGame.Extended.Particles.Modifiers;
using MonoGame.Extended.Particles.Profiles;
using System;
using System.Collections.Generic;

namespace talvoVan
{
    public class ParticlesOnDestructionSystem : ComponentSystem
    {
        EntityRangeSystem _entityRangeSystem;
        EntityComponentSystem _entityComponentSystem;
        /// <summary>
        /// Kept in step with the attached ParticlesOnDestructionComponents by the attach and detach
        /// handlers.
        /// </summary>
        List<ParticlesOnDestructionComponent> _destroyables;

        public ParticlesOnDestructionSystem(EntityRangeSystem entityRangeSystem, EntityComponentSystem entityComponentSystem) : base()
        {
            this._entityRangeSystem = entityRangeSystem;
            this._destroyables = new List<ParticlesOnDestructionComponent>();
            this._entityComponentSystem = entityComponentSystem;
        }

        protected override void OnComponentAttached(EntityComponent component)
        {
            var particlesComponent = component as ParticlesOnDestructionComponent;
            if (particlesComponent != null)
            {
                this._destroyables.Add(particlesComponent);
            }

            base.OnComponentAttached(component);
        }

        protected override void OnComponentDetached(EntityComponent component)
        {
            var particlesComponent = component as ParticlesOnDestructionComponent;
            if (particlesComponent != null)
            {
                this._destroyables.Remove(particlesComponent);
                // Used once below to pick a single rotation rate between -2π and 2π, which every
                // particle of this burst shares.
                MonoGame.Extended.FastRandom rand = new MonoGame.Extended.FastRandom();

                var atlasRegion = particlesComponent.TextureRegion;
                
                // The position is read from the owning entity during the detach, so the burst
                // starts where that entity stood.
                var entity = this._entityComponentSystem.CreateEntity(particlesComponent.Entity.Position, 0);
                var profile = Profile.BoxFill(particlesComponent.BoxWidth, particlesComponent.BoxHeight);
                // Gravity here is positive along UnitY at strength 1500, pulling particles toward
                // positive Y, the opposite of the bomb trail's -500.
                var emitter = new ParticleEmitter(atlasRegion, particlesComponent.Capacity, TimeSpan.FromSeconds(1.0), profile, parentIsRemoved: true)
                {
                    Parameters = new ParticleReleaseParameters
                    {
                        Speed = new Range<float>(700f, 800f),
                        Quantity = new Range<int>(200, 500),
                        Rotation = new Range<float>(-MathHelper.TwoPi, MathHelper.TwoPi),
                        Scale = new Range<float>(particlesComponent.ScaleMin, particlesComponent.ScaleMax),
                        Color = new Range<HslColor>(particlesComponent.HslColorMin, particlesComponent.HslColorMax)
                    },
                    Modifiers = new IModifier[]
                    {
                        new LinearGravityModifier { Direction = Vector2.UnitY, Strength = 1500f }, new OpacityFastFadeModifier(), new RotationModifier { RotationRate = rand.NextSingle(-MathHelper.TwoPi, MathHelper.TwoPi)}
                    }
                };


                entity.AttachComponent(new TransformableComponent<ParticleEmitter>(emitter));

                // The two-second delay outlasts the emitter's one-second particle lifetime.
                entity.Destroy(2);
            }
            base.OnComponentDetached(component);
        }
    }
}
