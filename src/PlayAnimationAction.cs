/*
 * Plays a named animation on the given sprite when the action starts, plays a sound, and
 * optionally locks the owner's leg animation. When the action is quit, it switches the sprite back
 * to the normal animation and releases the lock.
 */
using MonoGame.Extended.Animations;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    class PlayAnimationAction : AIAction
    {
        AnimatedSprite _sprite;
        string _playedAnimation;
        string _normalAnimation;
        bool _lockLegsAnimation;
        SFX _soundEffect;
        public PlayAnimationAction(AI ownerAI, int cooldown, int actionDelay, AnimatedSprite sprite, string playedAnimation, string normalAnimation, int actionChance = 1000,bool lockLegsAnimation = false, SFX soundEffect = SFX.Nothing) : base(ownerAI, cooldown, actionDelay, actionChance)
        {
            _sprite = sprite;
            _playedAnimation = playedAnimation;
            _normalAnimation = normalAnimation;
            _lockLegsAnimation = lockLegsAnimation;
            _soundEffect = soundEffect;
        }

        protected override void OnStartOfAction()
        {
            _sprite.Play(_playedAnimation);
            if(_lockLegsAnimation)
            {
                // This goes through the owner's AnimatedPhysicsComponent, so the owner is expected
                // to have one when the lock flag is set.
                _ownerAI.Owner.GetComponent<AnimatedPhysicsComponent>().LockLegsAnimation = true;
            }
            SoundManager.PlaySFX(_soundEffect, _ownerAI.Owner.Position);
        }

        protected override void OnQuitOfAction()
        {
            _sprite.Play(_normalAnimation);
            if(_lockLegsAnimation)
            {
                // The lock is only cleared when this action set it, so a lock held by something
                // else is left alone while the flag is false.
                _ownerAI.Owner.GetComponent<AnimatedPhysicsComponent>().LockLegsAnimation = false;
            }
            
        }
    }
}
