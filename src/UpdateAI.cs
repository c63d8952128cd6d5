/*
 * Minimal per-entity behaviour base: it stores the entity and has an empty virtual Update for
 * subclasses.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    class UpdateAI
    {
        public Entity Entity { get; set; }

        public UpdateAI(Entity entity)
        {
            Entity = entity;
        }

        public virtual void Update(GameTime gameTime)
        {

        }
    }
}
