/*
 * Applies explosion areas to the player, enemies and destroyables in range. Each Update gathers
 * the nearby explosion, enemy, player and destroyable components. For each explosion it hits a
 * colliding, non-invulnerable player with DmgToPlayer. It hits each colliding, non-invulnerable
 * enemy with DmgToEnemy and a flag chosen by the side of contact. Each colliding destroyable is
 * destroyed after its content is scattered as items.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using System;
using System.Collections.Generic;
using System.Linq;

namespace talvoVan
{
    public class ExplosionSystem : ComponentSystem
    {
        EntityRangeSystem _entityRangeSystem;

        public ExplosionSystem(EntityRangeSystem entityRangeSystem) : base()
        {
            this._entityRangeSystem = entityRangeSystem;
        }
        public override void Update(GameTime gameTime)
        {
            //the explosions
            var explosionAreaComponents = this._entityRangeSystem.GetComponents<ExplosionAreaComponent>(false);
            //enemies, because thats the only thing which the explosion damages
            var components = this._entityRangeSystem.GetComponents<EnemyComponent>(false);
            //the player
            var playerComponents = this._entityRangeSystem.GetComponents<PlayerComponent>(false);
            // Only the first PlayerComponent in range is used; when none is near, player stays
            // null and the player check is skipped.
            PlayerComponent player = null;
            if (playerComponents.Count > 0)
                player = playerComponents[0];

            //destroyables
            var destroyableComponents = this._entityRangeSystem.GetComponents<DestroyableComponent>(false);  

            foreach (var explosion in explosionAreaComponents)
            {
                var explosionCollision = explosion.Entity.GetComponent<CollisionComponent>();

                //player explosion stuff
                if (player != null) { if (explosionCollision.IsColliding(player.Entity.GetComponent<CollisionComponent>())) { if (!player.Invulnerable) { player.GetHit(explosion.DmgToPlayer, 0); } } }

                //enemies explosion stuff
                foreach (var item in components)
                {
                    var enemyCollision = item.Entity.GetComponent<CollisionComponent>();

                    if (explosionCollision.IsColliding(enemyCollision))
                    {
                        if (!item.Invulnerable)
                        {
                            //if the explosion collision is coming from the right, do yhis
                            if (explosionCollision.IsCollidingFromRight(enemyCollision))
                            {
                                // Contact from the right passes false as the last argument, and
                                // contact from any other side passes true.
                                item.GetHit(explosion.DmgToEnemy, 1000, false);
                            }
                            else //if its not, do this
                            {
                                item.GetHit(explosion.DmgToEnemy, 1000, true);
                            }
                        }
                    }
                }

                //destroyable things like grass go here, collision is colliding creates and destroys etc

                List<DestroyableComponent> destroyableToDestroy = new List<DestroyableComponent>();
                // Colliding destroyables are collected first and removed in a second loop, because
                // removing from a List during its own foreach throws InvalidOperationException.
                foreach (var item in destroyableComponents)
                {
                    if (explosionCollision.IsColliding(item.Entity.GetComponent<CollisionComponent>()))
                    {
                        destroyableToDestroy.Add(item);
                    }
                }
                foreach (var item in destroyableToDestroy)
                {
                    // Taken off the list, so a later explosion in this frame does not break it again.
                    destroyableComponents.Remove(item);
                    foreach (var item2 in item.Content)
                    {
                        // Each item gets its own offset of -50 to 49 on both axes around the
                        // destroyable's position.
                        int random1 = GameMain.Instance.Random.Next(100) - 50;
                        int random2 = GameMain.Instance.Random.Next(100) - 50;
                       ItemFactory.CreateItem(item2, new Vector2(item.Position.X + random1, item.Position.Y + random2), -1000);
                    }
                    item.Entity.Destroy(0);
                }
            }
            base.Update(gameTime);
        }
    }
}
