// Replaces the class InvulnerableSystem missing from the first commit (registered in GameState),
// written from HittableCreatureComponent and the GetHit methods that start invulnerability.
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    /// <summary>
    /// Counts down InvulnerableTime (milliseconds: 750 after an enemy is hit, 1500 after the
    /// player is) of the creatures in range and ends their invulnerability at zero.
    /// </summary>
    public class InvulnerableSystem : ComponentSystem
    {
        private EntityRangeSystem _entityRangeSystem;

        public InvulnerableSystem(EntityRangeSystem entityRangeSystem)
        {
            _entityRangeSystem = entityRangeSystem;
        }

        public override void Update(GameTime gameTime)
        {
            int milliseconds = gameTime.ElapsedGameTime.Milliseconds;
            foreach (var creature in _entityRangeSystem.GetComponents<HittableCreatureComponent>(false))
            {
                if (creature.Invulnerable)
                {
                    creature.InvulnerableTime -= milliseconds;
                    if (creature.InvulnerableTime <= 0)
                    {
                        creature.InvulnerableTime = 0;
                        creature.Invulnerable = false;
                    }
                }
            }

            base.Update(gameTime);
        }
    }
}
