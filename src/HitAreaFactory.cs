// Replaces the class HitAreaFactory missing from the first commit, written from its callers
// (weapon AIs, RotatingAttacksSystem, SnailHeartAttackAI, ObjectOnDestruction).
using System;
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    /// <summary>
    /// Builds invisible damaging boxes. EntityComponentSystem must be set before CreateHitArea is
    /// called.
    /// </summary>
    public class HitAreaFactory
    {
        public static EntityComponentSystem EntityComponentSystem { get; set; }

        /// <summary>
        /// X and Y are the box's top-left corner. isEnemy areas hurt the player, the others hurt
        /// enemies. The area is removed after duration seconds.
        /// </summary>
        public static Entity CreateHitArea(float X, float Y, float width, float height, int damage, float knockback, bool isEnemy = true, Entity owner = null, float duration = 0.15f)
        {
            Entity entity = EntityComponentSystem.CreateEntity(new Vector2(X + width / 2, Y + height / 2), 0);

            // The check range must reach the far side of the box, so it grows with the box.
            entity.AttachComponent(new CollisionComponent(new Size2(width, height), true, Math.Max(width, height) + 100));
            entity.AttachComponent(new HitAreaComponent(damage, knockback, isEnemy, owner));

            entity.Destroy(duration);

            return entity;
        }
    }
}
