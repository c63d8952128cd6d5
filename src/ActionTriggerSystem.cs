/*
 * Fires trigger components when the player's collision box overlaps them. OnComponentAttached
 * caches the player's CollisionComponent once a PlayerComponent appears. Each Update asks the
 * range system for nearby TriggerComponents and calls Trigger on every one that is not yet
 * activated and collides with that cached box.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    public class ActionTriggerSystem : ComponentSystem
    {
        EntityRangeSystem _entityRangeSystem;
        /// <summary>
        /// Set only when a PlayerComponent is attached, and stays null until then.
        /// </summary>
        CollisionComponent _player;

        public ActionTriggerSystem(EntityRangeSystem entityRangeSystem) : base()
        {
            this._entityRangeSystem = entityRangeSystem;
        }

        protected override void OnComponentAttached(EntityComponent component)
        {
            var playerComponent = component as PlayerComponent;
            if (playerComponent != null)
            {
                this._player = playerComponent.Entity.GetComponent<CollisionComponent>();
            }

            base.OnComponentAttached(component);
        }

        public override void Update(GameTime gameTime)
        {
            var components = this._entityRangeSystem.GetComponents<TriggerComponent>(false);

            foreach (var item in components)
            {
                // Triggers already marked Activated are skipped before the collision test, which
                // then never runs for them.
                if (!item.Activated && item.Entity.GetComponent<CollisionComponent>().IsColliding(this._player))
                {
                    item.Trigger();
                }
            }
            base.Update(gameTime);
        }
    }
}
