/*
 * Moves and zooms a shared Camera2D once per update from held direction inputs and mouse scroll.
 * Each step is scaled by the frame's elapsed milliseconds, so the speed does not depend on frame
 * rate. The input manager is read from the game singleton, so it must exist before this system is
 * built.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Sprites;

namespace talvoVan.MapEditor
{
    public class CameraSystem : ComponentSystem
    {
        private Camera2D _camera;
        private InputManager _inputManager;

        /// <summary>
        /// Pan speed in world pixels per second; at 16 ms a frame, a held key moves 2000 * 16 /
        /// 1000 = 32 pixels.
        /// </summary>
        private int _cameraMovementSpeed;
        private float _cameraZoomSpeed;


        public CameraSystem(Camera2D camera)
        {
            _camera = camera;
            _inputManager = GameMain.Instance.InputManager;
            _cameraMovementSpeed = 2000;
            _cameraZoomSpeed = 2.5f;
        }

        public override void Update(GameTime gameTime)
        {
            // Offsets from each held direction add up, so Left and Right together cancel, and a
            // diagonal moves the full step on both axes.
            Vector2 newPosition;
            newPosition.X = 0f;
            newPosition.Y = 0f;

            if(_inputManager[InputType.Left].IsHeld == true)
            {
                newPosition.X -= _cameraMovementSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000f;
            }
            if (_inputManager[InputType.Right].IsHeld == true)
            {
                newPosition.X += _cameraMovementSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000f;
            }
            if (_inputManager[InputType.Up].IsHeld == true)
            {
                newPosition.Y -= _cameraMovementSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000f;
            }
            if (_inputManager[InputType.Down].IsHeld == true)
            {
                newPosition.Y += _cameraMovementSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000f;
            }
            
            _camera.Position += newPosition;

            // The zoom bound is checked before the step, so zoom stays near 0.1 to 2 but can pass
            // a bound by one step; at 16 ms each scroll frame changes it by 2.5 * 16 / 1000 =
            // 0.04.
            if (_inputManager.MouseScrolledUp == true && _camera.Zoom < 2)
            {
                _camera.Zoom += _cameraZoomSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000;
            }
            if (_inputManager.MouseScrolledDown == true && _camera.Zoom > 0.1)
            {
                _camera.Zoom -= _cameraZoomSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000;
            }
        }



    }
}
