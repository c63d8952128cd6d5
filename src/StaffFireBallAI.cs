/*
 * Casts a fireball at the cursor for one Mana per release. Damage and knockback are the weapon's
 * base values with no _attackPower scaling. With Mana at zero or below, only the fail sound plays.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    internal class StaffFireBallAI : WeaponAI
    {
        public StaffFireBallAI(Weapon weapon, Entity player) : base(weapon, player, 0, 0, true)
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
            int damageDone = _weapon.BaseDamage;
            int knockback = _weapon.Knockback;

            if (_weapon.Mana > 0)
            {
                _weapon.Mana--;
                SoundManager.PlaySFX(SFX.Fireball_cast);
                // Same arguments as the mage crossbow bolt, except the projectile is Fireball and
                // the seventh argument is false.
                ProjectileFactory.CreateProjectile(Projectile.Fireball, _player.Position, mousePos, 2000f, damageDone, knockback, false, false, -1, true, false, 2f);
            }
            else
                SoundManager.PlaySFX(SFX.Fail);
            base.OnAttackRelease(gameTime, mousePos);
        }
    }
}
