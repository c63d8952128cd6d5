// Replaces the class SpriteBatchSystem missing from the first commit, written from GameState and
// MainMenuState.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    /// <summary>
    /// Draws every entity sprite (TransformableComponent of Sprite) through the camera with its own
    /// SpriteBatch, begun and ended inside Draw. With a range system only the sprites of entities
    /// in its close range are drawn.
    /// </summary>
    public class SpriteBatchSystem : ComponentSystem
    {
        private SpriteBatch _spriteBatch;
        private Camera2D _camera;
        private EntityRangeSystem _entityRangeSystem;
        private List<TransformableComponent<Sprite>> _sprites;

        public SpriteSortMode SortMode { get; set; }
        public SamplerState SamplerState { get; set; }
        public BlendState BlendState { get; set; }

        public SpriteBatchSystem(GraphicsDevice graphicsDevice, Camera2D camera, EntityRangeSystem entityRangeSystem = null)
        {
            _spriteBatch = new SpriteBatch(graphicsDevice);
            _camera = camera;
            _entityRangeSystem = entityRangeSystem;
            _sprites = new List<TransformableComponent<Sprite>>();
            SortMode = SpriteSortMode.Deferred;
        }

        protected override void OnComponentAttached(EntityComponent component)
        {
            if (component is TransformableComponent<Sprite> sprite)
            {
                _sprites.Add(sprite);
            }
            base.OnComponentAttached(component);
        }

        protected override void OnComponentDetached(EntityComponent component)
        {
            if (component is TransformableComponent<Sprite> sprite)
            {
                _sprites.Remove(sprite);
            }
            base.OnComponentDetached(component);
        }

        public override void Draw(GameTime gameTime)
        {
            List<TransformableComponent<Sprite>> sprites = _entityRangeSystem != null
                ? _entityRangeSystem.GetComponents<TransformableComponent<Sprite>>(false)
                : _sprites;

            _spriteBatch.Begin(SortMode, BlendState, SamplerState, transformMatrix: _camera.GetViewMatrix());
            foreach (TransformableComponent<Sprite> sprite in sprites)
            {
                sprite.Target.Draw(_spriteBatch);
            }
            _spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
