/*
 * Breathes fire while the action runs. Roughly every 50 ms of update time it spawns one fire
 * projectile at an offset from the owner, with random damage and a small random vertical spread.
 * The offset is mirrored when the owner faces left. An optional sound plays once at the start.
 */
using Microsoft.Xna.Framework;
using System;

namespace talvoVan
{
    class BreathFireAction : AIAction
    {
        int _timeToDestroy;
        int _delay;
        Vector2 _projectileOffset;
        SFX _soundEffect;
        public BreathFireAction(AI ownerAI, int cooldown, int time, int timeToDestroy,Vector2 projectileOffset ,int actionChance = 1000, SFX soundEffect = SFX.Nothing) : base(ownerAI, cooldown, time, actionChance)
        {
            _timeToDestroy = timeToDestroy;
            _delay = 0;
            _projectileOffset = projectileOffset;
            _soundEffect = soundEffect;
        }

        protected override void OnStartOfAction()
        {
            // SFX.Nothing is the default and skips the sound entirely.
            if(_soundEffect != SFX.Nothing)
            {
                SoundManager.PlaySFX(_soundEffect, _ownerAI.Owner.Position);
            }
        }

        protected override void ActionOnUpdate(GameTime gameTime)
        {
            _delay += gameTime.ElapsedGameTime.Milliseconds;
            // The check is strictly greater than 50, and the reset to 0 discards any overshoot.
            // With 16 ms frames, the timer reads 16, 32, 48, 64, so the fourth frame fires and the
            // extra 14 ms are lost.
            if(_delay > 50)
            {
                _delay = 0;
                // Subtracting 10 centres the random value around zero, so flames scatter both
                // above and below the straight line.
                int y = GameMain.Instance.Random.Next(20) - 10;
                EnemyComponent enemyComponent = _ownerAI.Owner.GetComponent<EnemyComponent>();
                int damage = GameMain.Instance.Random.Next(enemyComponent.MinDamage, enemyComponent.MaxDamage);
                Vector2 start;
                if(!_ownerAI.Owner.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft)
                {
                    start = _ownerAI.Owner.Position + _projectileOffset;
                    // The aim point is only 50 px ahead, so it just sets the direction. The
                    // projectile speed is fixed at 700 regardless.
                    ProjectileFactory.CreateProjectile(Projectile.FirebreathProjectile, start, start + new Vector2(50, y), 700, damage, 0f, false, true, _timeToDestroy);
                }
                else
                {
                    // The X offset is negated so the mouth position flips with facing. The aim
                    // point is start minus the vector, which sends the flame leftward.
                    start = _ownerAI.Owner.Position + new Vector2(-_projectileOffset.X,_projectileOffset.Y);
                    ProjectileFactory.CreateProjectile(Projectile.FirebreathProjectile, start, start-new Vector2(50, y), 700, damage, 0f, false, true, _timeToDestroy);                    
                }

            }
        }
    }
}
