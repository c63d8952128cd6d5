/*
 * Tracks the ProjectileComponents attached through the entity component system. Each frame, it
 * turns each projectile's entity to follow the velocity in its PhysicsComponent. It destroys
 * projectiles that hit a solid without bouncing, or that outlive their timer. Destruction is
 * gathered into a separate list and done after the loop, so _components, which OnComponentDetached
 * edits, is not changed while being enumerated.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using System;

namespace talvoVan
{
    class ProjectileSystem : ComponentSystem
    {
        private List<ProjectileComponent> _components;

        public ProjectileSystem() 
        {
            _components = new List<ProjectileComponent>();
        }

        protected override void OnComponentAttached(EntityComponent component)
        {
            var c = component as ProjectileComponent;

            if (c != null)
            {
                _components.Add(c);
            }

            base.OnComponentAttached(component);
        }

        protected override void OnComponentDetached(EntityComponent component)
        {
            var c = component as ProjectileComponent;

            if (c != null)
            {
                _components.Remove(c);
            }

            base.OnComponentDetached(component);
        }

        public override void Update(GameTime gameTime)
        {
            var components = new List<ProjectileComponent>();

            foreach (var projectile in _components)
            {
                // Every projectile entity is expected to also carry a PhysicsComponent.
                var p = projectile.Entity.GetComponent<PhysicsComponent>();

                // The position terms cancel, so this is Atan2(-VelocityY, -VelocityX). For
                // velocity (1, 0), the angle is π and the rotation becomes π/2.
                var angle = Math.Atan2(projectile.Entity.Position.Y - (projectile.Entity.Position.Y + p.VelocityY),
                                       projectile.Entity.Position.X - (projectile.Entity.Position.X + p.VelocityX));

                projectile.Entity.Rotation = (float)angle - MathHelper.PiOver2;

                // OldX is written only while VelocityX is non-zero, so it remembers the last
                // horizontal direction. A projectile that stops moving sideways after moving right
                // is set to π/2.
                if (p.VelocityX == 0 && projectile.OldX > 0)
                {
                    projectile.Entity.Rotation = MathHelper.PiOver2;
                }

                if (Math.Abs(p.VelocityX) > 0)
                {
                    projectile.OldX = p.VelocityX;
                }

                if (p.IsCollidingWithSolid && !p.IsBouncing)
                {
                    components.Add(projectile);
                }

                if (projectile.IsDestroyedAfterTime)
                {
                    // Adds the Milliseconds component of the frame's elapsed time. DestructionTime
                    // is compared in the same unit.
                    projectile.DestructionTimer += gameTime.ElapsedGameTime.Milliseconds;

                    if (projectile.DestructionTimer >= projectile.DestructionTime)
                    {
                        components.Add(projectile);
                    }
                }
            }

            foreach (var projectile in components)
            {
                projectile.Destroy();
            }
        }
    }
}
