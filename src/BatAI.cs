/*
 * Drives an enemy that wanders and jumps through two actions while idle, and scans a 500 radius
 * for a target. Once it has a target, it runs toward it at 500 and picks one of two jump actions
 * by comparing heights.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
    internal class BatAI : AI
    {
        private MoveAroundAction _moveAction;
        private JumpAction _jumpAction;
        private JumpAction _littleJumps;

        public BatAI(Entity owner) : base(owner)
        {
            _moveAction = new MoveAroundAction(this, 0, 300, 250, 1000, 0, 0, 300, 700, true);
            _jumpAction = new JumpAction(this, 700, 500, 1000);
            _littleJumps = new JumpAction(this, 1600, 300, 1000);
        }

        protected override void idleAIUpdate(GameTime gameTime)
        {
            // IsOnGround is forced true every frame, in both states, before any action runs.
            _owner.GetComponent<PhysicsComponent>().IsOnGround = true;

            _moveAction.Update(gameTime);
            _jumpAction.Update(gameTime);

            lookForTargetInRadius(500);
        }

        protected override void targetAIUpdate(GameTime gameTime)
        {
            _owner.GetComponent<PhysicsComponent>().IsOnGround = true;

            runToTarget(500);
            // If the owner's Y is greater than the target's, _jumpAction runs; if it is equal or
            // smaller, _littleJumps runs.
            if (Owner.Position.Y > Target.Position.Y)
            {
                _jumpAction.Update(gameTime);
            }
            else
            {
                _littleJumps.Update(gameTime);
            }
        }
    }
}
