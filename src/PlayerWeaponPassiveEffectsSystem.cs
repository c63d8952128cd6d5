/*
 * Updates the passive effects of the player's weapons in slots 1 to 3 each frame, using the
 * PlayerComponent captured when it is attached.
 */
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Entities.Components;
using Microsoft.Xna.Framework;

namespace talvoVan
{
    public class PlayerWeaponPassiveEffectsSystem : ComponentSystem
    {
        private PlayerComponent _player;

        protected override void OnComponentAttached(EntityComponent component)
        {
            if (component is PlayerComponent)
            {
                _player = (PlayerComponent)component;
            }

            base.OnComponentAttached(component);
        }

        public override void Update(GameTime gameTime)
        {
            // Effects not marked OnlyWhileUsed run every frame; the rest run only while their
            // slot's weapon is the active weapon. Update needs a PlayerComponent attached first
            // and Weapons indexable up to 3.
            for (int i = 1; i <= 3; i++)
            {
                foreach (var passiveEffect in _player.Weapons[i].PassiveEffects)
                {
                    if (passiveEffect.OnlyWhileUsed == false)
                    {
                        passiveEffect.Update(gameTime);
                    }
                    else if (_player.Weapons[i] == _player.ActiveWeapon)
                    {
                        passiveEffect.Update(gameTime);
                    }
                }
            }

            base.Update(gameTime);
        }
    }
}
