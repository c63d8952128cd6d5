/*
 * Sword swing with a fixed spin rate and a tall hit box that does not turn with the blade.
 * Preparation resets rotation and locks the facing. Each release call rotates the weapon about the
 * player and spawns a 100 by 400 hit area on the facing side. _soundPlayed limits the swing sound
 * to one play per release phase.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    public class SwordSlashAI : WeaponAI
    {
        private bool _isFacingLeft;
        private bool _soundPlayed;
        public SwordSlashAI(Weapon weapon, Entity player) : base(weapon, player, 900, 300, false)
        {
        }

        public override void OnStartOfAttackPreparation(Vector2 mousePos)
        {
            base.OnStartOfAttackPreparation(mousePos);
            _chestSprite.Play("sword_slash_prepare");
            _clothesSprite.Play("sword_slash_prepare");
            _weaponEntity.Rotation = 0f;
        }

        public override void OnAttackPreparation(GameTime gameTime, Vector2 mousePos)
        {
            base.OnAttackPreparation(gameTime, mousePos);
            _isFacingLeft = _player.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft;
            _soundPlayed = false;
        }

        public override void OnAttackRelease(GameTime gameTime, Vector2 mousePos)
        {
            base.OnAttackRelease(gameTime, mousePos);
            if (!_soundPlayed)
            {
                SoundManager.PlaySFX(_weapon.SoundEffect);
                _soundPlayed = true;
            }

            _weaponEntity.Position = _player.Position;

            // 0.01 rad per millisecond, so a 16 ms frame turns the blade 0.16 rad regardless of
            // power.
            if (!_isFacingLeft)
                _weaponEntity.Rotation += (gameTime.ElapsedGameTime.Milliseconds) * 0.01f;
            else
                _weaponEntity.Rotation -= (gameTime.ElapsedGameTime.Milliseconds) * 0.01f;

            // Integer steps of 150: _attackPower 750 gives 5, then 0.5, so a BaseDamage of 10
            // becomes 15, and knockback adds 750/10 = 75.
            float damageDone = _weapon.BaseDamage + ((_attackPower / 150) / 10f) * _weapon.BaseDamage;
            int knockback = _weapon.Knockback + (_attackPower/10);

            // The right-facing box spans X+50 to X+150 and Y-200 to Y+200, and the left box
            // mirrors it at X-150 to X-50.
            if (!_isFacingLeft)
            {
                HitAreaFactory.CreateHitArea(_weaponEntity.Position.X + 50, _weaponEntity.Position.Y - 200, 100, 400, (int)damageDone, knockback, false, _player, 0.15f);
            }
            else
            {
                HitAreaFactory.CreateHitArea(_weaponEntity.Position.X - 150, _weaponEntity.Position.Y - 200, 100, 400, (int)damageDone, knockback, false, _player, 0.15f);
            }
        }

        public override void OnEndOfAttack()
        {
            base.OnEndOfAttack();
        }
    }
}
