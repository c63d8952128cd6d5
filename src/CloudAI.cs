/*
 * Moves the entity right by one position unit per second of elapsed time and does nothing else.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    class CloudAI : UpdateAI
    {
        public CloudAI(Entity entity) : base(entity)
        {

        }

        public override void Update(GameTime gameTime)
        {
            Entity.Position += new Vector2(1, 0) * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
        }
    }
}
