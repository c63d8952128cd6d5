/*
 * Keeps a Camera2D centred on one followed entity, clamped so the view centre stays inside a fixed
 * square field. Update does nothing while FollowedEntity is null. The constructor registers the
 * newest instance as the static Instance.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    public class CameraSystem
    {
        private Camera2D _camera;

        public static CameraSystem Instance { get; set; }
        public Entity FollowedEntity { get; set; }
        public Camera2D Camera { get => _camera; }

        public CameraSystem(Camera2D camera)
        {
            Instance = this;
            _camera = camera;
            // The 0.5f makes the product a float before the division, so no integer division
            // happens; a screen width of 1920 gives 0.5 × 1920 / 1440 ≈ 0.667.
            _camera.Zoom = 0.5f * GameMain.Instance.ScreenWidth / 1440;
        }


        public void Update(GameTime gameTime)
        {
            if (FollowedEntity != null)
            {
                Vector2 newCameraPosition = new Vector2();
                int fieldSize = 9600;

                float cameraWidth = 1440f;
                float cameraHeight = 900f;

                // Each axis is clamped to the range from the camera size to 9600 minus the camera
                // size: X 500 becomes 1440, X 9000 becomes 8160, and X 4000 stays as it is.
                if (FollowedEntity.Position.X < cameraWidth)
                {
                    newCameraPosition.X = cameraWidth;
                }
                else if (FollowedEntity.Position.X > fieldSize - cameraWidth)
                {
                    newCameraPosition.X = fieldSize - cameraWidth;
                }
                else
                {
                    newCameraPosition.X = FollowedEntity.Position.X;
                }
                if (FollowedEntity.Position.Y < cameraHeight)
                {
                    newCameraPosition.Y = cameraHeight;
                }
                else if (FollowedEntity.Position.Y > fieldSize - cameraHeight)
                {
                    newCameraPosition.Y = fieldSize - cameraHeight;
                }
                else
                {
                    newCameraPosition.Y = FollowedEntity.Position.Y;
                }
                _camera.LookAt(newCameraPosition);
            }
            
        }
    }
}
