/*
 * Loads one arrow per release by moving one unit from the weapon's reserve Ammo into ActiveAmmo,
 * the count that the shooting AIs spend.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    internal class BowAddArrowAI : WeaponAI
    {
        public BowAddArrowAI(Weapon weapon, Entity player) : base(weapon, player, 0, 0, true)
        {
        }

        public override void OnStartOfAttackPreparation(Vector2 mousePos)
        {
            base.OnStartOfAttackPreparation(mousePos);
            _chestSprite.Play("sword_slash_prepare");
            _clothesSprite.Play("sword_slash_prepare");
        }

        public override void OnAttackRelease(GameTime gameTime, Vector2 mousePos)
        {
            base.OnAttackRelease(gameTime, mousePos);

            // With Ammo at zero only the base release runs, so repeated releases cannot push Ammo
            // below zero.
            if (_weapon.Ammo > 0 )
            {
                _weapon.ActiveAmmo += 1;
                _weapon.Ammo -= 1;
            }
        }
    }
}
