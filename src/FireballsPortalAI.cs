/*
 * Plays a short fireball burst from a portal entity: 500 ms of opening animation, then
 * gather_power while a fireball is fired roughly every 100 ms, and after a further 3000 ms the
 * despawn animation and destruction. Each shot starts at the portal with a random vertical offset
 * and heads first toward a point 50 units to the left or right, as set by _isFacingLeft.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Entities;
using System;

namespace talvoVan
{
    class FireballsPortalAI : UpdateAI
    {
        private int _timer;
        private int _projectileTimer;
        private AnimatedSprite _sprite;
        private bool _initAnimation;
        private bool _despawning;
        private bool _isFacingLeft;
        /// <summary>
        /// The same entity that is passed to the base class as Entity.
        /// </summary>
        private Entity _portal;

        public FireballsPortalAI(Entity entity, AnimatedSprite sprite, bool isFacingLeft) : base(entity)
        {
            _timer = 0;
            _projectileTimer = 0;
            _sprite = sprite;
            _initAnimation = true;
            _isFacingLeft = isFacingLeft;
            _portal = entity;
        }

        public override void Update(GameTime gameTime)
        {
            _timer += gameTime.ElapsedGameTime.Milliseconds;

            if(_initAnimation)
            {
                if(_timer > 500)
                {
                    _initAnimation = false;
                    // The timer restarts here, so the firing phase is measured from the end of the
                    // intro and the whole burst lasts about 3.5 s.
                    _timer = 0;
                    _sprite.Play("gather_power");
                }
            } else
            {
                _projectileTimer += gameTime.ElapsedGameTime.Milliseconds;
                 if(_projectileTimer > 100 && !_despawning) //Projectile spawn speed
                {
                    _projectileTimer = 0;

                    // Next(120) - 60 gives an offset from -60 to 59.
                    int rnd = GameMain.Instance.Random.Next(120) - 60;
                    Vector2 start = new Vector2(_portal.Position.X, _portal.Position.Y + rnd);
                    Vector2 firstDestination;

                    if (_isFacingLeft)
                    {
                        firstDestination = start - new Vector2(50, 0);
                    }
                    else
                    {
                        firstDestination = start + new Vector2(50, 0);
                    }

                    ProjectileFactory.CreateProjectile(Projectile.Fireball, start, firstDestination, 2000f, 30, 700f, false, false, -1, true, false, 2f);
                    SoundManager.PlaySFX(SFX.Fireball_cast, Entity.Position);
                }

                // Runs once: the despawn plays and no more fireballs come while the entity is
                // being destroyed.
                if(_timer > 3000 && !_despawning) //Spawn time
                {
                    _despawning = true;
                    _sprite.Play("despawn");
                    _portal.Destroy(0.5f);
                }
            }

            base.Update(gameTime);
        }
    }
}
