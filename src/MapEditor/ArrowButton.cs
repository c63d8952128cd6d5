/*
 * Map-editor arrow button that draws the shared arrow sprite, mirrored when built rotated, and on
 * each frame picks its active, mouse-over or inactive animation from IsActive and the mouse
 * position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Sprites;

namespace talvoVan.MapEditor
{
    public class ArrowButton : UI.Button
    {
        public ArrowButton(bool isRotated = false) : base(GameMain.Instance.ContentManager.GetMapEditorArrowButton(), "")
        {
            if (isRotated)
            {
                // Mirroring lets one arrow sprite serve both directions.
                _background.Effect = SpriteEffects.FlipHorizontally;
            }
            _background.Play("active");
        }

        public override void Update(GameTime gameTime)
        {
            var input = GameMain.Instance.InputManager;
            var xPos = input.MouseX;
            var yPos = input.MouseY;

            IsMouseOver = false;



            // The edges are inclusive, and the IsActive term keeps IsMouseOver false for an
            // inactive button.
            if (xPos >= _background.Position.X
                                    && xPos <= _background.Position.X + Width
                                    && yPos >= _background.Position.Y
                                    && yPos <= _background.Position.Y + Height
                                    && IsActive)
            {
                IsMouseOver = true;
            }

            // Later Play calls replace earlier ones in the same frame, so a hovered active button
            // ends on mouseOver.
            if (IsActive)
            {
                _background.Play("active");
            }

            if (IsMouseOver && IsActive)
            {
                _background.Play("mouseOver");
            }

            if (!IsActive)
            {
                _background.Play("inactive");
            }



            _background.Update(gameTime);
        }
    }
}
