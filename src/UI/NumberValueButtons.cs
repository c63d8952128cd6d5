/*
 * Shows an integer with '<' and '>' buttons that step it by a fixed jump within a minimum and
 * maximum, calling OnChange after each step. Buttons[0] is the value label, and Buttons[1] and
 * Buttons[2] are the arrows 50 pixels to its left and right. An arrow is made inactive at its
 * limit. An inactive TextButton never reports hover, so that arrow stops responding until the
 * other arrow moves the value back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace talvoVan.UI
{
    class NumberValueButtons
    {
        private int _value;
        private int _minValue;
        private int _maxValue;
        private int _jump;
        public List<TextButton> Buttons { get; set; }
        public int Value
        {
            get => _value;
            // Setting Value directly only changes the label: the value is not clamped, the arrows
            // keep their states and OnChange is not called.
            set { _value = value; Buttons[0].Text = _value.ToString(); }
        }

        public Action OnChange { get; set; }

        public NumberValueButtons(int minValue, int maxValue, int initValue, Vector2 position, int jump = 1)
        {
            _value = initValue;
            _minValue = minValue;
            _maxValue = maxValue;
            _jump = jump;
            Buttons = new List<TextButton>();
            Buttons.Add(new TextButton(_value.ToString(), position));
            Buttons.Add(new TextButton("<", position + new Vector2(-50, 0)));
            Buttons.Add(new TextButton(">", position + new Vector2(50, 0)));
            // An arrow starts off when the value already stands at its limit.
            Buttons[1].IsActive = _value > _minValue;
            Buttons[2].IsActive = _value < _maxValue;
        }


        public void Update(GameTime gameTime)
        {
            foreach (TextButton b in Buttons)
            {
                b.Update(gameTime);
            }

            // IsHeld also counts, so holding the mouse over an arrow steps by the jump at every
            // hold pulse.
            if (GameMain.Instance.InputManager.LeftMouseButton.IsPressed == true ||
                GameMain.Instance.InputManager.LeftMouseButton.IsHeld == true)
            {
                if (Buttons[1].IsMouseOver == true)
                {
                    // A jump that would step over the limit stops at it, and the arrow turns off.
                    _value = Math.Max(_value - _jump, _minValue);
                    if (_value == _minValue)
                        Buttons[1].IsActive = false;
                    Buttons[2].IsActive = true;
                    Buttons[0].Text = _value.ToString();
                    if (OnChange != null) OnChange();
                }
                if (Buttons[2].IsMouseOver == true)
                {
                    // With max 10, jump 3 and value 8, '>' gives Math.Min(11, 10) = 10, so that
                    // arrow turns off and '<' turns back on.
                    _value = Math.Min(_value + _jump, _maxValue);
                    if (_value == _maxValue)
                        Buttons[2].IsActive = false;
                    Buttons[1].IsActive = true;
                    Buttons[0].Text = _value.ToString();
                    if (OnChange != null) OnChange();
                }
            }
        }

        public void Draw()
        {
            foreach (TextButton b in Buttons)
            {
                b.Draw();
            }
        }

    }
}
