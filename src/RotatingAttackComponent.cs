// Replaces the class RotatingAttackComponent missing from the first commit, written from
// RotatingAttacksSystem and AttackFactory.CreateRotatingAttack's caller.
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
    /// <summary>
    /// A spinning weapon kept on its owner. RotationAngle is radians per millisecond and
    /// RotationTime the lifetime in milliseconds; each frame a hit area of HitAreaWidth x
    /// HitAreaHeight is placed HitAreaOffset away along the weapon.
    /// </summary>
    public class RotatingAttackComponent : EntityComponent
    {
        public Entity Owner { get; set; }
        public bool IsDirectionLeft { get; set; }
        public float RotationAngle { get; set; }
        public int RotationTime { get; set; }
        public int RotationTimer { get; set; }
        public float HitAreaOffset { get; set; }
        public float HitAreaWidth { get; set; }
        public float HitAreaHeight { get; set; }

        /// <summary>
        /// The rotation is the entity's own, so the sprite turns with it.
        /// </summary>
        public float Rotation
        {
            get { return Entity.Rotation; }
            set { Entity.Rotation = value; }
        }

        public RotatingAttackComponent(Entity owner, bool isDirectionLeft, float rotationAngle, int rotationTime, float hitAreaOffset, float hitAreaWidth, float hitAreaHeight)
        {
            Owner = owner;
            IsDirectionLeft = isDirectionLeft;
            RotationAngle = rotationAngle;
            RotationTime = rotationTime;
            RotationTimer = 0;
            HitAreaOffset = hitAreaOffset;
            HitAreaWidth = hitAreaWidth;
            HitAreaHeight = hitAreaHeight;
        }
    }
}
