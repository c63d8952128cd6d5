/*
 * Adds crossbow fire to the dwarf behaviour. Within 900 of its target, it aims, shoots and faces
 * the target; otherwise it walks toward the target at 300. When idle, it falls back to the base
 * dwarf routine.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    internal class DwarfArcherAI : DwarfAI
    {
        private AIAction _shootArrowAction;

        public DwarfArcherAI(Entity owner, EntityComponentSystem entityComponentSystem, EntityManager entityManager) : base(owner, entityManager)
        {
            _shootArrowAction = new AimAndShootAtEntityAction(this, 0, entityComponentSystem,
                GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Crossbow),
                new Vector2(30, 55), 2000, 500, Projectile.Arrow, 3000, -1, false, 1000);
        }

        protected override void idleAIUpdate(GameTime gameTime)
        {
            // Stopped on every idle frame, so a shot in progress does not carry over once the
            // target is gone.
            _shootArrowAction.StopAction();
            base.idleAIUpdate(gameTime);
        }

        protected override void targetAIUpdate(GameTime gameTime)
        {
            if(isTargetInDistance(900))
            {
                _shootArrowAction.Update(gameTime);                
                faceTarget();
            }
            else
            {
                _shootArrowAction.StopAction();
                if (isTargetOnLeft())
                {
                    goLeft(300);
                }
                else
                {
                    goRight(300);
                }
            }
            // Checked on every target frame, whichever branch ran.
            loseTargetIfNotInRange(1500, 500);
        }
    }
}
