// Replacement for MonoGame.Extended (not served by NuGet): transforms, sizes, rectangles, ranges, random and the 2D camera.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended
{
    /// <summary>Position, rotation and scale relative to an optional parent; the World values compose them.</summary>
    public class Transform2D
    {
        public Vector2 Position { get; set; }
        public float Rotation { get; set; }
        public Vector2 Scale { get; set; } = Vector2.One;
        public Transform2D Parent { get; set; }

        public Vector2 WorldPosition => Parent == null ? Position
            : Parent.WorldPosition + Vector2.Transform(Position * Parent.WorldScale, Matrix.CreateRotationZ(Parent.WorldRotation));
        public float WorldRotation => Parent == null ? Rotation : Parent.WorldRotation + Rotation;
        public Vector2 WorldScale => Parent == null ? Scale : Parent.WorldScale * Scale;
    }

    public struct Size2
    {
        public float Width, Height;
        public Size2(float width, float height) { Width = width; Height = height; }
    }

    public struct Point2
    {
        public float X, Y;
        public Point2(float x, float y) { X = x; Y = y; }
    }

    /// <summary>An axis-aligned rectangle given by its centre and half extents.</summary>
    public struct BoundingRectangle
    {
        public Point2 Center;
        public Size2 HalfExtents;
        public BoundingRectangle(Point2 center, Size2 halfExtents) { Center = center; HalfExtents = halfExtents; }
        public float Width => HalfExtents.Width * 2;
        public float Height => HalfExtents.Height * 2;

        /// <summary>True when the two overlap; rectangles that only touch do not.</summary>
        public bool Intersects(BoundingRectangle other) =>
            Math.Abs(Center.X - other.Center.X) < HalfExtents.Width + other.HalfExtents.Width &&
            Math.Abs(Center.Y - other.Center.Y) < HalfExtents.Height + other.HalfExtents.Height;
    }

    public struct Range<T>
    {
        public T Min, Max;
        public Range(T min, T max) { Min = min; Max = max; }
    }

    public class FastRandom
    {
        private readonly Random _random;
        public FastRandom() { _random = new Random(); }
        public int Next(int min, int max) => _random.Next(min, max + 1);
        public float NextSingle() => (float)_random.NextDouble();
        public float NextSingle(float min, float max) => min + (max - min) * NextSingle();
    }

    /// <summary>
    /// Position is the world point at the screen's top-left before zoom; zoom scales
    /// about Origin, the middle of the viewport, so LookAt puts a point in the middle of the screen.
    /// </summary>
    public class Camera2D
    {
        public Camera2D(GraphicsDevice graphicsDevice)
        {
            Origin = new Vector2(graphicsDevice.Viewport.Width / 2f, graphicsDevice.Viewport.Height / 2f);
        }

        public Vector2 Position { get; set; }
        public float Zoom { get; set; } = 1f;
        public Vector2 Origin { get; set; }

        public void Move(Vector2 direction) => Position += direction;
        public void LookAt(Vector2 position) => Position = position - Origin;

        public Matrix GetViewMatrix() =>
            Matrix.CreateTranslation(-Position.X - Origin.X, -Position.Y - Origin.Y, 0) *
            Matrix.CreateScale(Zoom, Zoom, 1) *
            Matrix.CreateTranslation(Origin.X, Origin.Y, 0);

        public Vector2 WorldToScreen(Vector2 worldPosition) => Vector2.Transform(worldPosition, GetViewMatrix());
        public Vector2 ScreenToWorld(Vector2 screenPosition) => Vector2.Transform(screenPosition, Matrix.Invert(GetViewMatrix()));
        public Vector2 ScreenToWorld(float x, float y) => ScreenToWorld(new Vector2(x, y));
    }
}
