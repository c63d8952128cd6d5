// Replaces the class BackgroundService missing from the first commit, written from GameState and
// MainMenuState.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    /// <summary>
    /// Covers the whole 9600 px square field with copies of the world's background image, drawn
    /// behind everything. They skip the range system, so they are always drawn.
    /// </summary>
    public class BackgroundService
    {
        private EntityComponentSystem _entityComponentSystem;

        public BackgroundService(EntityComponentSystem entityComponentSystem)
        {
            _entityComponentSystem = entityComponentSystem;
        }

        public void CreateBackground(World world)
        {
            Texture2D texture = GameMain.Instance.ContentManager.GetWorldBackground(world);
            for (int x = 0; x < 9600; x += texture.Width)
            {
                for (int y = 0; y < 9600; y += texture.Height)
                {
                    Entity entity = _entityComponentSystem.CreateEntity(new Vector2(x + texture.Width / 2, y + texture.Height / 2), 0);
                    entity.AttachComponent(new TransformableComponent<Sprite>(new Sprite(texture) { Depth = 1f }));
                    entity.AttachComponent(new SkipInRangeSystemComponent());
                }
            }
        }
    }
}
