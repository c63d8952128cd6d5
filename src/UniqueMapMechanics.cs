/*
 * Base for behaviour tied to one map: it keeps the shared entity component system and offers empty
 * Initialize, Update and Draw hooks for subclasses to override.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    public class UniqueMapMechanics
    {
        protected EntityComponentSystem _entityComponentSystem;

        public UniqueMapMechanics(EntityComponentSystem entityComponentSystem)
        {
            _entityComponentSystem = entityComponentSystem;
        }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }
}
