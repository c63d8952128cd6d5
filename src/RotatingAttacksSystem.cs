/*
 * Runs attacks held by RotatingAttackComponents. Each frame, it moves each attack entity onto its
 * owner's position. It then spawns a hit area offset from the entity along its rotation, with
 * damage rolled from the owner's EnemyComponent. It advances the component's Rotation in the
 * chosen direction and destroys the attack once its timer exceeds RotationTime. When any entity is
 * destroyed, the attacks whose Owner is that entity are destroyed with it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    public class RotatingAttacksSystem : ComponentSystem
    {
        private List<RotatingAttackComponent> _components;
        private EntityComponentSystem _entityComponentSystem;

        public RotatingAttacksSystem(EntityComponentSystem entityComponentSystem)
        {
            _components = new List<RotatingAttackComponent>();
            _entityComponentSystem = entityComponentSystem;
        }

        protected override void OnComponentAttached(EntityComponent component)
        {
            var c = component as RotatingAttackComponent;

            if (c != null)
            {
                _components.Add(c);
            }

            base.OnComponentAttached(component);
        }

        protected override void OnComponentDetached(EntityComponent component)
        {
            var c = component as RotatingAttackComponent;

            if (c != null)
            {
                _components.Remove(c);
            }

            base.OnComponentDetached(component);
        }

        /// <summary>
        /// Matching attacks are collected first and destroyed afterwards, so _components is not
        /// edited by detach callbacks during the loop.
        /// </summary>
        protected override void OnEntityDestroyed(Entity entity)
        {
            var entitiesToDestroy = new List<Entity>();

            foreach (var component in _components)
            {
                if (component.Owner == entity)
                {
                    entitiesToDestroy.Add(component.Entity);
                }
            }

            foreach (var attack in entitiesToDestroy)
            {
                attack.Destroy();
            }

            base.OnEntityDestroyed(entity);
        }

        public override void Update(GameTime gameTime)
        {
            var components = new List<Entity>();

            foreach (var attack in _components)
            {
                if (attack.Owner != null)
                {
                    attack.Entity.Position = attack.Owner.Position;
                }

                // The timer grows by the Milliseconds component of each frame's elapsed time.
                attack.RotationTimer += gameTime.ElapsedGameTime.Milliseconds;

                // The owner must carry an EnemyComponent; its damage range feeds every hit area
                // this attack spawns.
                var en = attack.Owner.GetComponent<EnemyComponent>();
                // Random.Next excludes its upper bound, so MinDamage 5 and MaxDamage 8 give 5, 6
                // or 7.
                var damage = GameMain.Instance.Random.Next(en.MinDamage, en.MaxDamage);
                // This is a unit vector at Entity.Rotation + π/2. With rotation 0 it is (0, 1), so
                // a HitAreaOffset of 20 puts place 20 units above the entity (y minus 20).
                var direction = new Vector2((float)Math.Cos(attack.Entity.Rotation + Math.PI / 2), (float)Math.Sin(attack.Entity.Rotation + Math.PI / 2));
                var place = attack.Entity.Position - direction * attack.HitAreaOffset;
                // Subtracting half the width and height makes place the centre of the hit area
                // rather than its corner. A new hit area is created every frame the attack lives.
                HitAreaFactory.CreateHitArea(place.X - attack.HitAreaWidth / 2, place.Y - attack.HitAreaHeight / 2, attack.HitAreaWidth, attack.HitAreaHeight, damage, 500);

                // Rotation changes by RotationAngle per millisecond. It increases unless
                // IsDirectionLeft is set, in which case it decreases by the same amount.
                if (!attack.IsDirectionLeft)
                {
                    attack.Rotation += gameTime.ElapsedGameTime.Milliseconds * attack.RotationAngle;
                }
                else
                {
                    attack.Rotation -= gameTime.ElapsedGameTime.Milliseconds * attack.RotationAngle;
                }
                
                // The check is strictly greater, so a timer exactly equal to RotationTime survives
                // one more frame.
                if(attack.RotationTimer > attack.RotationTime)
                {
                    components.Add(attack.Entity);
                }
            }

            foreach (var component in components)
            {
                component.Destroy();
            }

            base.Update(gameTime);
        }

    }
}
