/*
 * Works out, on its own background thread, which collision components lie near each other, and
 * stores the result on each component. Start launches the loop, and Stop clears the flag the loop
 * polls, so the loop ends after its current pass. Every pass rereads the component list from the
 * EntityRangeSystem and compares every pair.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using System.Collections.Generic;
using System.Threading;

namespace talvoVan
{
    internal class CollisionCheckSystem
    {
        private bool _isWorking;
        private EntityRangeSystem _entityRangeSystem;


        public CollisionCheckSystem(EntityRangeSystem entityRangeSystem)
        {
            _entityRangeSystem = entityRangeSystem;
        }

        public void Start()
        {
            _isWorking = true;
            // A background thread, so it does not keep the process alive after the game exits.
            Thread th = new Thread(update);
            th.IsBackground = true;
            th.Start();
        }

        public void Stop()
        {
            _isWorking = false;
        }

        private void update()
        {
            while(_isWorking)
            {
                var components = _entityRangeSystem.GetComponents<CollisionComponent>(true);
                int componentsCount = components.Count;
                for(int i = 0; i < componentsCount; i++)
                {
                    CollisionComponent component = components[i];
                    // A fresh set is built every pass and assigned whole, so a set that was
                    // assigned earlier is never changed afterwards. Components with
                    // NoticesCollisions off get an empty set.
                    HashSet<CollisionComponent> collisions = new HashSet<CollisionComponent>();
                    if(component.NoticesCollisions == true)
                    {
                        for (int j = 0; j < componentsCount; j++)
                        {
                            if (i != j)
                            {
                                CollisionComponent testComponent = components[j];
                                // This is a strict square test that uses only this component's
                                // CheckRange. With centre (1000, 1000) and range 300, (1299, 701)
                                // is included but (1300, 1000) is not. The other entity's range
                                // plays no part, so the relation can be one-sided.
                                if (testComponent.Entity.Position.X < component.Entity.Position.X + component.CheckRange 
                                    && testComponent.Entity.Position.X > component.Entity.Position.X - component.CheckRange
                                    && testComponent.Entity.Position.Y < component.Entity.Position.Y + component.CheckRange
                                    && testComponent.Entity.Position.Y > component.Entity.Position.Y - component.CheckRange)
                                {
                                    collisions.Add(testComponent);
                                }
                            }
                        }
                    }
                    component.ComponentsInRange = collisions;
                }
            }
        }
    }
}
