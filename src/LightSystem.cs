/*
 * Rebuilds the Penumbra light list every frame from the LightComponents that the range system
 * returns, and animates a flicker offset on dynamic lights. Lights and hulls are cleared first, so
 * only lights active this frame are shown, each placed in screen space and scaled by the camera
 * zoom.
 */
using Microsoft.Xna.Framework;
using Newtonsoft.Json;
using Penumbra;
using MonoGame.Extended;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    public class LightSystem : ComponentSystem
    {
        private PenumbraComponent _penumbraSystem;
        private EntityRangeSystem _entityRangeSystem;
        private Camera2D _camera;

        public LightSystem(PenumbraComponent penumbra, EntityRangeSystem entityRangeSystem, Camera2D camera)
        {
            _penumbraSystem = penumbra;
            _entityRangeSystem = entityRangeSystem;

            _camera = camera;
        }

        public override void Update(GameTime gameTime)
        {
            _penumbraSystem.Lights.Clear();
            _penumbraSystem.Hulls.Clear();

            var lights = _entityRangeSystem.GetComponents<LightComponent>(true);
            foreach (var light in lights)
            {
                if(light.IsActive)
                {
                    PointLight newLight = new PointLight();
                    // The world position plus the component's offset is converted to screen space
                    // with the injected camera.
                    newLight.Position = _camera.WorldToScreen(light.Position + new Vector2(light.PositionOffsetX, light.PositionOffsetY));
                    newLight.Intensity = light.Intensity + light.DynamicOffset;
                    newLight.Color = light.Color;
                    // Diameter scaled by zoom: radius 100 at zoom 1.5 gives a scale of 300.
                    newLight.Scale = new Vector2(light.Radius) * 2f * CameraSystem.Instance.Camera.Zoom;
                    _penumbraSystem.Lights.Add(newLight);
                }

                // Flicker runs even for inactive lights and after the light has been added, so
                // this frame uses last frame's offset. The offset climbs 0.25 per second until it
                // reaches 0.2, then falls back to 0, taking about 0.8 s each way.
                if(light.IsDynamic)
                {
                    if(light.IsOffsetRising)
                    {
                        light.DynamicOffset += 0.25f * gameTime.ElapsedGameTime.Milliseconds / 1000f;
                        if(light.DynamicOffset >= 0.2f)
                        {
                            light.IsOffsetRising = false;
                        }
                    }
                    else
                    {
                        light.DynamicOffset -= 0.25f * gameTime.ElapsedGameTime.Milliseconds / 1000f;
                        if (light.DynamicOffset <= 0f)
                        {
                            light.IsOffsetRising = true;
                        }
                    }
                }
            }

            base.Update(gameTime);
        }
    }
}
