/*
 * Drives an axe swing. Preparation sets the weapon upright and records which way the player faces.
 * Each release call then spins the weapon around the player and spawns a short-lived hit area at
 * its tip. Spin speed, damage and knockback all grow with _attackPower, and _soundPlayed keeps the
 * swing sound to one play until preparation clears it.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using System;

namespace talvoVan
{
    internal class AxeSlashAI : WeaponAI
    {
        private bool _isFacingLeft;
        private bool _soundPlayed;

        public AxeSlashAI(Weapon weapon, Entity player) : base(weapon, player, 1500, 1000, false)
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
            // Release reads this stored value rather than the live facing, so turning mid-swing
            // does not reverse the spin.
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

            // Radians per millisecond: with _attackPower 1000, 0.002 + 1000/50000 = 0.022, so a 16
            // ms frame turns the axe about 0.35 rad.
            float rotationSpeed = 0.002f;
            rotationSpeed += (float)_attackPower / 50000;

            if (!_isFacingLeft)
                _weaponEntity.Rotation += (gameTime.ElapsedGameTime.Milliseconds) * rotationSpeed;
            else
                _weaponEntity.Rotation -= (gameTime.ElapsedGameTime.Milliseconds) * rotationSpeed;

            // _attackPower / 100 is integer division, so damage rises in 10% steps: 750 gives 7,
            // then 0.7, so a BaseDamage of 10 becomes 17.
            float damageDone = _weapon.BaseDamage + ((_attackPower / 100) / 10f) * _weapon.BaseDamage;
            int knockback = _weapon.Knockback + _attackPower / 2;

            // At rotation 0 this is (0, 1), so the hit area starts 140 units toward negative Y and
            // sweeps round with the rotation; the box is 100 by 70, centered there.
            Vector2 direction = new Vector2((float)Math.Cos(_weaponEntity.Rotation + MathHelper.PiOver2), (float)Math.Sin(_weaponEntity.Rotation + MathHelper.PiOver2));
            Vector2 hitAreaPosition = _weaponEntity.Position - direction * 140;
            HitAreaFactory.CreateHitArea(hitAreaPosition.X - 50, hitAreaPosition.Y - 35, 100, 70, (int)damageDone, knockback, false, _player, 0.15f);
        }

        public override void OnEndOfAttack()
        {
            base.OnEndOfAttack();
        }
    }
}
