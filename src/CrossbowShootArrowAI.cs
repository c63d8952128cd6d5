/*
 * Fires a single loaded bolt at the cursor per release and takes one from ActiveAmmo, or plays the
 * fail sound when nothing is loaded. Damage and knockback scale with _attackPower as in
 * BowShootArrowAI. The fourth argument is a fixed 2500 and the seventh is false.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    internal class CrossbowShootArrowAI : WeaponAI
    {
        public CrossbowShootArrowAI(Weapon weapon, Entity player) : base(weapon, player, 500, 0, true)
        {
        }

        public override void OnStartOfAttackPreparation(Vector2 mousePos)
        {
            base.OnStartOfAttackPreparation(mousePos);
            _chestSprite.Play("sword_slash_prepare");
            _clothesSprite.Play("sword_slash_prepare");
        }

        public override void OnAttackPreparation(GameTime gameTime, Vector2 mousePos)
        {
            base.OnAttackPreparation(gameTime, mousePos);
        }

        public override void OnAttackRelease(GameTime gameTime, Vector2 mousePos)
        {
            float damageDone = _weapon.BaseDamage + ((_attackPower / 150) / 10f) * _weapon.BaseDamage;
            int knockback = _weapon.Knockback + (_attackPower / 10);

            if (_weapon.ActiveAmmo > 0)
            {
                SoundManager.PlaySFX(_weapon.SoundEffect);
                ProjectileFactory.CreateProjectile(_weapon.Projectile, _player.Position, mousePos, 2500, (int)damageDone, knockback, false, false, -1, true, false, 2f);
                // Only one unit is spent, so any further loaded ammo stays for later releases.
                _weapon.ActiveAmmo -= 1;
            }
            else
                SoundManager.PlaySFX(SFX.Fail);

            // Runs after the shot, so damage uses _attackPower from before the base release.
            base.OnAttackRelease(gameTime, mousePos);
        }

        public override void OnEndOfAttack()
        {
            base.OnEndOfAttack();
        }
    }
}
