// Replaces the class PlayerAnimationSystem missing from the first commit (registered in
// GameState), written from PlayerFactory's sprite layers and AnimatedPhysicsSystem.
using System;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    /// <summary>
    /// AnimatedPhysicsSystem animates only the player's "legs"; this plays the same "idle",
    /// "moving" or "jumping" on the other animated layers: trousers and boots (unless the legs are
    /// locked) and the body and shirt (unless an attack animation is showing, which the weapon AIs
    /// play there).
    /// </summary>
    public class PlayerAnimationSystem : ComponentSystem
    {
        private PlayerComponent _player;

        protected override void OnComponentAttached(EntityComponent component)
        {
            var player = component as PlayerComponent;
            if (player != null)
            {
                _player = player;
            }

            base.OnComponentAttached(component);
        }

        protected override void OnComponentDetached(EntityComponent component)
        {
            if (component == _player)
            {
                _player = null;
            }

            base.OnComponentDetached(component);
        }

        public override void Update(GameTime gameTime)
        {
            if (_player != null)
            {
                PhysicsComponent physics = _player.Entity.GetComponent<PhysicsComponent>();
                AnimatedPhysicsComponent animatedPhysics = _player.Entity.GetComponent<AnimatedPhysicsComponent>();

                // Same choice as the legs in AnimatedPhysicsSystem.
                string animation = "idle";
                if (Math.Abs(physics.VelocityY) > 0 || !physics.IsOnGround)
                {
                    animation = "jumping";
                }
                else if (physics.VelocityX != 0)
                {
                    animation = "moving";
                }

                if (!animatedPhysics.LockLegsAnimation)
                {
                    play(animatedPhysics, "outfitLegs", animation);
                    play(animatedPhysics, "outfitBoots", animation);
                }
                if (!_player.IsDoingAttackAnimation)
                {
                    play(animatedPhysics, "chest", animation);
                    play(animatedPhysics, "outfitChest", animation);
                }
            }

            base.Update(gameTime);
        }

        private void play(AnimatedPhysicsComponent animatedPhysics, string layer, string animation)
        {
            (animatedPhysics.SpriteDictionary[layer] as AnimatedSprite).Play(animation, null);
        }
    }
}
