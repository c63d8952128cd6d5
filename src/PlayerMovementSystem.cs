// Replaces the class PlayerMovementSystem missing from the first commit (registered in GameState
// as PlayerMovementSystem(1500, 800, 250)), written from InputManager, PhysicsComponent and
// GrapplingHookSystem.
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    /// <summary>
    /// Walks the player at speed units/s while Left or Right is held (both cancel out) and jumps
    /// with VelocityY = -jumpPower. A Jump press is kept for jumpDelay ms (JumpDelay), so a press
    /// just before landing still jumps. Jumping also lets go of a grappling point. Nothing is done
    /// while the player is an actor in a cutscene, and a knockback lock keeps VelocityX.
    /// </summary>
    public class PlayerMovementSystem : ComponentSystem
    {
        private int _jumpPower;
        private int _speed;
        private int _jumpDelay;
        private PlayerComponent _player;

        public PlayerMovementSystem(int jumpPower, int speed, int jumpDelay)
        {
            _jumpPower = jumpPower;
            _speed = speed;
            _jumpDelay = jumpDelay;
        }

        protected override void OnComponentAttached(EntityComponent component)
        {
            var player = component as PlayerComponent;
            if (player != null)
            {
                _player = player;
            }

            base.OnComponentAttached(component);
        }

        protected override void OnComponentDetached(EntityComponent component)
        {
            if (component == _player)
            {
                _player = null;
            }

            base.OnComponentDetached(component);
        }

        public override void Update(GameTime gameTime)
        {
            if (_player != null && !_player.IsBeingActor)
            {
                InputManager inputManager = GameMain.Instance.InputManager;
                PhysicsComponent physics = _player.Entity.GetComponent<PhysicsComponent>();

                float velocityX = 0;
                if (inputManager[InputType.Left].IsHeld)
                {
                    velocityX -= _speed;
                }
                if (inputManager[InputType.Right].IsHeld)
                {
                    velocityX += _speed;
                }
                physics.VelocityX = velocityX;

                if (physics.JumpDelay > 0)
                {
                    physics.JumpDelay -= gameTime.ElapsedGameTime.Milliseconds;
                }
                if (inputManager[InputType.Jump].IsPressed)
                {
                    physics.JumpDelay = _jumpDelay;
                }

                if (physics.JumpDelay > 0 && (physics.IsOnGround || physics.IsGrappling))
                {
                    if (physics.IsGrappling)
                    {
                        GrapplingHookSystem.Instance.RemoveGrapplingPoint();
                    }
                    physics.JumpDelay = 0;
                    physics.VelocityY = -_jumpPower;
                    physics.IsOnGround = false;
                    physics.IsJumping = true;
                }
            }

            base.Update(gameTime);
        }
    }
}
