/*
 * Fires a single projectile at the target's current position as the action starts, with a sound
 * and damage rolled from the owner's EnemyComponent. The base receives 0 as its delay, and all the
 * work happens in the start hook.
 */
using System;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    class ShootProjectileAtTargetAction : AIAction
    {
        Projectile _projectile;
        float _speed;
        bool _affectedByGravity;
        bool _isBouncing;
        SFX _soundEffect;

        public ShootProjectileAtTargetAction(AI ownerAI, Projectile projectile,float speed,  int cooldown, SFX soundFX,  bool affectedByGravity = true, bool isBouncing = false, int actionChance = 1000) :base(ownerAI,cooldown,0,actionChance)
        {
            _projectile = projectile;
            _speed = speed;
            _affectedByGravity = affectedByGravity;
            _isBouncing = isBouncing;
            _soundEffect = soundFX;
        }

        protected override void OnStartOfAction()
        {
            SoundManager.PlaySFX(_soundEffect, _ownerAI.Owner.Position);
            EnemyComponent enemyComponent = _ownerAI.Owner.GetComponent<EnemyComponent>();
            // Damage is rolled between the owner's MinDamage and MaxDamage at the moment of the
            // shot.
            int damage = GameMain.Instance.Random.Next(enemyComponent.MinDamage, enemyComponent.MaxDamage);
            Entity target = _ownerAI.Target;
            // The shot aims at the target's position at this instant, with no allowance for the
            // target's movement.
            ProjectileFactory.CreateProjectile(_projectile, _ownerAI.Owner.Position, target.Position, _speed,damage , 0f, _affectedByGravity, true, -1, true, _isBouncing);
        }
    }
}
