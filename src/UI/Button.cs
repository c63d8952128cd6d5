/*
 * Implements a sprite button whose three atlas frames show the inactive, active and hover looks,
 * chosen each update from the mouse position and the IsActive flag. Hovering also shows an
 * optional description line near the top of the screen. Position is the sprite's top-left corner.
 * Moving and hiding go through virtual methods that subclasses may override.
 */
using MonoGame.Extended;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Animations.SpriteSheets;
using MonoGame.Extended.Sprites;
using MonoGame.Extended.TextureAtlases;

namespace talvoVan.UI
{
    public class Button
    {
        protected AnimatedSprite _background;
        protected bool _isVisible;

        protected bool _hasDescrition;
        protected string _description;

        public bool IsActive { get; set; }
        public bool IsMouseOver { get; set; }

        public int Height
        {
            get => _background.TextureRegion.Height;
        }
        public int Width
        {
            get => _background.TextureRegion.Width;
        }

        public Vector2 Position
        {
            get => _background.Position;
            set => setPosition(value);
        }

        /// <summary>
        /// A null description turns off the hover text; any other string, empty included, is shown.
        /// </summary>
        public Button(TextureAtlas textureAtlas, string description = null)
        {
            if (description == null)
                _hasDescrition = false;
            else
            {
                _description = description;
                _hasDescrition = true;
            }

            var factory = new SpriteSheetAnimationFactory(textureAtlas);

            factory.Add(
                "inactive",
                new SpriteSheetAnimationData(new int[] { 0 }));
            factory.Add(
                 "active",
                 new SpriteSheetAnimationData(new int[] { 1 }));
            factory.Add(
                "mouseOver",
                new SpriteSheetAnimationData(new int[] { 2 }));

            _background = new AnimatedSprite(factory);
            // The origin is at the top-left, so Position is the corner the hit test measures from.
            _background.Origin = new Vector2(0, 0);
            _background.Play("inactive");
            _isVisible = true;
        }

        public virtual void Update(GameTime gameTime)
        {
            InputManager inputManager = GameMain.Instance.InputManager;
            float mouseX = inputManager.MouseX;
            float mouseY = inputManager.MouseY;

            IsMouseOver = false;

            // Bounds are inclusive, and a hidden button never counts as hovered.
            if (mouseX >= _background.Position.X &&
                mouseX <= _background.Position.X + Width &&
                mouseY >= _background.Position.Y &&
                mouseY <= _background.Position.Y + Height &&
                _isVisible == true)
            {
                IsMouseOver = true;
            }

            // IsActive wins: 'active' is played last, so an active button keeps that frame even
            // under the mouse.
            if (IsMouseOver == true && IsActive == false)
            {
                _background.Play("mouseOver");
            }
            if (IsActive == false && IsMouseOver == false)
            {
                _background.Play("inactive");
            }
            if (IsActive == true)
            {
                _background.Play("active");
            }

            _background.Update(gameTime);
        }

        public virtual void Draw()
        {
            _background.Draw(GameMain.Instance.SpriteBatch);
            if (IsMouseOver == true && _hasDescrition == true)
            {

                // The text is roughly centred by allowing 8 pixels per character. With integer
                // division, a length of 11 gives 11 / 2 * 8 = 40 pixels left of the screen middle,
                // at a fixed height of 75.
                GameMain.Instance.SpriteBatch.DrawString(
                    GameMain.Instance.ContentManager.GetVerdanaFont(), _description,
                    new Vector2(GameMain.Instance.ScreenWidth / 2 - _description.Length / 2 * 8, 75),
                    Color.AntiqueWhite);

            }
        }
        /// <summary>
        /// Sets both the hit-test flag and the sprite's own visibility.
        /// </summary>
        public virtual void SetVisible(bool visible)
        {
            _isVisible = visible;
            _background.IsVisible = visible;
        }
        protected virtual void setPosition(Vector2 newPosition)
        {
            _background.Position = newPosition;
        }
    }
}
