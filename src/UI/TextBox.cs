/*
 * Collects typed text from the keyboard. Each update compares the current keyboard state with the
 * previous one, so a key adds a character only on the frame it goes down. Letters, digits, space
 * and backspace are handled, and other keys are ignored. Draw shows the text with a black outline
 * and a cursor bar that blinks from a timer advanced in Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace talvoVan.UI
{
    public class TextBox
    {
        private KeyboardState _oldState;
        private KeyboardState _state;

        private bool _isCursorOn;
        private int _cursorTimer;
        public bool IsVisible { get; set; }
        public bool IsActive { get; set; }
        public string Text { get; set; }
        public Vector2 Position { get; set; }

        public Color Color { get; set; }

        public TextBox(Vector2 position)
        {
            Position = position;
            IsActive = false;
            IsVisible = true;
            Text = "";
            // The first state is taken here, so keys already down when the box is created are not
            // typed on the first update.
            _state = Keyboard.GetState();
            Color = new Color(244, 196, 12); ;
            _isCursorOn = false;

        }

        public void Update(GameTime gameTime)
        {
            // While hidden, the stored state is not refreshed, so the first update after showing
            // again compares against the state from before hiding.
            if (IsVisible == true)
            {
                _oldState = _state;
                _state = Keyboard.GetState();

                Keys[] pressedKeys = _state.GetPressedKeys();

                foreach (Keys key in pressedKeys)
                {
                    if (_oldState.IsKeyUp(key) == true)
                    {
                        if (key == Keys.Back)
                        {
                            if (Text.Length > 0)
                            {
                                // Backspace on empty text does nothing.
                                Text = Text.Substring(0, Text.Length - 1);
                            }
                        }
                        else if (key == Keys.Space)
                        {
                            Text += " ";
                        }
                        else if (key >= Keys.A && key <= Keys.Z)
                        {
                            // Keys.A to Keys.Z are named by their letter, so the key name is the
                            // character, upper-cased when either Shift key is down.
                            if (_state.IsKeyDown(Keys.LeftShift) == true || _state.IsKeyDown(Keys.RightShift) == true)
                            {
                                Text += key.ToString().ToUpper();
                            }
                            else
                            {
                                Text += key.ToString().ToLower();
                            }
                        }
                        else if (key >= Keys.D0 && key <= Keys.D9)
                        {
                            // Digit keys are named D0 to D9, so dropping the first character turns
                            // D7 into "7".
                            Text += key.ToString().Substring(1);
                        }
                    }
                }

                // At 16 ms a frame, the timer passes 400 on the 26th frame (416), flips the cursor
                // and restarts from 0, dropping the excess.
                _cursorTimer += gameTime.ElapsedGameTime.Milliseconds;

                if (_cursorTimer > 400)
                {
                    _cursorTimer = 0;
                    _isCursorOn = !_isCursorOn;
                }
            }
        }


        public void Draw()
        {
            if (IsVisible == true)
            {
                SpriteBatch spriteBatch = GameMain.Instance.SpriteBatch;
                string textToDraw;

                if (_isCursorOn == true)
                    textToDraw = Text + "|";
                else
                    textToDraw = Text;

                // Four black copies offset by 3 pixels diagonally form an outline under the
                // coloured text.
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), textToDraw, Position + new Vector2(3, 3), Color.Black);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), textToDraw, Position + new Vector2(3, -3), Color.Black);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), textToDraw, Position + new Vector2(-3, 3), Color.Black);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), textToDraw, Position + new Vector2(-3, -3), Color.Black);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), textToDraw, Position, Color);
            }
        }
    }
}
