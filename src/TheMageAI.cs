/*
 * Drives the mage. While idle, it looks up the "Player" entity as its target every frame. With a
 * target, it updates its bolt, jump and bomb actions, each built with cooldown 3000 and chance
 * 1000.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    internal class TheMageAI : AI
    {
        private TheMageBoltsAction _boltsAction;
        private TheMageJumpAction _jumpAction;
        private TheMageBombsAction _bombsAction;

        public TheMageAI(Entity owner, EntityComponentSystem entityComponentSystem) : base(owner)
        {
            _boltsAction = new TheMageBoltsAction(this, 3000, entityComponentSystem, 1000);
            _jumpAction = new TheMageJumpAction(this, 3000, entityComponentSystem, 1000);
            _bombsAction = new TheMageBombsAction(this, 3000, entityComponentSystem, 1000);
        }

        protected override void idleAIUpdate(GameTime gameTime)
        {
            // Assigned without any check, so the target is whatever GetEntity returns for
            // "Player".
            Target = EntityComponentSystem.GetEntity("Player");
        }

        protected override void targetAIUpdate(GameTime gameTime)
        {
            _boltsAction.Update(gameTime);
            _jumpAction.Update(gameTime);
            _bombsAction.Update(gameTime);
        }
    }
}
