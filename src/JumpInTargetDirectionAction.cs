/*
 * Makes the owner jump toward its target. At the start it jumps, picks the horizontal direction
 * from which side the target is on, and plays a sound. Each update then pushes the owner sideways
 * only while it is not on the ground, so landing ends the horizontal drive even if the action
 * continues.
 */
using Microsoft.Xna.Framework;

namespace talvoVan
{
    class JumpInTargetDirectionAction : AIAction
    {
        int _jumpPower;
        int _speedX;
        bool _moveLeft;
        SFX _soundEffect;
        public JumpInTargetDirectionAction(AI ownerAI, int cooldown,int jumpPower,int speedX, int moveTime,SFX soundFX, int actionChance = 1000) : base(ownerAI, cooldown, moveTime,actionChance)
        {
            _jumpPower = jumpPower;
            _speedX = speedX;
            _soundEffect = soundFX;
        }

        protected override void OnStartOfAction()
        {
            _ownerAI.jump(_jumpPower);
            // The direction is fixed at the start and never re-evaluated. A target at exactly the
            // same X counts as right.
            _moveLeft = _ownerAI.Target.Position.X < _ownerAI.Owner.Position.X;
            SoundManager.PlaySFX(_soundEffect, _ownerAI.Owner.Position);
        }

        protected override void ActionOnUpdate(GameTime gameTime)
        {
            if(!_ownerAI.Owner.GetComponent<PhysicsComponent>().IsOnGround)
            {
                if(_moveLeft)
                {
                    _ownerAI.goLeft(_speedX);
                }
                else
                {
                    _ownerAI.goRight(_speedX);
                }
            }
        }
    }
}
