/*
 * Gives an entity an axis-aligned box of full Size centred on Entity.Position, and tests it only
 * against components already in ComponentsInRange. IsColliding checks whether the two whole boxes
 * overlap. The four directional checks instead probe a thin strip just outside one side of this
 * box against the other's whole box, which tells which side a neighbour touches. For a component
 * not in the set, all five return false even if the boxes overlap.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using System;
using System.Collections.Generic;
using System.Linq;

namespace talvoVan
{
    public class CollisionComponent : EntityComponent
    {
        public Size2 Size { get; set; }
        /// <summary>
        /// Defaults to false and is not read by any test in this class.
        /// </summary>
        public bool NoticesCollisions { get; set; }
        public float CheckRange { get; set; }
        /// <summary>
        /// Other components near enough to be tested. Filled from outside this class, by
        /// CollisionCheckSystem, up to CheckRange.
        /// </summary>
        public HashSet<CollisionComponent> ComponentsInRange { get; set; }

        public CollisionComponent(Size2 size, bool noticesCollisions = false, float checkRange = 200)
        {
            Size = size;
            NoticesCollisions = noticesCollisions;
            CheckRange = checkRange; 
            ComponentsInRange = new HashSet<CollisionComponent>();
        }


        /// <summary>
        /// Returns true only when other is non-null, is in ComponentsInRange, and its box overlaps
        /// this one.
        /// </summary>
        public bool IsColliding(CollisionComponent other)
        {
            if (other != null && ComponentsInRange.Contains(other))
            {
                //BoxHeight / 2
                float height = Size.Height / 2;
                //BoxWidth / 2
                float width = Size.Width / 2;

                Vector2 vector2 = Entity.Position;

                // BoundingRectangle takes a centre and half-extents, so halving Size gives a box
                // of full Size. For example, Size 64×48 at (100,100) spans X 68 to 132 and Y 76 to
                // 124.
                BoundingRectangle boundingRect =
                    new BoundingRectangle(new Point2(vector2.X, vector2.Y), new Size2(width, height));


                Vector2 otherVector2 = other.Entity.Position;
                float otherWidth = other.Size.Width / 2;
                float otherHeight = other.Size.Height / 2;

                BoundingRectangle otherBoundingRect =
                    new BoundingRectangle(new Point2(otherVector2.X, otherVector2.Y),
                    new Size2(otherWidth, otherHeight));

                if (boundingRect.Intersects(otherBoundingRect))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Probes a strip 15 units tall and as wide as this box, lying directly above it, with
        /// centre Y = posY − height − 7.5 and half-height 7.5. For Size 64×64 at Y 100, the strip
        /// spans Y 53 to 68 and ends at the box top, 68.
        /// </summary>
        public bool IsCollidingFromTop(CollisionComponent other)
        {
            /*child of IsColliding()*/

            
            if (ComponentsInRange.Contains(other))
            {
//Entity position
float posX = Entity.Position.X;
float posY = Entity.Position.Y;
//Entity dimensions
float height = Size.Height / 2;
float width = Size.Width / 2;
float miniatureBoundingRectHeight = 7.5f;
BoundingRectangle miniatureBoundingRect =
    new BoundingRectangle(new Point2(posX, posY - height - miniatureBoundingRectHeight),
        new Size2(width, miniatureBoundingRectHeight));

//We want also a relative position of other, collided by the miniBoundingRect Entity component.
Vector2 otherVector2 = other.Entity.Position;
float otherWidth = other.Size.Width / 2;
float otherHeight = other.Size.Height / 2;

BoundingRectangle otherBoundingRect =
    new BoundingRectangle(new Point2(otherVector2.X, otherVector2.Y),
        new Size2(otherWidth, otherHeight));

if (miniatureBoundingRect.Intersects(otherBoundingRect))
{
    return true;
}

return false;
            }

            return false;
        }

        /// <summary>
        /// The half-height is 7.5 plus offsetHeight / 2 = 6.5, so the strip is 28 tall and starts
        /// at the box bottom, with centre posY + height + 14. For Size 64×64 at Y 100 it spans Y
        /// 132 to 160, which reaches deeper than the 15-unit top strip.
        /// </summary>
        public bool IsCollidingFromBottom(CollisionComponent other)
        {
            /*child of IsColliding()*/

            
            if (ComponentsInRange.Contains(other))
            {
//Entity position
float posX = Entity.Position.X;
float posY = Entity.Position.Y;
//Entity dimensions
float height = Size.Height / 2;
float width = Size.Width / 2;

float miniatureBoundingRectHeight = 7.5f;
float offsetHeight = 13;
BoundingRectangle miniatureBoundingRect =
    new BoundingRectangle(new Point2(posX, posY + height + miniatureBoundingRectHeight + offsetHeight / 2),
        new Size2(width, miniatureBoundingRectHeight + offsetHeight / 2));

//We want also a relative position of other, collided by the miniBoundingRect Entity component.
Vector2 otherVector2 = other.Entity.Position;
float otherWidth = other.Size.Width / 2;
float otherHeight = other.Size.Height / 2;

BoundingRectangle otherBoundingRect =
    new BoundingRectangle(new Point2(otherVector2.X, otherVector2.Y),
        new Size2(otherWidth, otherHeight));

if (miniatureBoundingRect.Intersects(otherBoundingRect))
{
    return true;
}

return false;

            }

            return false;
        }

        /// <summary>
        /// Probes a strip 15 wide and as tall as the box, just to its left, with centre X = posX −
        /// width − 7.5 and half-width 7.5. For width 64 at X 100, it spans X 53 to 68.
        /// </summary>
        public bool IsCollidingFromLeft(CollisionComponent other)
        {
            /*child of IsColliding()*/

            
            if (ComponentsInRange.Contains(other))
            {
//Entity position
float posX = Entity.Position.X;
float posY = Entity.Position.Y;
//Entity dimensions
float height = Size.Height / 2;
float width = Size.Width / 2;
float miniatureBoundingRectHeight = 7.5f;
BoundingRectangle miniatureBoundingRect =
    new BoundingRectangle(new Point2(posX - width - miniatureBoundingRectHeight, posY),
        new Size2(miniatureBoundingRectHeight, height));

//We want also a relative position of other, collided by the miniBoundingRect Entity component.
Vector2 otherVector2 = other.Entity.Position;
float otherWidth = other.Size.Width / 2;
float otherHeight = other.Size.Height / 2;

BoundingRectangle otherBoundingRect =
    new BoundingRectangle(new Point2(otherVector2.X, otherVector2.Y),
        new Size2(otherWidth, otherHeight));

if (miniatureBoundingRect.Intersects(otherBoundingRect))
{
    return true;
}

return false;

            }
            return false;
        }

        /// <summary>
        /// Mirrors the left probe on the right side: for width 64 at X 100, the strip spans X 132
        /// to 147.
        /// </summary>
        public bool IsCollidingFromRight(CollisionComponent other)
        {
            /*child of IsColliding()*/

            
            if (ComponentsInRange.Contains(other))
            {
//Entity position
float posX = Entity.Position.X;
float posY = Entity.Position.Y;
//Entity dimensions
float height = Size.Height / 2;
float width = Size.Width / 2;
float miniatureBoundingRectHeight = 7.5f;
BoundingRectangle miniatureBoundingRect =
    new BoundingRectangle(new Point2(posX + width + miniatureBoundingRectHeight, posY),
        new Size2(miniatureBoundingRectHeight, height));

//We want also a relative position of other, collided by the miniBoundingRect Entity component.
Vector2 otherVector2 = other.Entity.Position;
float otherWidth = other.Size.Width / 2;
float otherHeight = other.Size.Height / 2;

BoundingRectangle otherBoundingRect =
    new BoundingRectangle(new Point2(otherVector2.X, otherVector2.Y),
        new Size2(otherWidth, otherHeight));


if (miniatureBoundingRect.Intersects(otherBoundingRect))
{
    return true;
}

return false;

            }

            return false;
        }





    }
}
