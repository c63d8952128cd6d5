using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Particles;
using MonoGame.Extended.TextureAtlases;

namespace talvoVan
{
  /// <summary>
  /// Settings for the particle burst spawned when an entity is destroyed.
  /// </summary>
  public class ParticlesOnDestructionComponent : EntityComponent
  {
    //texture
    public TextureRegion2D TextureRegion { get; set; }

    //area
    public float BoxWidth { get; set; }
    /// <summary>
    /// BoxWidth and BoxHeight give the spawn area, and Capacity gives the particle count.
    /// </summary>
    public float BoxHeight { get; set; }
    public int Capacity { get; set; }

    //scale of particle
    public float ScaleMin { get; set; }
    public float ScaleMax { get; set; }

    //color of particle - changes a bit
    public HslColor HslColorMin { get; set; }
    public HslColor HslColorMax { get; set; }

    public ParticlesOnDestructionComponent(TextureRegion2D textureRegion, float boxWidth = 128, float boxHeight = 128, int capacity = 50, float scaleMin = 20, float scaleMax = 35)
    {
      //texture
      TextureRegion = textureRegion;

      //area
      BoxWidth = boxWidth;
      BoxHeight = boxHeight;
      Capacity = capacity;

      //scale of particles
      ScaleMin = scaleMin;
      ScaleMax = scaleMax;

      //color of particles
      HslColorMin = new HslColor(0, 0f, 0.6f);
      // The hue spans the full 0 to 360 range, saturation 0 to 1, and lightness 0.6 to 0.8, so
      // particles come out in varied light colours.
      HslColorMax = new HslColor(360, 1f, 0.8f); 
    }
  }
}
