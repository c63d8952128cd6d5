/*
 * Base class for passive effects bound to the player entity: subclasses override the start, end
 * and per-frame hooks, which do nothing here, and read the player through the stored entity.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Sprites;
using talvoVan;

namespace talvoVan
{
    public class PassiveEffect
    {
        public bool OnlyWhileUsed { get; set; }

        protected Entity _playerEntity;

        public PassiveEffect(Entity player, bool onlyWhileUsed = true)
        {
            _playerEntity = player;
            OnlyWhileUsed = onlyWhileUsed;
        }

        public virtual void StartOfEffect()
        {

        }

        public virtual void EndOfEffect()
        {

        }

        public virtual void Update(GameTime gameTime)
        {
            //Override
        }
    }
}
