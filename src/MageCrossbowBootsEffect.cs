/*
 * Passive effect that launches the player upward with an explosion when the right mouse button
 * reads as pressed, limited by a two-second cooldown kept in milliseconds; presses during the
 * cooldown play only a fail sound.
 */
using MonoGame.Extended.Entities;
using Microsoft.Xna.Framework;
using talvoVan;

namespace talvoVan
{
    public class MageCrossbowBootsEffect : PassiveEffect
    {
        private int _timer;

        public MageCrossbowBootsEffect(Entity player) : base(player, true)
        {
            // Starting at the cooldown length means the first frame with any elapsed time already
            // passes the strict check, so the boots can be used at once.
            _timer = 2000;
        }


        public override void Update(GameTime gameTime)
        {
            _timer += gameTime.ElapsedGameTime.Milliseconds;

            // Every frame the button reads as pressed while on cooldown plays the fail sound.
            if (GameMain.Instance.InputManager.RightMouseButton.IsPressed)
            {
                if (_timer > 2000)
                {
                    //Do effect
                    PhysicsComponent playerPhysics = _playerEntity.GetComponent<PhysicsComponent>();
                    // The launch sets a large negative Y velocity and the jumping flags together,
                    // so the player is treated as airborne from this frame.
                    playerPhysics.VelocityY = -1500;
                    playerPhysics.IsJumping = true;
                    playerPhysics.IsOnGround = false;

                    //Explode
                    ExplosionFactory.CreateMageCrossbowBootsExplosionPlayer(_playerEntity.Position.X, _playerEntity.Position.Y + 64);

                    //Reset timer
                    SoundManager.PlaySFX(SFX.Explosion_boots);
                    _timer = 0;

                }
                else
                {
                    SoundManager.PlaySFX(SFX.Fail);
                }

            }
            base.Update(gameTime);

            
        }
    }
}
