/*
 * Makes the owner jump with the given power at the start of the action, passing a fixed 20 as the
 * base delay.
 */
using Microsoft.Xna.Framework;

namespace talvoVan
{
    class JumpAction : AIAction
    {
        int _jumpPower;

        public JumpAction(AI ownerAI, int cooldown,int power, int actionChance = 1000) : base(ownerAI, cooldown, 20,actionChance)
        {
            _jumpPower = power;
        }

        protected override void OnStartOfAction()
        {
            _ownerAI.jump(_jumpPower);
        }
    }
}
