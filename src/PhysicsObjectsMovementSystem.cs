// Replaces the class PhysicsObjectsMovementSystem missing from the first commit (registered in
// GameState and MainMenuState), written from PhysicsComponent and the code that sets velocities.
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    /// <summary>
    /// Moves every physics entity in range by its velocity (units per second) and counts down a
    /// knockback lock: VelocityXLockTime is in milliseconds, and the lock is released at zero.
    /// </summary>
    public class PhysicsObjectsMovementSystem : ComponentSystem
    {
        private EntityRangeSystem _entityRangeSystem;

        public PhysicsObjectsMovementSystem(EntityRangeSystem entityRangeSystem)
        {
            _entityRangeSystem = entityRangeSystem;
        }

        public override void Update(GameTime gameTime)
        {
            int milliseconds = gameTime.ElapsedGameTime.Milliseconds;
            var physicsComponents = _entityRangeSystem.GetComponents<PhysicsComponent>(false);
            for (int i = 0, j = physicsComponents.Count; i < j; i++)
            {
                PhysicsComponent physics = physicsComponents[i];
                physics.Entity.Position += new Vector2(physics.VelocityX, physics.VelocityY) * milliseconds / 1000f;

                if (physics.VelocityXLock)
                {
                    physics.VelocityXLockTime -= milliseconds;
                    if (physics.VelocityXLockTime <= 0)
                    {
                        physics.VelocityXLock = false;
                    }
                }
            }

            base.Update(gameTime);
        }
    }
}
