using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.TextureAtlases;
using System.Collections.Generic;
using System.Linq;

namespace talvoVan
{
    /// <summary>
    /// Tracks pillars and roof supports so that collapses cascade. Removing a pillar or the solid
    /// block under one also removes what rests on it.
    /// </summary>
    public class PillarDestructionSystem : ComponentSystem
    {
        List<PillarComponent> _pillars;
        List<RoofSupportComponent> _supports;
        EntityComponentSystem _entityComponentSystem;
        ObjectFactory _factory;

        public PillarDestructionSystem(EntityComponentSystem entityComponentSystem, EntityFactory entityFactory) : base()
        {
            this._pillars = new List<PillarComponent>();
            this._supports = new List<RoofSupportComponent>();
            this._entityComponentSystem = entityComponentSystem;
            this._factory = entityFactory.ObjectFactory;
        }

        protected override void OnComponentAttached(EntityComponent component)
        {
            var test1 = component as PillarComponent;
            var test2 = component as RoofSupportComponent;

            if (test1 != null)
            {
                this._pillars.Add(test1);
            }
            if(test2 != null)
            {
                this._supports.Add(test2);
            }

            base.OnComponentAttached(component);
        }

        protected override void OnComponentDetached(EntityComponent component)
        {
            // Entities are collected first and destroyed after the list loops, since each destroy
            // detaches components and calls back into this method.
            var entityListToDestroy = new List<EntityComponent>();

            var test1 = component as PillarComponent;
            if (test1 != null)
            {
                this._pillars.Remove(test1);

                //this is here to destroy pillar if there is a pillar above it, visual bug fix
                foreach (var item in this._pillars)
                {
                    // A match sits at the same X and at Y one less than the removed pillar. Each
                    // removal then repeats the check one step further, so a column goes away one
                    // piece at a time.
                    if(item.X == test1.X && item.Y + 1 == test1.Y)
                    {
                        entityListToDestroy.Add(item);
                    }
                }

                //this is here to destroy supports if the pillar is destroyed
                foreach (var item in this._supports)
                {
                    // Supports created for this pillar share its entity as Parent, so they go with
                    // it.
                    if(item.Parent == test1.Entity)
                    {
                        entityListToDestroy.Add(item);
                    }
                }
            }

            var test2 = component as SolidComponent;
            if (test2 != null)
            {
                //destroy pillars above a solid block if the block is destroyed
                foreach (var item in this._pillars)
                {
                    if (item.X == test2.X && item.Y + 1 == test2.Y)
                    {
                        entityListToDestroy.Add(item);
                    }
                }

                //destroy supports which are above a "pillar"
                if(this._entityComponentSystem.GetEntity("Roof support " + test2.X + " " + (test2.Y + 1)) != null)
                {
                    this._entityComponentSystem.DestroyEntity(this._entityComponentSystem.GetEntity("Roof support " + test2.X + " " + (test2.Y + 1)));
                }
            }

            //if support is destroyed then remove it from list
            var test3 = component as RoofSupportComponent;
            if (test3 != null)
            {
                this._supports.Remove(test3);
            }

            //destroy everything which needs to be destroyed
            foreach (var item in entityListToDestroy)
            {
                item.Entity.Destroy(0);
            }

            base.OnComponentDetached(component);
        }

        /// <summary>
        /// Chooses pillar art from neighbouring tiles. A tile at Y−1 selects frame 2; failing that,
        /// a tile at Y+1 selects frame 1. Otherwise the sprite is unchanged.
        /// </summary>
        public void SetTextureRegions()
        {
            foreach (var pillar in this._pillars)
            {
                if (this._entityComponentSystem.GetEntity("tile:X " + pillar.X + " Y " + (pillar.Y - 1)) != null)
                {
                    pillar.Sprite.TextureRegion = GameMain.Instance.ContentManager.GetObject(pillar.TileEnum)[2];
                }
                else if (this._entityComponentSystem.GetEntity("tile:X " + pillar.X + " Y " + (pillar.Y + 1)) != null)
                {
                    pillar.Sprite.TextureRegion = GameMain.Instance.ContentManager.GetObject(pillar.TileEnum)[1];
                }
            }
        }

        /// <summary>
        /// Only pillars with a tile at Y−1 get supports. The support row extends up to
        /// amountForEachSide cells each way.
        /// </summary>
        public void CreateSupports(int amountForEachSide)
        {
            foreach (var pillar in this._pillars)
            {
                if (this._entityComponentSystem.GetEntity("tile:X " + pillar.X + " Y " + (pillar.Y - 1)) != null)
                {
                    this._factory.CreateWoodenRoofSupports(pillar.X, pillar.Y, pillar.Entity);

                    for (int i = 0; i < amountForEachSide; i++)
                    {
                        // A cell is filled only where it is free and a tile sits at Y−1. The first
                        // cell that fails ends that side. With amountForEachSide 2 and a gap two
                        // cells left, only one support is placed on the left.
                        if(this._entityComponentSystem.GetEntity("tile:X " + (pillar.X - 1 - i) + " Y " + (pillar.Y)) == null && this._entityComponentSystem.GetEntity("tile:X " + (pillar.X - 1 - i) + " Y " + (pillar.Y - 1)) != null)
                            this._factory.CreateWoodenRoofSupports(pillar.X - 1 - i, pillar.Y, pillar.Entity);
                        else
                            break;
                    }
                    for (int i = 0; i < amountForEachSide; i++)
                    {
                        if (this._entityComponentSystem.GetEntity("tile:X " + (pillar.X + 1 + i) + " Y " + (pillar.Y)) == null && this._entityComponentSystem.GetEntity("tile:X " + (pillar.X + 1 + i) + " Y " + (pillar.Y - 1)) != null)
                            this._factory.CreateWoodenRoofSupports(pillar.X + 1 + i, pillar.Y, pillar.Entity);
                        else
                            break;
                    }
                }
            }
        }
    }
}
