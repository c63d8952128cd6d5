/*
 * Launches an explosive bolt toward the cursor for 25 Mana per release. Damage and knockback come
 * straight from the weapon, with no _attackPower scaling. The projectile type is fixed to
 * MageCrossbowArrow rather than read from _weapon.Projectile.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    internal class MageCrossbowShootExplosiveAI : WeaponAI
    {
        public MageCrossbowShootExplosiveAI(Weapon weapon, Entity player) : base(weapon, player, 0, 0, true)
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

            // A weapon holding 24 Mana fails and keeps its 24, while one holding 30 drops to 5.
            if (_weapon.Mana >= 25)
            {
                _weapon.Mana -= 25;
                SoundManager.PlaySFX(SFX.Fireball_cast);
                ProjectileFactory.CreateProjectile(Projectile.MageCrossbowArrow, _player.Position, mousePos, 2000f, damageDone, knockback, true, false, -1, true, false, 2f);
            }
            else
                SoundManager.PlaySFX(SFX.Fail);
            base.OnAttackRelease(gameTime, mousePos);
        }
    }
}
