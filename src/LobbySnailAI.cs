/*
 * Lets the player interact with a lobby snail. On any frame where the player's collision component
 * overlaps the snail's and the Action input reports pressed, a fixed emote is created up and to
 * the left of the snail. The entity named "Player" must exist every frame.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using System;

namespace talvoVan
{
    class LobbySnailAI : UpdateAI
    {
        private EntityComponentSystem _entityComponentSystem;
        public LobbySnailAI(Entity entity, EntityComponentSystem entityComponentSystem) : base(entity)
        {
            _entityComponentSystem = entityComponentSystem;
        }

        public override void Update(GameTime gameTime)
        {
            CollisionComponent playerCollisionComponent = _entityComponentSystem.GetEntity("Player").GetComponent<CollisionComponent>();
            InputManager inputManager = GameMain.Instance.InputManager;

            if(playerCollisionComponent.IsColliding(Entity.GetComponent<CollisionComponent>()) && inputManager[InputType.Action].IsPressed)
            {
                SpeechBalloonFactory.CreateFixedEmote(Entity.Position.X - 70, Entity.Position.Y - 100, 5, true);
            }

            base.Update(gameTime);
        }
    }
}
