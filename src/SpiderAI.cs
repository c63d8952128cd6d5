/*
 * Drives a spider that grapples in place until a target enters a box around it. It then drops,
 * waits until it first touches the ground, and fights by facing the target, choosing a vertical or
 * horizontal jump by height, and spitting web. If it loses the target after dropping, it keeps
 * jumping until it touches something solid while not jumping, then grapples again.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    public class SpiderAI : AI
    {

        private bool _isHanging;
        private bool _wasOnGroundForFirstTime;
        private JumpInTargetDirectionAction _jumpHorizontally;
        private JumpInTargetDirectionAction _jumpVertically;
        private ShootProjectileAtTargetAction _shootVenom;

        public SpiderAI(Entity owner) : base(owner)
        {
            _isHanging = true;
            _wasOnGroundForFirstTime = false;
            _jumpHorizontally = new JumpInTargetDirectionAction(this, 500, 700, 600, 1500, SFX.Boing, 750);
            _jumpVertically = new JumpInTargetDirectionAction(this, 500, 1100, 400, 1500, SFX.Boing, 750);
            _shootVenom = new ShootProjectileAtTargetAction(this, Projectile.SpiderWeb, 800, 5000, SFX.SpiderSpit, false, false, 100);
        }

        protected override void idleAIUpdate(GameTime gameTime)
        {
            if (_isHanging)
            {
                // The search box spans 220 to either side of the spider, and from +30 to +500 in Y
                // from its position.
                lookForTargetInArea(Owner.Position + new Vector2(-220, 30), Owner.Position + new Vector2(220, 500));
            }
            else
            {
                jump(2000);
                // Grappling again also clears _wasOnGroundForFirstTime, so the next drop waits for
                // ground contact again.
                if (Owner.GetComponent<PhysicsComponent>().IsJumping == false && Owner.GetComponent<PhysicsComponent>().IsCollidingWithSolid)
                {
                    _isHanging = true;
                    _wasOnGroundForFirstTime = false;
                    ((Owner.GetComponent<AnimatedPhysicsComponent>().SpriteDictionary["body"])
                        as MonoGame.Extended.Animations.AnimatedSprite).Play("hanging", null);
                    Owner.GetComponent<PhysicsComponent>().IsGrappling = true;
                }
            }
        }

        protected override void targetAIUpdate(GameTime gameTime)
        {
            if (_isHanging)
            {
                _isHanging = false;
                Owner.GetComponent<PhysicsComponent>().IsGrappling = false;
                ((Owner.GetComponent<AnimatedPhysicsComponent>().SpriteDictionary["body"])
                    as MonoGame.Extended.Animations.AnimatedSprite).Play("idle", null);
            }

            if (_wasOnGroundForFirstTime == false)
            {
                if (Owner.GetComponent<PhysicsComponent>().IsOnGround == true)
                    _wasOnGroundForFirstTime = true;
            }
            else
            {
                faceTarget();

                var targetVector = getTargetDistanceVector();
                // A Y above 250 picks the vertical jump, and 250 or less picks the horizontal one.
                // The IsOn checks let a jump that has started finish even after Y crosses 250, so
                // both jumps can update in one frame.
                if (targetVector.Y > 250 || _jumpVertically.IsOn)
                {
                    _jumpVertically.Update(gameTime);
                }

                if (targetVector.Y <= 250 || _jumpHorizontally.IsOn)
                {
                    _jumpHorizontally.Update(gameTime);
                }

                // Web shooting runs only after the first landing, alongside whichever jump
                // applies.
                loseTargetIfNotInRange(1000, 1000);
                _shootVenom.Update(gameTime);
            }
        }
    }
}
