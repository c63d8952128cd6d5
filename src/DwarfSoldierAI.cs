using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using System;
using System.Linq;
namespace talvoVan
{
    /// <summary>
    /// AI of the Dwarf soldier. Strong axe attack.
    /// </summary>
    public class DwarfSoldierAI : DwarfAI
    {
        /// <summary>
        /// Melee axe slash
        /// </summary>
        AIAction _axeSlashAction;
        /// <summary>
        /// Axe throwing
        /// </summary>
        AIAction _axeThrowAction;
        /// <summary>
        /// If the NPC will throw axes
        /// </summary>
        bool _willThrowAxes;

        /// <summary>
        /// Creates a Dwarf soldier's AI
        /// </summary>
        /// <param name="owner">The entity who owns the AI</param>
        /// <param name="entityComponentSystem">The ECS, for the axe attack</param>
        /// <param name="entityManager">The ECS too</param>
        public DwarfSoldierAI(Entity owner, EntityComponentSystem entityComponentSystem, EntityManager entityManager) : base(owner, entityManager)
        {
            // Slash tries after 4000 ms cooldown and keeps the AI busy for 1000 ms.
            _axeSlashAction = new AxeDwarfAttackAction(this, 4000, 1000, entityComponentSystem);
            _axeThrowAction = new AimAndShootAtEntityAction(this, 5000, entityComponentSystem, GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Dwarven_axe), new Vector2(40,200), 1000, 500, Projectile.Dwarven_axe, 1500, 30, true, 1000);
            int rand = GameMain.Instance.Random.Next(1000);
            // About 30% of soldiers (roll 701 to 999) are allowed to throw axes.
            _willThrowAxes = rand > 700;
        }

        /// <summary>
        /// Update the AIS, this method is invoked from base AI class.
        /// </summary>
        /// <param name="gameTime">The Game Time</param>
        protected override void targetAIUpdate(GameTime gameTime)
        {
            // Once a throw has finished, the soldier only walks away from the target for good.
            if (!_axeThrowAction.Finished)
            {
                // The slash timer only advances while the target is within 300, so cooldown does
                // not build up at range.
                if (isTargetInDistance(300))
                {
                    _axeSlashAction.Update(gameTime);
                }
                // The soldier stops chasing while aiming a throw, so the shot is not spoiled by
                // movement.
                if (!(CurrentAction is AimAndShootAtEntityAction))
                {
                    if (isTargetOnLeft())
                    {
                        goLeft(300);
                    }
                    else
                    {
                        goRight(300);
                    }
                    loseTargetIfNotInRange(1500, 200);
                }
                // Throwing starts only for throw-capable soldiers below 30% of max HP; with 100
                // max HP that is under 30.
                if (_willThrowAxes && Owner.GetComponent<EnemyComponent>().HP < Owner.GetComponent<EnemyComponent>().MaxHP * 0.3)
                {
                    _axeThrowAction.Update(gameTime);
                }
            }
            else
            {
                if (isTargetOnLeft())
                {
                    goRight(300);
                }
                else
                {
                    goLeft(300);
                }
            }
        }
    }
}
