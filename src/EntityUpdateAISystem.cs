/*
 * Drives the AI of every nearby entity. Each Update fetches the EntityUpdateAIComponents in range
 * and calls Update on each one's UpdateAI with the frame time.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    class EntityUpdateAISystem : ComponentSystem
    {
        EntityRangeSystem _entityRangeSystem;

        public EntityUpdateAISystem(EntityRangeSystem entityRangeSystem) : base()
        {
            this._entityRangeSystem = entityRangeSystem;
        }

        public override void Update(GameTime gameTime)
        {
            //update entities AIs here
            var updateAIs = _entityRangeSystem.GetComponents<EntityUpdateAIComponent>(false);
            // Count is read once, so entries added to the list during an AI update are not visited
            // this frame.
            int count = updateAIs.Count;
            for (int i = 0; i < count; i++)
            {
                updateAIs[i].UpdateAI.Update(gameTime);
            }

            base.Update(gameTime);
        }
    }
}
