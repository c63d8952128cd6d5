// Replaces the class SpriteBatchSystem missing from the first commit, written from GameState and
// MainMenuState.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Particles;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    /// <summary>
    /// Draws every entity sprite and particle emitter (TransformableComponent of Sprite or of
    /// ParticleEmitter) through the camera with its own SpriteBatch, begun and ended inside Draw.
    /// With a range system only those of entities in its close range are drawn.
    /// </summary>
    public class SpriteBatchSystem : ComponentSystem
    {
        private SpriteBatch _spriteBatch;
        private Camera2D _camera;
        private EntityRangeSystem _entityRangeSystem;
        private List<EntityComponent> _drawables;

        public SpriteSortMode SortMode { get; set; }
        public SamplerState SamplerState { get; set; }
        public BlendState BlendState { get; set; }

        public SpriteBatchSystem(GraphicsDevice graphicsDevice, Camera2D camera, EntityRangeSystem entityRangeSystem = null)
        {
            _spriteBatch = new SpriteBatch(graphicsDevice);
            _camera = camera;
            _entityRangeSystem = entityRangeSystem;
            _drawables = new List<EntityComponent>();
            SortMode = SpriteSortMode.Deferred;
        }

        protected override void OnComponentAttached(EntityComponent component)
        {
            if (component is TransformableComponent<Sprite> || component is TransformableComponent<ParticleEmitter>)
            {
                _drawables.Add(component);
            }
            base.OnComponentAttached(component);
        }

        protected override void OnComponentDetached(EntityComponent component)
        {
            _drawables.Remove(component);
            base.OnComponentDetached(component);
        }

        public override void Draw(GameTime gameTime)
        {
            List<EntityComponent> drawables = _entityRangeSystem != null
                ? _entityRangeSystem.GetComponents<EntityComponent>(false)
                : _drawables;

            _spriteBatch.Begin(SortMode, BlendState, SamplerState, transformMatrix: _camera.GetViewMatrix());
            foreach (EntityComponent drawable in drawables)
            {
                if (drawable is TransformableComponent<Sprite> sprite)
                {
                    sprite.Target.Draw(_spriteBatch);
                }
                else if (drawable is TransformableComponent<ParticleEmitter> emitter)
                {
                    emitter.Target.Draw(_spriteBatch);
                }
            }
            _spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
