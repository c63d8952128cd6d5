/*
 * Drives enemy behaviour by calling Update on the AI of each EnemyComponent returned by the range
 * system. It then runs the base system update.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using System.Collections.Generic;

namespace talvoVan {
    public class EnemyAISystem : ComponentSystem {
        EntityRangeSystem _entityRangeSystem;

        public EnemyAISystem(EntityRangeSystem entityRangeSystem) {
            _entityRangeSystem = entityRangeSystem;
        }

        public override void Update(GameTime gameTime) {
            List<EnemyComponent> enemies = _entityRangeSystem.GetComponents<EnemyComponent>(false);

            // The count is taken once, before the first pass.
            for (int i = 0, j = enemies.Count; i < j; i++) {
                EnemyComponent component = enemies[i];
                // Enemies whose AI is null are skipped rather than failing.
                if (component.AI != null) {
                    component.AI.Update(gameTime);
                }
            }
            base.Update(gameTime);
        }
    }
}
