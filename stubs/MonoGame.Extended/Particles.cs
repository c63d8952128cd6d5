// Replacement for MonoGame.Extended (not served by NuGet): particle emitters, release profiles, modifiers and the emitter system.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Particles;
using MonoGame.Extended.Particles.Modifiers;
using MonoGame.Extended.Particles.Profiles;
using MonoGame.Extended.TextureAtlases;

namespace MonoGame.Extended.Particles
{
    /// <summary>Hue in degrees, saturation and lightness from 0 to 1.</summary>
    public struct HslColor
    {
        public float H, S, L;
        public HslColor(float h, float s, float l) { H = h; S = s; L = l; }

        public Color ToRgb()
        {
            float c = (1 - Math.Abs(2 * L - 1)) * S, h = ((H % 360 + 360) % 360) / 60f;
            float x = c * (1 - Math.Abs(h % 2 - 1)), m = L - c / 2;
            Vector3 rgb = h < 1 ? new Vector3(c, x, 0) : h < 2 ? new Vector3(x, c, 0) : h < 3 ? new Vector3(0, c, x)
                : h < 4 ? new Vector3(0, x, c) : h < 5 ? new Vector3(x, 0, c) : new Vector3(c, 0, x);
            return new Color(rgb + new Vector3(m));
        }

        public static implicit operator Color(HslColor color) => color.ToRgb();
    }

    /// <summary>Ranges each released particle picks from; Quantity is how many one release makes.</summary>
    public class ParticleReleaseParameters
    {
        public Range<float> Speed { get; set; } = new Range<float>(50f, 50f);
        public Range<int> Quantity { get; set; } = new Range<int>(1, 1);
        public Range<float> Rotation { get; set; } = new Range<float>(0f, 0f);
        public Range<float> Scale { get; set; } = new Range<float>(1f, 1f);
        public Range<HslColor> Color { get; set; } = new Range<HslColor>(new HslColor(0, 0, 1), new HslColor(0, 0, 1));
    }

    public class Particle
    {
        public Vector2 Position, Velocity;
        public float Rotation, Scale, Opacity = 1f;
        /// <summary>Share of the lifespan already lived, from 0 to 1.</summary>
        public float Age;
        public Color Color;
    }

    /// <summary>
    /// Releases particles at its (entity-relative) position on each update, at most capacity alive
    /// at once, each living lifeSpan. With parentIsRemoved it releases one burst only (its entity
    /// stands in for something already removed). Scale is the particle's size in pixels.
    /// </summary>
    public class ParticleEmitter : Transform2D
    {
        private readonly List<Particle> _particles = new List<Particle>();
        private readonly FastRandom _random = new FastRandom();
        private readonly TextureRegion2D _textureRegion;
        private readonly int _capacity;
        private readonly float _lifeSpan;
        private readonly Profile _profile;
        private readonly bool _releaseOnce;
        private bool _released;

        public ParticleEmitter(TextureRegion2D textureRegion, int capacity, TimeSpan lifeSpan, Profile profile, bool parentIsRemoved = false)
        {
            _textureRegion = textureRegion;
            _capacity = capacity;
            _lifeSpan = (float)lifeSpan.TotalSeconds;
            _profile = profile;
            _releaseOnce = parentIsRemoved;
        }

        public ParticleReleaseParameters Parameters { get; set; } = new ParticleReleaseParameters();
        public IModifier[] Modifiers { get; set; } = new IModifier[0];

        public void Update(float elapsedSeconds)
        {
            if (!_released || !_releaseOnce) Release();
            _released = true;
            for (int i = _particles.Count - 1; i >= 0; i--)
            {
                var particle = _particles[i];
                particle.Age += elapsedSeconds / _lifeSpan;
                if (particle.Age >= 1f) { _particles.RemoveAt(i); continue; }
                particle.Position += particle.Velocity * elapsedSeconds;
                foreach (var modifier in Modifiers) modifier.Update(elapsedSeconds, particle);
            }
        }

        private void Release()
        {
            var p = Parameters;
            int count = Math.Min(_random.Next(p.Quantity.Min, p.Quantity.Max), _capacity - _particles.Count);
            for (int i = 0; i < count; i++)
            {
                _profile.GetOffsetAndHeading(_random, out Vector2 offset, out Vector2 heading);
                float t = _random.NextSingle();
                HslColor a = p.Color.Min, b = p.Color.Max;
                _particles.Add(new Particle
                {
                    Position = WorldPosition + offset,
                    Velocity = heading * _random.NextSingle(p.Speed.Min, p.Speed.Max),
                    Rotation = _random.NextSingle(p.Rotation.Min, p.Rotation.Max),
                    Scale = _random.NextSingle(p.Scale.Min, p.Scale.Max),
                    Color = new HslColor(a.H + (b.H - a.H) * t, a.S + (b.S - a.S) * t, a.L + (b.L - a.L) * t)
                });
            }
        }

        /// <summary>Draws the live particles in world terms through an already begun SpriteBatch.</summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (_textureRegion == null) return;
            var origin = new Vector2(_textureRegion.Width / 2f, _textureRegion.Height / 2f);
            float size = Math.Max(_textureRegion.Width, _textureRegion.Height);
            foreach (var particle in _particles)
                spriteBatch.Draw(_textureRegion.Texture, particle.Position, _textureRegion.Bounds, particle.Color * particle.Opacity,
                    particle.Rotation, origin, particle.Scale / size, SpriteEffects.None, 0f);
        }
    }
}

namespace MonoGame.Extended.Particles.Profiles
{
    /// <summary>Where around the emitter a particle starts and which way it heads.</summary>
    public abstract class Profile
    {
        public abstract void GetOffsetAndHeading(FastRandom random, out Vector2 offset, out Vector2 heading);

        /// <summary>Anywhere in a width x height box centred on the emitter, heading any way.</summary>
        public static Profile BoxFill(float width, float height) => new BoxFillProfile { Width = width, Height = height };

        /// <summary>From the emitter, heading within spread radians around direction.</summary>
        public static Profile Spray(Vector2 direction, float spread) => new SprayProfile { Direction = direction, Spread = spread };

        private static Vector2 Unit(float angle) => new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));

        private class BoxFillProfile : Profile
        {
            public float Width, Height;

            public override void GetOffsetAndHeading(FastRandom random, out Vector2 offset, out Vector2 heading)
            {
                offset = new Vector2(random.NextSingle(-Width / 2, Width / 2), random.NextSingle(-Height / 2, Height / 2));
                heading = Unit(random.NextSingle(-MathHelper.Pi, MathHelper.Pi));
            }
        }

        private class SprayProfile : Profile
        {
            public Vector2 Direction;
            public float Spread;

            public override void GetOffsetAndHeading(FastRandom random, out Vector2 offset, out Vector2 heading)
            {
                offset = Vector2.Zero;
                heading = Unit((float)Math.Atan2(Direction.Y, Direction.X) + random.NextSingle(-Spread / 2, Spread / 2));
            }
        }
    }
}

namespace MonoGame.Extended.Particles.Modifiers
{
    /// <summary>Changes a live particle on each emitter update.</summary>
    public interface IModifier
    {
        void Update(float elapsedSeconds, Particle particle);
    }

    /// <summary>Opacity falls from 1 to 0 over the particle's life.</summary>
    public class OpacityFastFadeModifier : IModifier
    {
        public void Update(float elapsedSeconds, Particle particle) => particle.Opacity = 1f - particle.Age;
    }

    /// <summary>Accelerates particles by Strength along Direction.</summary>
    public class LinearGravityModifier : IModifier
    {
        public Vector2 Direction { get; set; }
        public float Strength { get; set; }
        public void Update(float elapsedSeconds, Particle particle) => particle.Velocity += Direction * Strength * elapsedSeconds;
    }

    /// <summary>Turns particles by RotationRate radians a second.</summary>
    public class RotationModifier : IModifier
    {
        public float RotationRate { get; set; }
        public void Update(float elapsedSeconds, Particle particle) => particle.Rotation += RotationRate * elapsedSeconds;
    }
}

namespace MonoGame.Extended.Entities.Systems
{
    /// <summary>
    /// Updates the emitters attached to entities. It holds no camera, so the system that draws the
    /// entities' sprites with the camera's view draws the emitters too (ParticleEmitter.Draw).
    /// </summary>
    public class ParticleEmitterSystem : ComponentSystem
    {
        private readonly List<TransformableComponent<ParticleEmitter>> _emitters = new List<TransformableComponent<ParticleEmitter>>();

        public override void Update(GameTime gameTime)
        {
            foreach (var component in _emitters) component.Target.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
        }

        protected internal override void OnComponentAttached(EntityComponent component)
        {
            if (component is TransformableComponent<ParticleEmitter> emitter) _emitters.Add(emitter);
        }

        protected internal override void OnComponentDetached(EntityComponent component)
        {
            if (component is TransformableComponent<ParticleEmitter> emitter) _emitters.Remove(emitter);
        }
    }
}
