// Replaces the class GravitySystem missing from the first commit (registered in GameState and
// MainMenuState), written from PhysicsComponent and the code that reads its velocities.
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    /// <summary>
    /// Pulls every physics entity in range down. Per 1/60 s the fall velocity grows by gravity ×
    /// Weight (0.5 × 200 = 100 for the player, so 6000 units/s²; weight 0 does not fall). Grappling
    /// entities hang still. With LimitFallingSpeed the fall velocity stops at maxFallSpeed ×
    /// LimitFallingSpeedMultiplier (100 × 15 = 1500 units/s).
    /// </summary>
    public class GravitySystem : ComponentSystem
    {
        private float _gravity;
        private float _maxFallSpeed;
        private EntityRangeSystem _entityRangeSystem;

        public GravitySystem(float gravity, float maxFallSpeed, EntityRangeSystem entityRangeSystem)
        {
            _gravity = gravity;
            _maxFallSpeed = maxFallSpeed;
            _entityRangeSystem = entityRangeSystem;
        }

        public override void Update(GameTime gameTime)
        {
            // Elapsed time counted in 1/60 s frames.
            float frames = gameTime.ElapsedGameTime.Milliseconds * 60 / 1000f;
            var physicsComponents = _entityRangeSystem.GetComponents<PhysicsComponent>(false);
            for (int i = 0, j = physicsComponents.Count; i < j; i++)
            {
                PhysicsComponent physics = physicsComponents[i];
                if (physics.IsGrappling)
                {
                    continue;
                }

                physics.VelocityY += _gravity * physics.Weight * frames;

                float maxFallSpeed = _maxFallSpeed * physics.LimitFallingSpeedMultiplier;
                if (physics.LimitFallingSpeed && physics.VelocityY > maxFallSpeed)
                {
                    physics.VelocityY = maxFallSpeed;
                }
            }

            base.Update(gameTime);
        }
    }
}
