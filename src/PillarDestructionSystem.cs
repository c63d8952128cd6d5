/*
 * Keeps pillars and roof supports consistent with the blocks they rest on, and sets them up after
 * the tiles exist. The attach and detach handlers maintain lists of pillars and supports.
 * Detaching a pillar destroys the pillar at one less Y and every support whose Parent is its
 * entity. Detaching a solid block destroys the pillar at one less Y and the support named for the
 * cell at one more Y. SetTextureRegions and CreateSupports find neighbours by entity names of the
 * form "tile:X x Y y". They only see pillars attached before they run.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.TextureAtlases;
using System.Collections.Generic;
using System.Linq;

namespace talvoVan
{
    public class PillarDestructionSystem : ComponentSystem
    {
        List<PillarComponent> _pillars;
        List<RoofSupportComponent> _supports;
        EntityComponentSystem _entityComponentSystem;
        /// <summary>
        /// Taken from the EntityFactory at construction and used only to create wooden roof
        /// supports.
        /// </summary>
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
            var pillar = component as PillarComponent;
            var support = component as RoofSupportComponent;

            if (pillar != null)
            {
                this._pillars.Add(pillar);
            }
            if(support != null)
            {
                this._supports.Add(support);
            }

            base.OnComponentAttached(component);
        }

        protected override void OnComponentDetached(EntityComponent component)
        {
            // Targets are collected during the scans and destroyed only at the end, so _pillars
            // and _supports are not modified while being enumerated.
            var entityListToDestroy = new List<EntityComponent>();

            var pillar = component as PillarComponent;
            if (pillar != null)
            {
                this._pillars.Remove(pillar);

                //this is here to destroy pillar if there is a pillar above it, visual bug fix
                foreach (var item in this._pillars)
                {
                    // Example: detaching a pillar at (4, 7) also destroys a pillar at (4, 6).
                    if(item.X == pillar.X && item.Y + 1 == pillar.Y)
                    {
                        entityListToDestroy.Add(item);
                    }
                }

                //this is here to destroy supports if the pillar is destroyed
                foreach (var item in this._supports)
                {
                    // The supports made in CreateSupports receive pillar.Entity, including the
                    // ones spread sideways, so this match covers the whole row a pillar created.
                    if(item.Parent == pillar.Entity)
                    {
                        entityListToDestroy.Add(item);
                    }
                }
            }

            // Tested independently of the pillar case, so a component that is both a pillar and a
            // solid runs both parts.
            var solid = component as SolidComponent;
            if (solid != null)
            {
                //destroy pillars above a solid block if the block is destroyed
                foreach (var item in this._pillars)
                {
                    if (item.X == solid.X && item.Y + 1 == solid.Y)
                    {
                        entityListToDestroy.Add(item);
                    }
                }

                //destroy supports which are above a "pillar"
                if(this._entityComponentSystem.GetEntity("Roof support " + solid.X + " " + (solid.Y + 1)) != null)
                {
                    // This support is destroyed at once through the EntityComponentSystem, unlike
                    // the collected targets destroyed at the end.
                    this._entityComponentSystem.DestroyEntity(this._entityComponentSystem.GetEntity("Roof support " + solid.X + " " + (solid.Y + 1)));
                }
            }

            //if support is destroyed then remove it from list
            var support = component as RoofSupportComponent;
            if (support != null)
            {
                // Dropping the detached support keeps later Parent scans from listing it for
                // destruction again.
                this._supports.Remove(support);
            }

            //destroy everything which needs to be destroyed
            foreach (var item in entityListToDestroy)
            {
                item.Entity.Destroy(0);
            }

            base.OnComponentDetached(component);
        }

        /// <summary>
        /// Chooses each pillar's frame from its object's regions: index 2 when a tile exists at Y -
        /// 1, otherwise index 1 when one exists at Y + 1, and the current region is kept when
        /// neither exists. Example: a pillar at (3, 5) with "tile:X 3 Y 4" present gets frame 2,
        /// whatever lies below.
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
        /// For each pillar with a tile at Y - 1, creates a support in the pillar's own cell, then
        /// walks up to amountForEachSide cells left and right. In each of those cells it adds a
        /// support if the cell is empty and has a tile at Y - 1, stopping at the first cell that
        /// fails. Example: with 2 and a pillar at (5, 3), cells (4, 3) and (3, 3) are tried
        /// leftward, and a tile at (4, 3) stops that side with none added.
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
