/*
 * Drives a snake that wanders and periodically rolls its eye sprite while idle. With a target, it
 * runs toward it at 400 while its jump action runs every frame.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    public class SnakeAI : AI
    {
        private MoveAroundAction _moveAction;
        private PlayAnimationAction _animationAction;
        private JumpAction _jumpAction;

        public SnakeAI(Entity owner, Sprite eye) : base(owner)
        {
            _moveAction = new MoveAroundAction(this, 2000, 3000, 300, 1000, 1000, 1500, 1000, 5000, true);
            // The eye is cast to AnimatedSprite so the eye-roll action can switch between its
            // "rolls_eyes" and "idle" animations.
            var anim = eye as MonoGame.Extended.Animations.AnimatedSprite;

            _animationAction = new PlayAnimationAction(this, 7000, 3000, anim, "rolls_eyes", "idle", 300, false, SFX.Nothing);
            _jumpAction = new JumpAction(this, 500, 700, 200);
        }

        protected override void idleAIUpdate(GameTime gameTime)
        {
            _moveAction.Update(gameTime);
            _animationAction.Update(gameTime);
        }

        protected override void targetAIUpdate(GameTime gameTime)
        {
            runToTarget(400);
            _jumpAction.Update(gameTime);
        }

    }
}
