// Replaces the class HitAreasSystem missing from the first commit (registered in GameState),
// written from HitAreaFactory's callers and the creatures' GetHit methods.
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    /// <summary>
    /// Lets the hit areas in range hurt what they overlap: IsEnemy areas the player, the others
    /// every enemy. Invulnerable or dead creatures are left alone, and GetHit makes the others
    /// invulnerable for a while, so an area lasting several frames hits each creature once. Enemies
    /// are knocked away from the area's owner (or from the area when it has none).
    /// </summary>
    public class HitAreasSystem : ComponentSystem
    {
        private EntityRangeSystem _entityRangeSystem;

        public HitAreasSystem(EntityRangeSystem entityRangeSystem)
        {
            _entityRangeSystem = entityRangeSystem;
        }

        public override void Update(GameTime gameTime)
        {
            var hitAreas = _entityRangeSystem.GetComponents<HitAreaComponent>(false);
            var enemies = _entityRangeSystem.GetComponents<EnemyComponent>(false);
            var players = _entityRangeSystem.GetComponents<PlayerComponent>(false);
            PlayerComponent player = players.Count > 0 ? players[0] : null;

            foreach (var hitArea in hitAreas)
            {
                CollisionComponent hitAreaCollision = hitArea.Entity.GetComponent<CollisionComponent>();

                if (hitArea.IsEnemy)
                {
                    if (player != null && !player.Invulnerable && player.HP > 0 &&
                        hitAreaCollision.IsColliding(player.Entity.GetComponent<CollisionComponent>()))
                    {
                        player.GetHit(hitArea.Damage, hitArea.Knockback);
                    }
                    continue;
                }

                float fromX = hitArea.Owner != null ? hitArea.Owner.Position.X : hitArea.Entity.Position.X;
                foreach (var enemy in enemies)
                {
                    if (!enemy.Invulnerable && enemy.HP > 0 &&
                        hitAreaCollision.IsColliding(enemy.Entity.GetComponent<CollisionComponent>()))
                    {
                        enemy.GetHit(hitArea.Damage, hitArea.Knockback, enemy.Entity.Position.X < fromX);
                    }
                }
            }

            base.Update(gameTime);
        }
    }
}
