using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using System;

namespace talvoVan
{
    /// <summary>
    /// Handles dropped items: spins them while they fall, fades them out after pickup, and lets the
    /// player pick up at most one item per frame.
    /// </summary>
    public class ItemSystem : ComponentSystem
    {
        EntityRangeSystem _entityRangeSystem;
        EntityComponentSystem _entityComponentSystem;
        bool _itemPickedUpInUpdate;

        public ItemSystem(EntityRangeSystem entityRangeSystem, EntityComponentSystem entityComponentSystem) : base()
        {
            this._entityRangeSystem = entityRangeSystem;
            this._entityComponentSystem = entityComponentSystem;
            this._itemPickedUpInUpdate = false;
        }

        public override void Update(GameTime gameTime)
        {
            //reset pickup flag
            this._itemPickedUpInUpdate = false;

            var components = this._entityRangeSystem.GetComponents<ItemComponent>(false);
            var playerEntity = this._entityComponentSystem.GetEntity("Player");
            PlayerComponent player = null;
            if (playerEntity != null)
                player = playerEntity.GetComponent<PlayerComponent>();

            //change to for loop so it doesnt get modified when not in update
            int count = components.Count;
            for (int i = 0; i < count; i++)
            {
                var item = components[i];

                // An item with any vertical velocity turns by 0.10 to 0.19 radians per frame.
                if (item.Entity.GetComponent<PhysicsComponent>().VelocityY != 0)
                {
                    //make it rotate
                    int random1 = GameMain.Instance.Random.Next(10, 20);
                    item.Entity.Rotation += (float)random1 / 100;
                }

                if (item.IsBeingPickedUp)
                {
                    item.PickUpTimer += gameTime.ElapsedGameTime.Milliseconds;
                    // Alpha falls linearly over 800 ms. At 400 ms it is 0.5; after 800 ms it goes
                    // negative until the entity is destroyed.
                    item.Entity.GetComponent<TransformableComponent<MonoGame.Extended.Sprites.Sprite>>().Target.Alpha = 1f - (float)item.PickUpTimer / 800;
                    if (item.PickUpTimer > 800)
                    {
                        item.Entity.Destroy(0);
                    }
                }

                //if no other item has been picked up in this update and player is not null and item is colliding with player then continue
                if (!_itemPickedUpInUpdate && player != null && item.Entity.GetComponent<CollisionComponent>().IsColliding(player.Entity.GetComponent<CollisionComponent>()))
                {
                    //weapon pickups
                    if (item.IsWeapon && !item.IsBeingPickedUp && !player.ActiveWeapon.PrimaryWeaponAI.IsActive && !player.ActiveWeapon.SecondaryWeaponAI.IsActive)
                    {
                        // ItemOne, ItemTwo and ItemThree each put the weapon in slots 1, 2 and 3.
                        // The same keys also drive PlayerWeaponSwitchSystem.
                        if (GameMain.Instance.InputManager[InputType.ItemOne].IsPressed)
                        {
                            Weapon tempweapon = WeaponFactory.CreateWeapon(item.WeaponEnum, player.Entity, false);
                            //if player has a weapon, drop it for a second so it feels more dynamic
                            if (!player.Weapons[1].IsDummy)
                            {
                                ItemFactory.CreateItem(player.Weapons[1].ItemEnum, player.Entity.Position, -1000);
                                GameUISystem.Instance.ChangeWeapon(1, tempweapon);
                            }
                            player.PickupWeapon(1, tempweapon, false);
                            item.IsBeingPickedUp = true;

                            //break for loop
                            _itemPickedUpInUpdate = true;

                            //update player weapon icon
                            GameUISystem.Instance.UpdateWeaponsIcons(player);
                        }
                        // Checking IsBeingPickedUp stops a second slot from taking the same item
                        // when several item keys are pressed together.
                        if (GameMain.Instance.InputManager[InputType.ItemTwo].IsPressed && !item.IsBeingPickedUp)
                        {
                            Weapon tempweapon = WeaponFactory.CreateWeapon(item.WeaponEnum, player.Entity, false);
                            //if player has a weapon, drop it for a second so it feels more dynamic
                            if (!player.Weapons[2].IsDummy)
                            {
                                ItemFactory.CreateItem(player.Weapons[2].ItemEnum, player.Entity.Position, -1000);
                                GameUISystem.Instance.ChangeWeapon(2, tempweapon);
                            }
                            player.PickupWeapon(2, tempweapon, false);
                            item.IsBeingPickedUp = true;

                            //break for loop
                            _itemPickedUpInUpdate = true;

                            //update player weapon icon
                            GameUISystem.Instance.UpdateWeaponsIcons(player);
                        }
                        if (GameMain.Instance.InputManager[InputType.ItemThree].IsPressed && !item.IsBeingPickedUp)
                        {
                            Weapon tempweapon = WeaponFactory.CreateWeapon(item.WeaponEnum, player.Entity, false);
                            //if player has a weapon, drop it for a second so it feels more dynamic
                            if (!player.Weapons[3].IsDummy)
                            {
                                ItemFactory.CreateItem(player.Weapons[3].ItemEnum, player.Entity.Position, -1000);
                                GameUISystem.Instance.ChangeWeapon(3, tempweapon);
                            }
                            player.PickupWeapon(3, tempweapon, false);
                            item.IsBeingPickedUp = true;

                            //break for loop
                            _itemPickedUpInUpdate = true;

                            //update player weapon icon
                            GameUISystem.Instance.UpdateWeaponsIcons(player);
                        }
                    }

                    //normal item pickups
                    if (!item.IsWeapon && !item.IsBeingPickedUp)
                    {
                        // Non-weapon items are picked up with Action. Their effect comes from
                        // ItemOnPickup, and the entity then fades like a weapon.
                        if (GameMain.Instance.InputManager[InputType.Action].IsPressed)
                        {
                            item.IsBeingPickedUp = true;
                            ItemOnPickup.HandlePickup(item, player);

                            //break for loop
                            _itemPickedUpInUpdate = true;
                        }
                    }
                }
            }

            base.Update(gameTime);
        }
    }
}
