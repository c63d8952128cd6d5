/*
 * Fires every loaded arrow in one release. The first flies straight at the cursor, and each
 * remaining one flies at a randomly offset point near it until ActiveAmmo reaches zero. Damage,
 * knockback and the launch value all scale with _attackPower. With nothing loaded, only the fail
 * sound plays.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using talvoVan;

namespace talvoVan
{
    internal class BowShootArrowAI : WeaponAI
    {
        public BowShootArrowAI(Weapon weapon, Entity player) : base(weapon, player, 1000, 0, true)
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
            // Integer division by 150 gives 10% damage steps: _attackPower 750 yields 5, then 0.5,
            // so a BaseDamage of 10 becomes 15.
            float damageDone = _weapon.BaseDamage + ((_attackPower / 150) / 10f) * _weapon.BaseDamage;
            int knockback = _weapon.Knockback + (_attackPower / 10);

            if (_weapon.ActiveAmmo > 0)
            {
                SoundManager.PlaySFX(_weapon.SoundEffect);
                // The fourth argument grows with _attackPower, 1500 + 750/2 = 1875 at 750; the
                // extra arrows below get the smaller /3 bonus.
                ProjectileFactory.CreateProjectile(_weapon.Projectile, _player.Position, mousePos, 1500 + (_attackPower/2), (int)damageDone, knockback, true, false, -1, true, false, 2f);
                _weapon.ActiveAmmo -= 1;

                while (_weapon.ActiveAmmo > 0)
                {
                    // Next(300) - 150 places each extra target between -150 and 149 units from the
                    // cursor on each axis.
                    int randomX = GameMain.Instance.Random.Next(300) - 150;
                    int randomY = GameMain.Instance.Random.Next(300) - 150;
                    ProjectileFactory.CreateProjectile(_weapon.Projectile, _player.Position, new Vector2(mousePos.X + randomX, mousePos.Y + randomY), 1500 + (_attackPower / 3), (int)damageDone, knockback, true, false, -1, true, false, 2f);
                    _weapon.ActiveAmmo -= 1;
                }
            }
            else
                SoundManager.PlaySFX(SFX.Fail);

            // The base release runs after the shots, so they use _attackPower as it stood before
            // this call.
            base.OnAttackRelease(gameTime, mousePos);
        }



        public override void OnEndOfAttack()
        {
            base.OnEndOfAttack();
        }
    }
}
