// Replacement for Penumbra (not served by NuGet): keeps the lighting settings but draws no lighting.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Penumbra
{
    /// <summary>Holds ambient colour, lights and hulls; the game's drawing between BeginDraw and Draw passes through unchanged.</summary>
    public class PenumbraComponent
    {
        public PenumbraComponent(Game game) { }

        public Color AmbientColor { get; set; } = Color.DarkSlateGray;
        public List<Light> Lights { get; } = new List<Light>();
        public List<Hull> Hulls { get; } = new List<Hull>();

        public void Initialize() { }
        public void BeginDraw() { }
        public void Draw(GameTime gameTime) { }
    }

    public abstract class Light
    {
        public Vector2 Position { get; set; }
        public Vector2 Scale { get; set; } = Vector2.One;
        public Color Color { get; set; } = Color.White;
        public float Intensity { get; set; } = 1f;
    }

    public class PointLight : Light { }

    public class Hull { }
}
