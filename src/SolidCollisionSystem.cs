// Replaces the class SolidCollisionSystem missing from the first commit (registered in GameState
// and MainMenuState), written from PhysicsComponent, SolidComponent and the code that reads the
// physics flags (AnimatedPhysicsSystem, ProjectileSystem, the AIs).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    /// <summary>
    /// Stops physics entities in range against solid tiles (128 unit grid cells, SolidComponent X
    /// and Y). It runs before the movement system: when this frame's vertical, then horizontal,
    /// move would enter a solid, the entity is placed against it and that velocity is cleared, or
    /// reversed and divided by BouncingVelocityYLossMultiplier for bouncing ones. Landing sets
    /// IsOnGround; any contact sets IsCollidingWithSolid and ends a jump; a wall ends a knockback
    /// lock. The box is the CollisionComponent's Size, centred on the entity.
    /// </summary>
    public class SolidCollisionSystem : ComponentSystem
    {
        private const int TileSize = 128;

        private EntityRangeSystem _entityRangeSystem;
        private Dictionary<Point, SolidComponent> _solids;

        public SolidCollisionSystem(EntityRangeSystem entityRangeSystem)
        {
            _entityRangeSystem = entityRangeSystem;
            _solids = new Dictionary<Point, SolidComponent>();
        }

        protected override void OnComponentAttached(EntityComponent component)
        {
            var solid = component as SolidComponent;
            if (solid != null)
            {
                _solids[new Point(solid.X, solid.Y)] = solid;
            }

            base.OnComponentAttached(component);
        }

        protected override void OnComponentDetached(EntityComponent component)
        {
            var solid = component as SolidComponent;
            SolidComponent stored;
            if (solid != null && _solids.TryGetValue(new Point(solid.X, solid.Y), out stored) && stored == solid)
            {
                _solids.Remove(new Point(solid.X, solid.Y));
            }

            base.OnComponentDetached(component);
        }

        public override void Update(GameTime gameTime)
        {
            float seconds = gameTime.ElapsedGameTime.Milliseconds / 1000f;
            var physicsComponents = _entityRangeSystem.GetComponents<PhysicsComponent>(false);
            for (int i = 0, j = physicsComponents.Count; i < j; i++)
            {
                PhysicsComponent physics = physicsComponents[i];
                CollisionComponent collision = physics.Entity.GetComponent<CollisionComponent>();
                Vector2 half = collision == null ? Vector2.Zero : new Vector2(collision.Size.Width / 2, collision.Size.Height / 2);
                Vector2 position = physics.Entity.Position;
                float edge;
                physics.IsCollidingWithSolid = false;

                float moveY = physics.VelocityY * seconds;
                if (moveY != 0)
                {
                    if (findSolid(position, new Vector2(0, moveY), half, out edge))
                    {
                        position.Y = moveY > 0 ? edge - half.Y : edge + half.Y;
                        physics.IsCollidingWithSolid = true;
                        physics.IsJumping = false;
                        physics.IsOnGround = moveY > 0;
                        physics.VelocityY = physics.IsBouncing ? -physics.VelocityY / physics.BouncingVelocityYLossMultiplier : 0;
                    }
                    else
                    {
                        physics.IsOnGround = false;
                    }
                }

                float moveX = physics.VelocityX * seconds;
                if (moveX != 0 && findSolid(position, new Vector2(moveX, 0), half, out edge))
                {
                    position.X = moveX > 0 ? edge - half.X : edge + half.X;
                    physics.IsCollidingWithSolid = true;
                    // The lock would drop the write below.
                    physics.VelocityXLock = false;
                    physics.VelocityX = physics.IsBouncing ? -physics.VelocityX / physics.BouncingVelocityYLossMultiplier : 0;
                }

                physics.Entity.Position = position;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Looks for solids overlapped by the box (centre position, half size half) after the move
        /// along one axis, counting only cells whose centre lies ahead of the entity's centre. Gives
        /// the nearest cell side facing the entity (for a move down, the highest top).
        /// </summary>
        private bool findSolid(Vector2 position, Vector2 move, Vector2 half, out float edge)
        {
            Vector2 moved = position + move;
            int left = (int)Math.Floor((moved.X - half.X) / TileSize);
            int right = (int)Math.Floor((moved.X + half.X - 0.01f) / TileSize);
            int top = (int)Math.Floor((moved.Y - half.Y) / TileSize);
            int bottom = (int)Math.Floor((moved.Y + half.Y - 0.01f) / TileSize);
            bool horizontal = move.X != 0;
            bool forward = move.X > 0 || move.Y > 0;
            bool found = false;
            edge = 0;

            for (int x = left; x <= right; x++)
            {
                for (int y = top; y <= bottom; y++)
                {
                    if (!_solids.ContainsKey(new Point(x, y)))
                    {
                        continue;
                    }

                    float centre = (horizontal ? x : y) * TileSize + TileSize / 2;
                    float own = horizontal ? position.X : position.Y;
                    if (forward ? centre <= own : centre >= own)
                    {
                        continue;
                    }

                    float side = forward ? centre - TileSize / 2 : centre + TileSize / 2;
                    if (!found || (forward ? side < edge : side > edge))
                    {
                        edge = side;
                        found = true;
                    }
                }
            }

            return found;
        }
    }
}
