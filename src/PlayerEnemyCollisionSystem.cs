// Replaces the class PlayerEnemyCollisionSystem missing from the first commit (registered in
// GameState), written from EnemyComponent's damage range and PlayerComponent.GetHit.
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    /// <summary>
    /// Touching a living enemy in range hurts the player by a roll of Random.Next(MinDamage,
    /// MaxDamage), the same roll as the enemies' rotating attacks (the upper bound is exclusive).
    /// Enemies without damage (hittable objects) are harmless, and the invulnerability after a hit
    /// keeps it to one hit at a time.
    /// </summary>
    public class PlayerEnemyCollisionSystem : ComponentSystem
    {
        private EntityRangeSystem _entityRangeSystem;

        public PlayerEnemyCollisionSystem(EntityRangeSystem entityRangeSystem)
        {
            _entityRangeSystem = entityRangeSystem;
        }

        public override void Update(GameTime gameTime)
        {
            var players = _entityRangeSystem.GetComponents<PlayerComponent>(false);
            if (players.Count > 0 && !players[0].Invulnerable && players[0].HP > 0)
            {
                PlayerComponent player = players[0];
                CollisionComponent playerCollision = player.Entity.GetComponent<CollisionComponent>();

                foreach (var enemy in _entityRangeSystem.GetComponents<EnemyComponent>(false))
                {
                    if (enemy.HP > 0 && enemy.MaxDamage > 0 &&
                        playerCollision.IsColliding(enemy.Entity.GetComponent<CollisionComponent>()))
                    {
                        player.GetHit(GameMain.Instance.Random.Next(enemy.MinDamage, enemy.MaxDamage));
                        break;
                    }
                }
            }

            base.Update(gameTime);
        }
    }
}
