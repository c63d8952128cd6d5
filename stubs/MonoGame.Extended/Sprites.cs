// Replacement for MonoGame.Extended (not served by NuGet): texture regions and atlases, sprites and sprite-sheet animation.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Animations.SpriteSheets;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;
using MonoGame.Extended.TextureAtlases;

namespace MonoGame.Extended.TextureAtlases
{
    public class TextureRegion2D
    {
        public TextureRegion2D(Texture2D texture) : this(texture, texture.Bounds) { }
        public TextureRegion2D(Texture2D texture, Rectangle bounds) { Texture = texture; Bounds = bounds; }

        public Texture2D Texture { get; }
        public Rectangle Bounds { get; }
        public int Width => Bounds.Width;
        public int Height => Bounds.Height;
    }

    public class TextureAtlas
    {
        private readonly List<TextureRegion2D> _regions = new List<TextureRegion2D>();

        private TextureAtlas(Texture2D texture) { Texture = texture; }

        public Texture2D Texture { get; }
        public TextureRegion2D this[int index] => _regions[index];

        /// <summary>Cuts the texture into regionWidth x regionHeight regions, left to right, row by row.</summary>
        public static TextureAtlas Create(string name, Texture2D texture, int regionWidth, int regionHeight)
        {
            // The name argument is ignored in this stub, unlike MonoGame.Extended, whose atlas
            // keeps it as its Name.
            var atlas = new TextureAtlas(texture);
            for (int y = 0; y + regionHeight <= texture.Height; y += regionHeight)
                for (int x = 0; x + regionWidth <= texture.Width; x += regionWidth)
                    atlas._regions.Add(new TextureRegion2D(texture, new Rectangle(x, y, regionWidth, regionHeight)));
            return atlas;
        }
    }
}

namespace MonoGame.Extended.Sprites
{
    /// <summary>A texture region drawn at its (parent-relative) transform; Origin defaults to the region's centre.</summary>
    public class Sprite : Transform2D
    {
        private Vector2? _origin;

        public Sprite(TextureRegion2D textureRegion) { TextureRegion = textureRegion; }
        public Sprite(Texture2D texture) : this(new TextureRegion2D(texture)) { }

        public TextureRegion2D TextureRegion { get; set; }
        public Color Color { get; set; } = Color.White;
        public float Alpha { get; set; } = 1f;
        public float Depth { get; set; }
        public SpriteEffects Effect { get; set; }
        public bool IsVisible { get; set; } = true;

        public Vector2 Origin
        {
            get => _origin ?? (TextureRegion == null ? Vector2.Zero : new Vector2(TextureRegion.Width / 2f, TextureRegion.Height / 2f));
            set => _origin = value;
        }

        /// <summary>The drawn area in world terms (rotation left out).</summary>
        public BoundingRectangle BoundingRectangle
        {
            get
            {
                Vector2 scale = WorldScale, size = TextureRegion == null ? Vector2.Zero : new Vector2(TextureRegion.Width, TextureRegion.Height) * scale;
                Vector2 center = WorldPosition - Origin * scale + size / 2;
                return new BoundingRectangle(new Point2(center.X, center.Y), new Size2(Math.Abs(size.X) / 2, Math.Abs(size.Y) / 2));
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (!IsVisible || TextureRegion == null) return;
            spriteBatch.Draw(TextureRegion.Texture, WorldPosition, TextureRegion.Bounds, Color * Alpha,
                WorldRotation, Origin, WorldScale, Effect, Depth);
        }
    }
}

namespace MonoGame.Extended.Animations.SpriteSheets
{
    /// <summary>Atlas frame indices shown frameDuration seconds each; reversed and ping-pong reorder them.</summary>
    public class SpriteSheetAnimationData
    {
        public SpriteSheetAnimationData(int[] frameIndices, float frameDuration = 0.2f, bool isLooping = true,
            bool isReversed = false, bool isPingPong = false)
        {
            var frames = isReversed ? frameIndices.Reverse().ToArray() : frameIndices;
            if (isPingPong) frames = frames.Concat(frames.Reverse().Skip(1).Take(Math.Max(0, frames.Length - 2))).ToArray();
            FrameIndices = frames;
            FrameDuration = frameDuration;
            IsLooping = isLooping;
        }

        public int[] FrameIndices { get; }
        public float FrameDuration { get; }
        public bool IsLooping { get; }
    }

    /// <summary>Named animations over one texture atlas.</summary>
    public class SpriteSheetAnimationFactory
    {
        public SpriteSheetAnimationFactory(TextureAtlas textureAtlas) { TextureAtlas = textureAtlas; }

        public TextureAtlas TextureAtlas { get; }
        internal Dictionary<string, SpriteSheetAnimationData> Animations { get; } = new Dictionary<string, SpriteSheetAnimationData>();

        public void Add(string name, SpriteSheetAnimationData data) => Animations[name] = data;
    }
}

namespace MonoGame.Extended.Animations
{
    /// <summary>
    /// A sprite showing the frames of its current animation; it shows the atlas's first region
    /// until an animation is played. A finished non-looping animation stays on its last frame.
    /// </summary>
    public class AnimatedSprite : Sprite
    {
        private readonly SpriteSheetAnimationFactory _factory;
        private SpriteSheetAnimationData _current;
        private string _currentName;
        private Action _onCompleted;
        private float _time;
        private bool _isComplete;

        public AnimatedSprite(SpriteSheetAnimationFactory factory) : base(factory.TextureAtlas[0]) { _factory = factory; }

        /// <summary>Starts the named animation; playing the running one again goes on without restarting it.</summary>
        public void Play(string name, Action onCompleted = null)
        {
            if (name == _currentName && !_isComplete) return;
            _current = _factory.Animations[name];
            _currentName = name;
            _onCompleted = onCompleted;
            _time = 0;
            _isComplete = false;
            TextureRegion = _factory.TextureAtlas[_current.FrameIndices[0]];
        }

        public void Update(GameTime gameTime) => Update((float)gameTime.ElapsedGameTime.TotalSeconds);

        public void Update(float elapsedSeconds)
        {
            if (_current == null || _isComplete) return;
            _time += elapsedSeconds;
            int frame = (int)(_time / _current.FrameDuration), count = _current.FrameIndices.Length;
            if (_current.IsLooping) _time %= _current.FrameDuration * count;
            else if (frame >= count)
            {
                frame = count - 1;
                _isComplete = true;
            }
            TextureRegion = _factory.TextureAtlas[_current.FrameIndices[frame % count]];
            if (_isComplete) _onCompleted?.Invoke();
        }
    }
}

namespace MonoGame.Extended.Entities.Systems
{
    /// <summary>Advances the animated sprites attached to entities.</summary>
    public class AnimatedSpriteSystem : ComponentSystem
    {
        private readonly List<TransformableComponent<Sprite>> _sprites = new List<TransformableComponent<Sprite>>();

        public override void Update(GameTime gameTime)
        {
            foreach (var component in _sprites)
                (component.Target as AnimatedSprite)?.Update(gameTime);
        }

        protected internal override void OnComponentAttached(EntityComponent component)
        {
            if (component is TransformableComponent<Sprite> sprite && sprite.Target is AnimatedSprite) _sprites.Add(sprite);
        }

        protected internal override void OnComponentDetached(EntityComponent component)
        {
            if (component is TransformableComponent<Sprite> sprite) _sprites.Remove(sprite);
        }
    }
}
