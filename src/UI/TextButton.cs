/*
 * Draws a centred, outlined text label that acts as a button. Each update checks the mouse against
 * a padded box around the text and enlarges the text by 1.2 while it is hovered. Inactive buttons
 * draw in grey and never report hover, and hidden buttons neither draw nor hover. The box comes
 * from a fixed size per character rather than from the font.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace talvoVan.UI
{
    public class TextButton
    {
        private bool _isMouseOver;
        private string _text;
        private Vector2 _scale;

        private float _width;
        private float _height;
        public bool IsActive { get; set; }
        public bool IsVisible { get; set; }
        public bool IsMouseOver { get => _isMouseOver; }
        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                // Width and height are recomputed whenever the text changes, so the hit box
                // follows the new text.
                countDistances();
            }
        }
        public Color Color { get; set; }
        public Vector2 Position { get; set; }

        public TextButton(string text, Vector2 position)
        {
            // Text is set through its property so the size fields are filled before any update.
            Text = text;
            Position = position;
            _isMouseOver = false;
            IsActive = true;
            IsVisible = true;
            Color = new Color(244, 196, 12);
            _scale = new Vector2(1);
        }

        public void Update(GameTime gameTime)
        {
            InputManager inputManager = GameMain.Instance.InputManager;
            float mouseX = inputManager.MouseX;
            float mouseY = inputManager.MouseY;

            _isMouseOver = false;
            _scale = new Vector2(1);

            // The box reaches 25 pixels past the estimated text on each side. For "Play" the width
            // is 4 * 25 = 100, so X runs from Position.X - 75 to Position.X + 75 and Y from
            // Position.Y - 37.5 to Position.Y + 37.5.
            if (mouseX >= Position.X - _width / 2 - 25 &&
                mouseX <= Position.X + _width / 2 + 25 &&
                mouseY >= Position.Y - _height / 2 - 25 &&
                mouseY <= Position.Y + _height / 2 + 25 &&
                IsActive == true &&
                IsVisible == true)
            {
                _isMouseOver = true;
                _scale = new Vector2(1.2f);
            }
        }

        public void Draw()
        {
            if (IsVisible == true)
            {
                SpriteBatch spriteBatch = GameMain.Instance.SpriteBatch;
                // The origin is the middle of the estimated size pushed 10 pixels down, so scaling
                // on hover grows the text around that point; the four black copies form the
                // outline.
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), Text, Position + new Vector2(3, 3),
                    Color.Black, 0, new Vector2(_width / 2, _height / 2 + 10), _scale, SpriteEffects.None, 1);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), Text, Position + new Vector2(3, -3),
                    Color.Black, 0, new Vector2(_width / 2, _height / 2 + 10), _scale, SpriteEffects.None, 1);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), Text, Position + new Vector2(-3, 3),
                    Color.Black, 0, new Vector2(_width / 2, _height / 2 + 10), _scale, SpriteEffects.None, 1);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), Text, Position + new Vector2(-3, -3),
                    Color.Black, 0, new Vector2(_width / 2, _height / 2 + 10), _scale, SpriteEffects.None, 1);
                if (IsActive == true)
                {
                    spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), Text, Position,
                        Color, 0, new Vector2(_width / 2, _height / 2 + 10), _scale, SpriteEffects.None, 1);
                }
                else
                {

                    spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), Text, Position,
                        Color.DimGray, 0, new Vector2(_width / 2, _height / 2 + 10), _scale, SpriteEffects.None, 1);
                }
            }
        }

        private void countDistances()
        {
            // This is a fixed estimate of 25 pixels per character, not a measurement from the
            // font.
            _height = 25;
            _width = Text.Length * 25;
        }
    }
}
