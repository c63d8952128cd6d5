/*
 * Floating text placed in world coordinates, such as a short popup over the game world. Each
 * Update moves it up by 2 world units and adds the frame's milliseconds to a timer. It sets
 * Finished once the timer exceeds the duration. Draw converts the position to screen space with
 * the given camera and draws the text with a black outline.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;

namespace talvoVan
{
    public class TextInWorldObject
    {
        public string Text { get; set; }
        public bool Finished { get; set; }

        private Vector2 _position;
        private Color _color;
        
        private int _durationTime;
        private int _durationTimer;

        public TextInWorldObject(string text, Vector2 position, Color color, int duration)
        {
            Text = text;
            _position = position;
            _color = color;

            _durationTime = duration;
            _durationTimer = 0;
            Finished = false;
        }

        public void Update(GameTime gameTime)
        {
            // The upward drift is per Update call, not scaled by elapsed time, so its speed
            // follows the update rate.
            _position += new Vector2(0, -2);

            _durationTimer += gameTime.ElapsedGameTime.Milliseconds;

            // Strictly greater: with duration 1000 and 16 ms frames, 62 updates give 992 and the
            // 63rd gives 1008, which finishes it.
            if (_durationTimer > _durationTime)
            {
                Finished = true;
            }
        }
        public void Draw(SpriteBatch spriteBatch, Camera2D camera)
        {
            // Four black copies offset 2 px diagonally, with the colored text drawn last on top,
            // form the outline.
            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetInGameFont(), Text, camera.WorldToScreen(_position) + new Vector2(2, -2), Color.Black);
            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetInGameFont(), Text, camera.WorldToScreen(_position) + new Vector2(-2, -2), Color.Black);
            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetInGameFont(), Text, camera.WorldToScreen(_position) + new Vector2(2, 2), Color.Black);
            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetInGameFont(), Text, camera.WorldToScreen(_position) + new Vector2(-2, 2), Color.Black);

            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetInGameFont(), Text, camera.WorldToScreen(_position), _color);
        }
    }
}
