/*
 * Holds an entity's motion state for other code to read and update: velocities, ground and jump
 * flags, bounce and falling-speed settings, and a weight fixed at construction. The only rule this
 * class enforces itself is the X-velocity lock.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
    public class PhysicsComponent : EntityComponent
    {
        private float _velocityX;
        private float _weight;

        /// <summary>
        /// While VelocityXLock is true, writes are silently dropped and the old speed is kept,
        /// which is why knockback writes its speed before locking.
        /// </summary>
        public float VelocityX
        {
            get { return _velocityX; }
            set
            {
                if (!VelocityXLock)
                {
                    _velocityX = value;
                }
            }
        }
        public float VelocityY { get; set; }
        public bool IsJumping { get; set; }
        public bool IsOnGround { get; set; }
        public float JumpDelay { get; set; }
        public float Weight => _weight;
        public bool VelocityXLock { get; set; }
        /// <summary>
        /// Length of the lock, in milliseconds. Knockback sets it
        /// to the knockback amount.
        /// </summary>
        public int VelocityXLockTime { get; set; }
        public bool IsCollidingWithSolid { get; set; }
        public bool LimitFallingSpeed { get; set; }
        public bool IsBouncing { get; set; }
        public float BouncingVelocityYLossMultiplier { get; set; }
        public bool IsGrappling { get; set; }
        public int LimitFallingSpeedMultiplier { get; set; }

        /// <summary>
        /// By default, falling speed is limited with multiplier 15 and bouncing is off with a loss
        /// multiplier of 2. Every other field starts at zero or false.
        /// </summary>
        public PhysicsComponent(float weight, bool limitFallingSpeed = true, bool isBouncing = false,
            float bouncingVelocityYLossMultiplier = 2, int limitFallingSpeedMultiplier = 15)
        {
            _weight = weight;
            _velocityX = 0;
            VelocityY = 0;
            JumpDelay = 0;
            IsJumping = false;
            IsOnGround = false;
            IsGrappling = false;
            VelocityXLock = false;
            VelocityXLockTime = 0;
            IsCollidingWithSolid = false;
            LimitFallingSpeed = limitFallingSpeed;
            IsBouncing = isBouncing;
            BouncingVelocityYLossMultiplier = bouncingVelocityYLossMultiplier;
            LimitFallingSpeedMultiplier = limitFallingSpeedMultiplier;
        }

    }
}
