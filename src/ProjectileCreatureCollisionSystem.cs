// Replaces the class ProjectileCreatureCollisionSystem missing from the first commit (registered
// in GameState), written from ProjectileComponent, ProjectileOnDestroy and the creatures' GetHit.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    /// <summary>
    /// A projectile in range that collides with creatures hits the first living, vulnerable
    /// creature of the other side it overlaps (enemy projectiles the player, the others enemies),
    /// with its Damage and Knockback, then is destroyed through ProjectileComponent.Destroy.
    /// Enemies are knocked the way the projectile flies.
    /// </summary>
    public class ProjectileCreatureCollisionSystem : ComponentSystem
    {
        private EntityRangeSystem _entityRangeSystem;

        public ProjectileCreatureCollisionSystem(EntityRangeSystem entityRangeSystem)
        {
            _entityRangeSystem = entityRangeSystem;
        }

        public override void Update(GameTime gameTime)
        {
            var enemies = _entityRangeSystem.GetComponents<EnemyComponent>(false);
            var players = _entityRangeSystem.GetComponents<PlayerComponent>(false);
            PlayerComponent player = players.Count > 0 ? players[0] : null;
            var hits = new List<ProjectileComponent>();

            foreach (var projectile in _entityRangeSystem.GetComponents<ProjectileComponent>(false))
            {
                if (!projectile.CollidesWithCreatures)
                {
                    continue;
                }

                CollisionComponent projectileCollision = projectile.Entity.GetComponent<CollisionComponent>();
                if (projectile.IsEnemy)
                {
                    if (player != null && !player.Invulnerable && player.HP > 0 &&
                        projectileCollision.IsColliding(player.Entity.GetComponent<CollisionComponent>()))
                    {
                        player.GetHit(projectile.Damage, projectile.Knockback);
                        hits.Add(projectile);
                    }
                    continue;
                }

                foreach (var enemy in enemies)
                {
                    if (!enemy.Invulnerable && enemy.HP > 0 &&
                        projectileCollision.IsColliding(enemy.Entity.GetComponent<CollisionComponent>()))
                    {
                        enemy.GetHit(projectile.Damage, projectile.Knockback, projectile.Entity.GetComponent<PhysicsComponent>().VelocityX < 0);
                        hits.Add(projectile);
                        break;
                    }
                }
            }

            // Destroyed after the loop, as ProjectileSystem does.
            foreach (var projectile in hits)
            {
                projectile.Destroy();
            }

            base.Update(gameTime);
        }
    }
}
