/*
 * Settings for a light attached to an entity: colour, intensity, radius and an offset from the
 * entity's position. Dynamic lights also carry a changing offset and a flag for its direction. New
 * lights start active, with the dynamic offset at zero and not rising.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;


namespace talvoVan
{
  public class LightComponent : EntityComponent
  {
    public bool IsActive { get; set; }
    public Color Color { get; set; }
    public float Intensity { get; set; }
    public float Radius { get; set; }

    public bool IsDynamic { get; set; }
    public float DynamicOffset { get; set; }
    public bool IsOffsetRising { get; set; }

    public float PositionOffsetX { get; set; }
    public float PositionOffsetY { get; set; }

    public LightComponent(float radius, float intensity, Color color, bool isDynamic = false, float positionOffsetX = 0, float positionOffsetY = 0)
    {
      Color = color;
      IsActive = true;
      Intensity = intensity;
      Radius = radius;

      IsDynamic = isDynamic;
      DynamicOffset = 0;
      IsOffsetRising = false;
      PositionOffsetX = positionOffsetX;
      PositionOffsetY = positionOffsetY;
    }
  }
}
