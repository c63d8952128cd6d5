/*
 * Regenerates ammunition for the player's weapons each frame. OnComponentAttached stores the
 * PlayerComponent, and Update walks its keyed Weapons collection. A bow below MaxAmmo gains one
 * Ammo per AmmoRegenTime milliseconds. Any weapon with no ActiveAmmo moves one unit from Ammo into
 * ActiveAmmo. A staff whose Mana is 0 refills to MaxMana once ManaRegenTime has passed.
 */
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    public class PlayerAmmoSystem : ComponentSystem
    {
        PlayerComponent _player;

        protected override void OnComponentAttached(EntityComponent component)
        {
            var playerComponent = component as PlayerComponent;
            if (playerComponent != null)
            {
                _player = playerComponent;
            }

            base.OnComponentAttached(component);
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            foreach (var item in this._player.Weapons)
            {
                var weapon = item.Value;
                // Reserve and loaded ammo both count toward the cap: with MaxAmmo 5, Ammo 3 and
                // ActiveAmmo 1, the bow keeps regenerating.
                if (weapon.WeaponType == WeaponType.Bow && weapon.Ammo + weapon.ActiveAmmo < weapon.MaxAmmo)
                {
                    weapon.AmmoRegenTimer += gameTime.ElapsedGameTime.Milliseconds;
                    if (weapon.AmmoRegenTimer >= weapon.AmmoRegenTime)
                    {
                        weapon.AmmoRegenTimer = 0;
                        weapon.Ammo += 1;
                    }
                }
                // Runs after regeneration for every weapon type, so an arrow regenerated this
                // frame can be loaded in the same frame.
                if (weapon.ActiveAmmo == 0 && weapon.Ammo > 0)
                {
                    weapon.ActiveAmmo += 1;
                    weapon.Ammo -= 1;
                }

                //staff ammo recharge
                if (weapon.WeaponType == WeaponType.Staff && weapon.Mana == 0)
                {
                    weapon.ManaRegenTimer += gameTime.ElapsedGameTime.Milliseconds;
                    // The timer runs only while Mana is exactly 0, and the refill restores all of
                    // MaxMana in one step.
                    if (weapon.ManaRegenTimer > weapon.ManaRegenTime)
                    {
                        weapon.ManaRegenTimer = 0;
                        weapon.Mana = weapon.MaxMana;
                    }
                }
            }

            base.Update(gameTime);
        }
    }
}
