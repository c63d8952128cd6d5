/*
 * Sword thrust: each release call pushes the weapon outward along its current rotation, carries it
 * with the player's velocity and places a small hit area ahead of it. Damage and knockback scale
 * with _attackPower. _soundPlayed limits the thrust sound to one play per release phase.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using System;

namespace talvoVan
{
    internal class SwordThrustAI : WeaponAI
    {
        private Vector2 _savedMousePosition;
        private bool _soundPlayed;
        public SwordThrustAI(Weapon weapon, Entity player) : base(weapon, player, 1100, 200, true)
        {
        }

        public override void OnStartOfAttackPreparation(Vector2 mousePos)
        {
            base.OnStartOfAttackPreparation(mousePos);
            _chestSprite.Play("sword_thrust_release");
            _clothesSprite.Play("sword_thrust_release");
        }

        public override void OnAttackPreparation(GameTime gameTime, Vector2 mousePos)
        {
            base.OnAttackPreparation(gameTime, mousePos);
            _savedMousePosition = mousePos;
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

            float speed = 0.4f;
            // Unit vector a quarter turn past the rotation; subtracting it moves the blade 0.4
            // units per millisecond, or 6.4 per 16 ms frame.
            Vector2 direction = new Vector2((float)Math.Cos(_weaponEntity.Rotation + MathHelper.PiOver2), (float)Math.Sin(_weaponEntity.Rotation + MathHelper.PiOver2));

            _weaponEntity.Position -= direction * speed * gameTime.ElapsedGameTime.Milliseconds;

            //Hitung velocity dari player kalo lagi gerak and move the weapon to adjust
            _weaponEntity.Position += new Vector2(_player.GetComponent<PhysicsComponent>().VelocityX * gameTime.ElapsedGameTime.Milliseconds / 1000, _player.GetComponent<PhysicsComponent>().VelocityY * gameTime.ElapsedGameTime.Milliseconds / 1000);

            // Two below base, plus 10% steps per 250 power: 750 gives 3, then 0.3, so a BaseDamage
            // of 10 gives 8 + 3 = 11.
            float damageDone = _weapon.BaseDamage - 2 + ((_attackPower / 250) / 10f) * _weapon.BaseDamage;
            // Knockback 10 at power 750 gives 12 + 75 = 87 before the int cast below.
            double knockback = (_weapon.Knockback * 1.2) + _attackPower / 10;

            Vector2 hitAreaPosition = _weaponEntity.Position - direction * 150;
            // A 50 by 50 box 150 units further along the direction of travel, spanning X-25 to
            // X+25 and Y-20 to Y+30.
            HitAreaFactory.CreateHitArea(hitAreaPosition.X - 25, hitAreaPosition.Y - 20, 50, 50, (int)damageDone, (int)knockback, false, _player, 0.15f);
        }

        public override void OnEndOfAttack()
        {
            base.OnEndOfAttack();
        }
    }
}
