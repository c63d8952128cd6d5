// Replaces the class ProjectileFactory missing from the first commit, written from its callers
// (weapon AIs, enemy actions, PlayerBombSystem) and the systems reading projectiles.
using System;
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;
using MonoGame.Extended.TextureAtlases;

namespace talvoVan
{
    /// <summary>
    /// Builds projectiles flying from a point towards another. EntityComponentSystem must be set
    /// before CreateProjectile is called.
    /// </summary>
    public class ProjectileFactory
    {
        public static EntityComponentSystem EntityComponentSystem { get; set; }

        /// <summary>
        /// Speed is in pixels per second along the line from start to target. A timeToDestroy of
        /// -1 keeps the projectile until it hits; otherwise it ends after that many milliseconds.
        /// collidesWithCreatures is false for bombs and the grappling hook, which only end on a
        /// wall or on time. Scale applies to the entity and its collision box.
        /// </summary>
        public static Entity CreateProjectile(Projectile projectile, Vector2 start, Vector2 target, float speed, int damage, float knockback, bool affectedByGravity,
            bool isEnemy = true, int timeToDestroy = -1, bool collidesWithCreatures = true, bool isBouncing = false, float scale = 1f)
        {
            Entity entity = EntityComponentSystem.CreateEntity(start, 0);
            entity.Scale = new Vector2(scale, scale);

            Vector2 direction = target - start;
            if (direction != Vector2.Zero)
            {
                direction.Normalize();
            }
            // Same facing rule as ProjectileSystem, so the first frame already points the right way.
            entity.Rotation = (float)Math.Atan2(-direction.Y, -direction.X) - MathHelper.PiOver2;

            TextureAtlas atlas = GameMain.Instance.ContentManager.GetProjectile(projectile);
            Sprite sprite = new Sprite(atlas.Texture);
            sprite.TextureRegion = atlas[0];
            sprite.Depth = 0.55f;
            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));

            float side = Math.Min(atlas[0].Width, atlas[0].Height) * scale;
            entity.AttachComponent(new CollisionComponent(new Size2(side, side), true, 200));

            // Weight 0 keeps gravity from pulling projectiles that fly straight; no falling-speed
            // limit, so a shot keeps its speed.
            PhysicsComponent physics = new PhysicsComponent(affectedByGravity ? 50 : 0, false, isBouncing);
            physics.VelocityX = direction.X * speed;
            physics.VelocityY = direction.Y * speed;
            entity.AttachComponent(physics);

            entity.AttachComponent(new ProjectileComponent(projectile, damage, knockback, isEnemy, collidesWithCreatures, affectedByGravity, timeToDestroy));

            if (projectile == Projectile.GrapplingHook)
            {
                GrapplingHookSystem.Instance.ProjectileInWorld = true;
                GrapplingHookSystem.Instance.HookProjectile = entity;
            }

            return entity;
        }
    }
}
