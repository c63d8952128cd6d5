/*
 * Turns raw keyboard and mouse polling into per-frame edge flags. InputManager.Update must run
 * once per frame before anything reads input. It matches the keys that are down against a fixed
 * table of InputType-to-key bindings held as InputData, and advances each binding's pressed, held
 * and released flags. It then does the same for the left and right mouse buttons through
 * MouseInputData with a repeat delay, and compares the scroll wheel with last frame's value.
 * Callers fetch a binding through the InputType indexer, and its flags stay as they are until the
 * next Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace talvoVan
{
    /// <summary>
    /// One binding from an InputType to a single key, together with the flags that
    /// InputManager.Update rewrites each frame.
    /// </summary>
    public class InputData
    {
        private InputType _type;
        private Keys _key;

        public bool IsPressed { get; set; }
        public bool IsHeld { get; set; }
        public bool WasPressed { get; set; }
        public bool IsReleased { get; set; }
        /// <summary>
        /// Set on the first pressed frame. It lets Update raise IsReleased once, on the first frame
        /// the key is no longer down.
        /// </summary>
        public bool AllowedForRelease { get; set; }

        public InputData(InputType type, Keys key)
        {
            _type = type;
            _key = key;

            IsPressed = false;
            IsHeld = false;
            WasPressed = false;
            IsReleased = false;
            AllowedForRelease = false;
        }

        public InputType getInputType()
        {
            return _type;
        }

        public Keys getKeybind()
        {
            return _key;
        }

        /// <summary>
        /// Clears only the press-related flags. IsReleased and AllowedForRelease are managed
        /// separately in Update.
        /// </summary>
        public void resetFlags()
        {
            IsPressed = false;
            IsHeld = false;
            WasPressed = false;
        }
    }

    public class InputManager
    {
        private MouseState _mouseState;
        private MouseInputData _leftMouseButton;
        private MouseInputData _rightMouseButton;
        private List<InputData> _inputDataList;
        private List<InputData> _pressedInputs;
        private bool _scrolledUp;
        private bool _scrolledDown;
        private int _oldScrollWheelValue;
        /// <summary>
        /// Seconds a mouse button must stay down between IsHeld pulses. The first pulse waits
        /// longer because a fresh press starts Delay at -0.25.
        /// </summary>
        private static float MouseButtonDelay = 0.1f;

        public float MouseX
        {
            get
            {
                return _mouseState.X;
            }
        }

        public float MouseY
        {
            get
            {
                return _mouseState.Y;
            }
        }

        public MouseInputData LeftMouseButton
        {
            get
            {
                return _leftMouseButton;
            }
        }

        public MouseInputData RightMouseButton
        {
            get
            {
                return _rightMouseButton;
            }
        }

        public bool MouseScrolledUp
        {
            get
            {
                return _scrolledUp;
            }
        }

        public bool MouseScrolledDown
        {
            get
            {
                return _scrolledDown;
            }
        }

        public InputManager()
        {
            // The binding table is fixed here. Both the indexer and findByKey return the first
            // matching entry, so a repeated type or key would hide any later entry with the same
            // type or key.
            _inputDataList = new List<InputData>()
            {
                new InputData(InputType.Up, Keys.W),
                new InputData(InputType.Down, Keys.S),
                new InputData(InputType.Left, Keys.A),
                new InputData(InputType.Right, Keys.D),
                new InputData(InputType.Jump, Keys.Space),
                new InputData(InputType.Action, Keys.F),
                new InputData(InputType.MapInfo, Keys.C),
                new InputData(InputType.ItemOne, Keys.D1),
                new InputData(InputType.ItemTwo, Keys.D2),
                new InputData(InputType.ItemThree, Keys.D3),
                new InputData(InputType.ItemFour, Keys.D4),
                new InputData(InputType.ItemFive, Keys.D5),
                new InputData(InputType.Menu, Keys.Escape),
                new InputData(InputType.WeaponInfo, Keys.I),
                new InputData(InputType.DevButton, Keys.V)
            };

            _pressedInputs = new List<InputData>();
            _leftMouseButton = new MouseInputData();
            _rightMouseButton = new MouseInputData();
            _scrolledDown = false;
            _scrolledUp = false;
            _oldScrollWheelValue = 0;
        }

        public void Update(GameTime gameTime)
        {
            // Rebuilt from scratch each frame. Keys with no binding are ignored.
            _pressedInputs = new List<InputData>();

            KeyboardState currentKBState = Keyboard.GetState();

            foreach (Keys key in currentKBState.GetPressedKeys())
            {
                InputData inputData = findByKey(key);
                if (inputData != null)
                {
                    _pressedInputs.Add(inputData);
                }
            }

            // This clear makes IsReleased last exactly one frame. It runs before the next loop,
            // which may set the flag again for a binding released this frame.
            foreach (InputData inputData in _inputDataList)
            {
                if (inputData.IsReleased)
                {
                    inputData.IsReleased = false;
                }
            }

            // Any binding that is not down this frame loses its press flags. If it was pressed
            // since its last release, it reports IsReleased for this frame only.
            foreach (InputData inputData in _inputDataList)
            {
                if (!_pressedInputs.Contains(inputData))
                {
                    inputData.resetFlags();
                    if (inputData.AllowedForRelease)
                    {
                        inputData.IsReleased = true;
                        inputData.AllowedForRelease = false;
                    }
                }
            }

            // The two checks must stay in this order. On the second frame the first check turns
            // IsPressed into WasPressed, so the second check does not fire again. Example: Space
            // held for frames 1-3 gives IsPressed on frame 1 only, IsHeld on frames 1-3, and
            // IsReleased on frame 4.
            foreach (InputData inputData in _pressedInputs)
            {
                if (inputData.IsPressed)
                {
                    inputData.IsPressed = false;
                    inputData.WasPressed = true;
                }

                if (!inputData.WasPressed)
                {
                    inputData.IsPressed = true;
                    inputData.IsHeld = true;
                    inputData.AllowedForRelease = true;
                }
            }

            _mouseState = Mouse.GetState();

            // A fresh press sets IsPressed for one frame and sets Delay to -0.25. While the button
            // stays down, Delay grows by the elapsed seconds, and IsHeld is true only on frames
            // where Delay passes 0.1, after which Delay restarts at 0. So IsHeld first pulses
            // about 0.35 s after the press, then about every 0.1 s.
            if (_mouseState.LeftButton == ButtonState.Pressed)
            {
                if (_leftMouseButton.WasPressed == false)
                {
                    _leftMouseButton.IsPressed = true;
                    _leftMouseButton.IsReleased = false;
                    _leftMouseButton.WasPressed = true;
                    _leftMouseButton.WasReleased = false;
                    _leftMouseButton.Delay = -0.25f;
                }
                else
                {
                    _leftMouseButton.IsPressed = false;
                    // Milliseconds are converted to seconds, so a 16 ms frame adds 0.016.
                    _leftMouseButton.Delay += 1.0f * gameTime.ElapsedGameTime.Milliseconds / 1000;

                    if (_leftMouseButton.Delay > MouseButtonDelay)
                    {
                        _leftMouseButton.Delay = 0;
                        _leftMouseButton.IsHeld = true;
                    }
                    else
                    {
                        _leftMouseButton.IsHeld = false;
                    }
                }
            }

            // MouseInputData starts with WasReleased true, so a button that is up at startup
            // reports no release. IsReleased is true only on the first frame after a press ends.
            if (_mouseState.LeftButton == ButtonState.Released)
            {
                if (_leftMouseButton.WasReleased == false)
                {
                    _leftMouseButton.IsReleased = true;
                    _leftMouseButton.IsPressed = false;
                    _leftMouseButton.IsHeld = false;
                    _leftMouseButton.WasPressed = false;
                    _leftMouseButton.WasReleased = true;
                }
                else
                {
                    _leftMouseButton.IsReleased = false;
                }
            }

            // The right button uses the same press, repeat and release logic as the left button.
            if (_mouseState.RightButton == ButtonState.Pressed)
            {
                if (_rightMouseButton.WasPressed == false)
                {
                    _rightMouseButton.IsPressed = true;
                    _rightMouseButton.IsReleased = false;
                    _rightMouseButton.WasPressed = true;
                    _rightMouseButton.WasReleased = false;
                    _rightMouseButton.Delay = -0.25f;
                }
                else
                {
                    _rightMouseButton.IsPressed = false;
                    _rightMouseButton.Delay += 1.0f * gameTime.ElapsedGameTime.Milliseconds / 1000;

                    if (_rightMouseButton.Delay > MouseButtonDelay)
                    {
                        _rightMouseButton.Delay = 0;
                        _rightMouseButton.IsHeld = true;
                    }
                    else
                    {
                        _rightMouseButton.IsHeld = false;
                    }
                }
            }

            if (_mouseState.RightButton == ButtonState.Released)
            {
                if (_rightMouseButton.WasReleased == false)
                {
                    _rightMouseButton.IsReleased = true;
                    _rightMouseButton.IsPressed = false;
                    _rightMouseButton.IsHeld = false;
                    _rightMouseButton.WasPressed = false;
                    _rightMouseButton.WasReleased = true;
                }
                else
                {
                    _rightMouseButton.IsReleased = false;
                }
            }

            int scrollwheelValue = _mouseState.ScrollWheelValue;

            // A change sets its own flag and clears the other; both are cleared on a frame with no
            // scroll change.
            if (scrollwheelValue == _oldScrollWheelValue)
            {
                _scrolledDown = false;
                _scrolledUp = false;
            }
            else if (scrollwheelValue > _oldScrollWheelValue)
            {
                _scrolledUp = true;
                _scrolledDown = false;
            }
            else
            {
                _scrolledDown = true;
                _scrolledUp = false;
            }

            // Stored after the comparison, so the next frame measures its change from this frame.
            // Because this starts at 0, a nonzero wheel value on the first frame counts as a
            // scroll.
            _oldScrollWheelValue = scrollwheelValue;
        }

        /// <summary>
        /// Linear search over the bindings. It returns null for an unbound key, and Update skips
        /// that key.
        /// </summary>
        private InputData findByKey(Keys k)
        {
            foreach (InputData inputData in _inputDataList)
            {
                if (inputData.getKeybind() == k)
                {
                    return inputData;
                }
            }

            return null;
        }

        /// <summary>
        /// Looks up a binding by InputType. An unbound type throws ArgumentException instead of
        /// returning null, so callers can read the flags directly.
        /// </summary>
        public InputData this[InputType inputType]
        {
            get
            {
                foreach (InputData inputData in _inputDataList)
                {
                    if (inputData.getInputType() == inputType)
                    {
                        return inputData;
                    }
                }

                throw new ArgumentException("Input not definied.");
            }
        }
    }

    /// <summary>
    /// State of one mouse button. WasPressed and WasReleased record which edge has already been
    /// reported, and Delay times the IsHeld repeat in seconds.
    /// </summary>
    public class MouseInputData
    {
        public bool IsPressed { get; set; }
        public bool IsHeld { get; set; }
        public bool IsReleased { get; set; }
        public bool WasPressed { get; set; }
        public bool WasReleased { get; set; }
        public float Delay { get; set; }

        public MouseInputData()
        {
            IsPressed = false;
            IsHeld = false;
            IsReleased = false;
            WasPressed = false;
            WasReleased = true;
            Delay = 0.0f;
        }

        /// <summary>
        /// Restores the same flags the constructor sets and leaves Delay unchanged. WasReleased =
        /// true stops a button that is already up from reporting a release.
        /// </summary>
        public void resetFlags()
        {
            IsPressed = false;
            IsHeld = false;
            IsReleased = false;
            WasPressed = false;
            WasReleased = true;
        }
    }
}
