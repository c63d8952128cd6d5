/*
 * Gives the axe dwarf its melee attack as an AIAction. The base Update calls OnStartOfAction once
 * each time the cooldown runs out while the owner AI has no current action. This override then
 * spawns a rotating dwarven-axe attack at the owner's position, facing the way its
 * AnimatedPhysicsComponent reports.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
namespace talvoVan
{
    /// <summary>
    /// The axe dwarf's attack: a rotating axe slash
    /// </summary>
    public class AxeDwarfAttackAction : AIAction
    {
        EntityComponentSystem _entityComponentSystem; 

        /// <summary>
        /// No chance argument is passed, so the base default of 1000 applies. Random.Next(1000)
        /// returns 0 to 999, so every roll passes, and the attack starts whenever the cooldown has
        /// elapsed and the AI is idle.
        /// </summary>
        public AxeDwarfAttackAction(AI ownerAI, int cooldown, int actionDelay, EntityComponentSystem entityComponentSystem) : base(ownerAI, cooldown, actionDelay)
        {
            _entityComponentSystem = entityComponentSystem;
        }

        protected override void OnStartOfAction()
        {
            // The attack is spawned only once, at the start. There is no ActionOnUpdate or end
            // override, so the action then just waits out actionDelay.
            AttackFactory.CreateRotatingAttack(
                GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Dwarven_axe),
                _ownerAI.Owner.Position,
                new Vector2(40, 200),
                _ownerAI.Owner.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft,
                0.01f,
                700,
                _ownerAI.Owner,
                170f,
                50f,
                50f
                );
        }
    }
}
