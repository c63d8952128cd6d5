/*
 * Walks the shop pedestals returned by the range system each frame, animates the weapons floating
 * above them, and reacts when the player presses Action while colliding with one. Purchases take
 * two presses. The first press shows the price and arms a 2000 ms buy window in BuyTimerOn and
 * BuyTimer. A press while the window is open deducts coins in PlayerData, records the purchase and
 * spawns the item. Tiers and purchases persist through PlayerData, and the coin total in
 * GameUISystem is updated after each purchase.
 */
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using Microsoft.Xna.Framework;

namespace talvoVan
{
    /// <summary>
    /// Runs the shop pedestals within range. Type 0 sells a weapon, type 1 sells tiered items, type
    /// 2 gives a collection weapon and type 3 returns memorized weapons.
    /// </summary>
    public class ShopSystem : ComponentSystem
    {
        private EntityRangeSystem _entityRangeSystem;
        /// <summary>
        /// Used to look up the "Player" entity for the collision test.
        /// </summary>
        private EntityComponentSystem _entityComponentSystem;

        public ShopSystem(EntityRangeSystem entityRangeSystem, EntityComponentSystem entityComponentSystem)
        {
            _entityRangeSystem = entityRangeSystem;
            _entityComponentSystem = entityComponentSystem;
        }

        public override void Update(GameTime gameTime)
        {
            var pedestals = _entityRangeSystem.GetComponents<ShopPedestalComponent>(false);

            foreach(var pedestal in pedestals)
            {
                // A pedestal that is not set skips the floating and interaction steps entirely.
                if(pedestal.IsSet == false)
                {
                    // DebugTimer accumulates frame milliseconds; each time it passes 2000 it
                    // resets and shows a red text lasting 2000 ms, so the message reappears about
                    // every 2 seconds.
                    pedestal.DebugTimer += gameTime.ElapsedGameTime.Milliseconds;
                    if (pedestal.DebugTimer > 2000)
                    {
                        pedestal.DebugTimer = 0;
                        TextInWorldSystem.Instance.AddText(new TextInWorldObject(pedestal.Entity.Name + " not implemented.", pedestal.Position, Color.Red, 2000));
                    }
                }
                else
                {
                    if (pedestal.Weapon != null)
                    {
                        // The weapon drifts 20 units per second in one direction for about 2
                        // seconds, then reverses. Example: 2000 ms at 20 units per second moves it
                        // 40 units before WeaponFloatingUp flips.
                        pedestal.FloatingTimer += gameTime.ElapsedGameTime.Milliseconds;

                        if (pedestal.WeaponFloatingUp)
                        {
                            pedestal.Weapon.Position = pedestal.Weapon.Position + new Vector2(0, 20) * (float)gameTime.ElapsedGameTime.Milliseconds / 1000f;
                        }
                        else
                        {
                            pedestal.Weapon.Position = pedestal.Weapon.Position - new Vector2(0, 20) * (float)gameTime.ElapsedGameTime.Milliseconds / 1000f;
                        }
                        if (pedestal.FloatingTimer > 2000)
                        {
                            pedestal.FloatingTimer = 0;
                            pedestal.WeaponFloatingUp = !pedestal.WeaponFloatingUp;
                        }
                    }

                    // Memorized weapons share this pedestal's FloatingTimer and WeaponFloatingUp,
                    // so all of them move together at the same 20 units per second.
                    if (pedestal.Type == 3)
                    {
                        pedestal.FloatingTimer += gameTime.ElapsedGameTime.Milliseconds;


                        foreach (var weapon in pedestal.MemorizedWeapons)
                        {
                            if(pedestal.WeaponFloatingUp)
                            {
                                weapon.Position += new Vector2(0, 20) * (float)gameTime.ElapsedGameTime.Milliseconds / 1000f;
                            }
                            else
                            {
                                weapon.Position -= new Vector2(0, 20) * (float)gameTime.ElapsedGameTime.Milliseconds / 1000f;
                            }
                        }

                        if (pedestal.FloatingTimer > 2000)
                        {
                            pedestal.FloatingTimer = 0;
                            pedestal.WeaponFloatingUp = !pedestal.WeaponFloatingUp;
                        }
                    }


                    // Looked up for every pedestal each frame; an entity named "Player" with a
                    // CollisionComponent must exist.
                    var playerCollisionComponent = _entityComponentSystem.GetEntity("Player").GetComponent<CollisionComponent>();
                    var pedestalCollisionComponent = pedestal.Entity.GetComponent<CollisionComponent>();

                    // Interaction needs both the Action input and an overlap between the player's
                    // and the pedestal's collision components.
                    if (GameMain.Instance.InputManager[InputType.Action].IsPressed &&
                        (playerCollisionComponent.IsColliding(pedestalCollisionComponent)))
                    {
                        if (pedestal.Type == 0)
                        {
                            //Pedestal deals with a weapon
                            if (pedestal.IsBought)
                            {
                                // weapon already bought
                                ItemFactory.CreateItem(pedestal.ItemEnum, pedestal.Position, -1000);
                                // A weapon already bought can be taken again for free; the item is
                                // spawned at the pedestal on each press.
                                SoundManager.PlaySFX(SFX.Item_pickup);
                            }
                            else if (pedestal.IsUnlocked)
                            {
                                // Buy weapon
                                var money = PlayerData.GetInt(Data.Coins);
                                // First press: the buy window is armed only if the player can
                                // afford the weapon; with too little money the price is shown in
                                // orange and nothing is armed.
                                if (pedestal.BuyTimerOn == false)
                                {
                                    if (money >= pedestal.WeaponCost)
                                    {
                                        pedestal.BuyTimerOn = true;
                                        // The 2000 ms window matches the 2000 ms lifetime of the
                                        // price text, so the prompt fades when the offer lapses.
                                        pedestal.BuyTimer = 2000;
                                        TextInWorldSystem.Instance.AddText(
                                            new TextInWorldObject(
                                                LanguagePack.Instance["cost"] + pedestal.WeaponCost + "\n" + LanguagePack.Instance["pressftobuy"],
                                                pedestal.Position + new Vector2(-100, -200),
                                                Color.Yellow,
                                                2000));
                                    }
                                    else
                                    {
                                        // not enough money
                                        TextInWorldSystem.Instance.AddText(
                                            new TextInWorldObject(
                                                LanguagePack.Instance["cost"] + pedestal.WeaponCost + "\n" + LanguagePack.Instance["notenoughmoney"],
                                                pedestal.Position + new Vector2(-100, -200),
                                                Color.Orange,
                                                2000));
                                    }
                                }
                                else
                                {
                                    // enough money
                                    money -= pedestal.WeaponCost;
                                    // Second press inside the window: the cost checked at the
                                    // first press is charged without checking again. The purchase
                                    // is saved under a key made from the weapon enum name plus
                                    // "_bought", and the pedestal is told through BoughtWeapon.
                                    PlayerData.SetInt(Data.Coins, money);
                                    PlayerData.SetBool(pedestal.WeaponEnum.ToString() + "_bought", true);
                                    pedestal.BoughtWeapon();
                                    SoundManager.PlaySFX(SFX.Coin);
                                    // Keeps the UI coin count equal to the saved total.
                                    GameUISystem.Instance.CoinsReal = money;
                                }
                                
                            }
                            else
                            {
                                // weapon not unlocked
                                TextInWorldSystem.Instance.AddText(
                                    new TextInWorldObject(
                                        LanguagePack.Instance[pedestal.WeaponEnum.ToString() + "_tip"],
                                        pedestal.Position + new Vector2(-200, -200),
                                        Color.Plum,
                                        2000));
                            }
                        }
                        else if (pedestal.Type == 1)
                        {
                            // Pedestal is a category pedestal
                            if(pedestal.BuyTimerOn == false)
                            {
                                // The category price grows with the number already bought: (tier +
                                // 1) times 1000 for potions, 500 for bombs, 5000 for silver keys
                                // and 10000 for gold keys. Example: with ShopBombs at 2, a bomb
                                // costs 3 x 500 = 1500. Any other item leaves tier and cost at 0.
                                int tier = 0;
                                int cost = 0;
                                switch(pedestal.ItemEnum)
                                {
                                    case Item.Health_potion:
                                        tier = PlayerData.GetInt(Data.ShopPotions);
                                        cost = (tier + 1) * 1000;
                                        break;
                                    case Item.Bomb:
                                        tier = PlayerData.GetInt(Data.ShopBombs);
                                        cost = (tier + 1) * 500;
                                        break;
                                    case Item.Key_silver:
                                        tier = PlayerData.GetInt(Data.ShopSilverKeys);
                                        cost = (tier + 1) * 5000;
                                        break;
                                    case Item.Key_gold:
                                        tier = PlayerData.GetInt(Data.ShopGoldKeys);
                                        cost = (tier + 1) * 10000;
                                        break;
                                }

                                // The price is kept on the pedestal so that the second press
                                // charges exactly the amount that was shown.
                                pedestal.WeaponCost = cost;

                                if (PlayerData.GetInt(Data.Coins) >= cost)
                                {
                                    // The tier shown is the stored count of earlier purchases,
                                    // starting at 0, and this text lasts as long as the buy
                                    // window.
                                    TextInWorldSystem.Instance.AddText(
                                            new TextInWorldObject(
                                                LanguagePack.Instance[pedestal.ItemEnum.ToString()] + " " + LanguagePack.Instance["tier"] + tier + "\n" + LanguagePack.Instance["cost"] + cost + "\n" + LanguagePack.Instance["pressftobuy"],
                                                pedestal.Position + new Vector2(-200, -200),
                                                Color.Yellow,
                                                2000));
                                    pedestal.BuyTimerOn = true;
                                    pedestal.BuyTimer = 2000;
                                }
                                else
                                {
                                    TextInWorldSystem.Instance.AddText(
                                            new TextInWorldObject(
                                                LanguagePack.Instance[pedestal.ItemEnum.ToString()] + " " + LanguagePack.Instance["tier"] + tier + "\n" + LanguagePack.Instance["cost"] + cost + "\n" + LanguagePack.Instance["notenoughmoney"],
                                                pedestal.Position + new Vector2(-200, -200),
                                                Color.Orange,
                                                2000));
                                }
                            }
                            else
                            {
                                // buy
                                var money = PlayerData.GetInt(Data.Coins);
                                // Charges the stored price without checking the balance again,
                                // closes the window, and then advances that category's tier, so
                                // the next offer costs one step more.
                                money -= pedestal.WeaponCost;
                                pedestal.BuyTimerOn = false;

                                PlayerData.SetInt(Data.Coins, money);
                                // add on tier
                                switch (pedestal.ItemEnum)
                                {
                                    case Item.Health_potion:
                                        // Each category keeps its own counter; an item outside
                                        // these four cases is charged but changes no counter.
                                        int tier = PlayerData.GetInt(Data.ShopPotions);
                                        tier += 1;
                                        PlayerData.SetInt(Data.ShopPotions, tier);
                                        break;
                                    case Item.Bomb:
                                        int tier2 = PlayerData.GetInt(Data.ShopBombs);
                                        tier2 += 1;
                                        PlayerData.SetInt(Data.ShopBombs, tier2);
                                        break;
                                    case Item.Key_silver:
                                        int tier3 = PlayerData.GetInt(Data.ShopSilverKeys);
                                        tier3 += 1;
                                        PlayerData.SetInt(Data.ShopSilverKeys, tier3);
                                        break;
                                    case Item.Key_gold:
                                        int tier4 = PlayerData.GetInt(Data.ShopGoldKeys);
                                        tier4 += 1;
                                        PlayerData.SetInt(Data.ShopGoldKeys, tier4);
                                        break;
                                }

                                // The item spawns only after coins and tier are saved; the UI
                                // total and coin sound follow.
                                ItemFactory.CreateItem(pedestal.ItemEnum, pedestal.Position, -1000);

                                GameUISystem.Instance.CoinsReal = money;
                                SoundManager.PlaySFX(SFX.Coin);
                            }
                        }
                        else if (pedestal.Type == 2)
                        {
                            // collection weapon pedestal

                            if (pedestal.IsUnlocked)
                            {
                                // Collection pedestals charge nothing: once unlocked, every press
                                // spawns the item again.
                                ItemFactory.CreateItem(pedestal.ItemEnum, pedestal.Position, -1000);
                                SoundManager.PlaySFX(SFX.Item_pickup);
                            }
                            else
                            {
                                // weapon not unlocked
                                TextInWorldSystem.Instance.AddText(
                                    new TextInWorldObject(
                                        LanguagePack.Instance[pedestal.WeaponEnum.ToString() + "_tip"],
                                        pedestal.Position + new Vector2(-200, -200),
                                        Color.Plum,
                                        2000));
                            }
                        }
                        else if(pedestal.Type == 3)
                        {
                            // memorance pedestal

                            foreach (var weaponEnum in pedestal.MemorizedEnums)
                            {
                                // Each memorized entry except WeaponEnum.Nothing is built through
                                // WeaponFactory for the player entity, and the item for its
                                // ItemEnum is spawned. MemorizedEnums is not changed here, so
                                // another press spawns the set again.
                                if (weaponEnum != WeaponEnum.Nothing)
                                {
                                    var weapon = WeaponFactory.CreateWeapon(weaponEnum, playerCollisionComponent.Entity, false);
                                    ItemFactory.CreateItem(weapon.ItemEnum, pedestal.Position, -1000);
                                }        
                            }
                        }
                    }

                    // The window counts down by frame milliseconds after input is handled; once it
                    // reaches 0 the offer lapses and the next press shows the price again instead
                    // of buying. This runs for every pedestal type, but only types 0 and 1 arm it.
                    if (pedestal.BuyTimerOn)
                    {
                        pedestal.BuyTimer -= gameTime.ElapsedGameTime.Milliseconds;
                        if (pedestal.BuyTimer <= 0)
                        {
                            pedestal.BuyTimerOn = false;
                        }
                    }
                }
            }
        }
    }
}
