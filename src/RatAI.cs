/*
 * Drives a rat that wanders while idle and watches an area 700 by 200 in front of itself. With a
 * target, it alternates between chasing and pouncing. The chase arms a jump when no tile lies
 * ahead and below, or when the target is close horizontally. The pounce waits 1200 ms, jumps once
 * with a sound, and runs forward at 900 until it lands.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
    public class RatAI : AI
    {
        public RatAI(Entity owner) : base(owner)
        {
            _moveAction = new MoveAroundAction(this, 3000, 5000, 250, 1000, 1000, 1500, 1000, 5000, false);
        }

        private MoveAroundAction _moveAction;

        private bool _doJump;
        private bool _doingJump;
        private bool _jumped;
        /// <summary>
        /// Milliseconds since the pounce was armed; reset to 0 each time _doJump fires.
        /// </summary>
        private int _littleWaitTimer;

        protected override void idleAIUpdate(GameTime gameTime)
        {
            _moveAction.Update(gameTime);
            lookForTargetInFront(700, 200);
        }

        protected override void targetAIUpdate(GameTime gameTime)
        {
            if (_doingJump == false)
            {
                runToTarget(500);
                // Tiles are 128 units wide. A position of (700, 300) is tile (5, 2), so when
                // facing right the rat looks up "tile:X 6 Y 3", the tile one column ahead and one
                // row further in Y.
                var currentTileXPos = (int)(_owner.Position.X / 128);
                var currentTileYPos = (int)(_owner.Position.Y / 128);
                Entity tile;
                if (_owner.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft)
                {
                    tile = EntityComponentSystem.GetEntity("tile:X " + (currentTileXPos - 1) + " Y " + (currentTileYPos + 1));
                }
                else
                {
                    tile = EntityComponentSystem.GetEntity("tile:X " + (currentTileXPos + 1) + " Y " + (currentTileYPos + 1));
                }

                // A missing tile entity at that spot arms the jump, unless the rat is
                // invulnerable.
                if (tile == null && !_owner.GetComponent<EnemyComponent>().Invulnerable)
                {
                    _doJump = true;
                }

                // Compares only the X component, an absolute distance, so a target at any height
                // within 500 horizontally on either side triggers the pounce.
                if (getTargetDistanceVector().X < 500)
                {
                    _doJump = true;
                }

                loseTargetIfNotInRange(1200, 500);
            }
            else
            {
                _littleWaitTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (_littleWaitTimer > 1200)
                {
                    if (_jumped == false)
                    {
                        jump(500);
                        _jumped = true;
                        SoundManager.PlaySFX(SFX.Rat, _owner.Position);
                    }

                    if (Owner.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft)
                        goLeft(900);
                    else
                        goRight(900);
                }

                // The pounce ends only once the jump has been made and the rat is back on the
                // ground.
                if (_owner.GetComponent<PhysicsComponent>().IsOnGround == true && _jumped == true)
                {
                    _doingJump = false;
                }
            }

            // Arming happens only from the chase branch, and it resets the timer and _jumped for
            // the next pounce.
            if (_doJump == true)
            {
                _doingJump = true;
                _littleWaitTimer = 0;
                _jumped = false;
                _doJump = false;
            }
        }
    }
}
