/*
 * Component for a shop pedestal that shows a weapon or item floating above it. One Set method
 * fills it: each records a Type and all but the memorized one create a separate display entity 150
 * units above the pedestal's Position. Weapon pedestals read unlocked and bought flags from
 * PlayerData, collection pedestals unlock once a named collection is finished, and the memorized
 * pedestal builds one display entity per stored weapon. Locked weapons and their pedestal sprite
 * are shown black, unlocked but unbought weapons dark slate gray, and BoughtWeapon turns the
 * display white.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;
using System.Collections.Generic;

namespace talvoVan
{
  public class ShopPedestalComponent : EntityComponent
  {
    //WEAPONS
    public Entity Weapon { get; set; }
    public bool IsUnlocked { get; set; }
    public bool IsBought { get; set; }

    //ITEMS
    public bool IsSet {get; set;}

    public int DebugTimer { get; set; }


    public bool WeaponFloatingUp { get; set; }
    public int FloatingTimer { get; set; }

    public Item ItemEnum { get; set; }
    public WeaponEnum WeaponEnum { get; set; }
    public int WeaponCost { get; set; }

    public bool BuyTimerOn { get; set; }
    public int BuyTimer { get; set; }

    /// <summary>
    /// The Set methods use 0 for a weapon, 1 for an item, 2 for a collection weapon and 3 for
    /// memorized weapons.
    /// </summary>
    public int Type { get; set; }    //0 = weapon, 1 = item

    /// <summary>
    /// These lists are filled only by SetMemorizedPedestal. MemorizedWeapons gets entries only for
    /// stored values above zero, so its indices need not match MemorizedEnums.
    /// </summary>
    public List<Entity> MemorizedWeapons { get; set; }
    public List<WeaponEnum> MemorizedEnums { get; set; }

    public ShopPedestalComponent()
    {
      IsSet = false;
      DebugTimer = 0;
      WeaponFloatingUp = true;
      BuyTimerOn = false;
      BuyTimer = 0;
      FloatingTimer = 0;
    }

    //type = 0
    public void SetWeapon(WeaponEnum weaponEnum, Item itemEnum, EntityComponentSystem entityComponentSystem)
    {
      IsSet = true;
      ItemEnum = itemEnum;
      WeaponEnum = weaponEnum;
      // The cost is read from the BuyValue of a weapon that WeaponFactory builds for this enum
      // with a null second argument.
      WeaponCost = WeaponFactory.CreateWeapon(weaponEnum, null, true).BuyValue;

      Type = 0;

      // The PlayerData keys are the enum member's name followed by "_unlocked" or "_bought".
      IsUnlocked = PlayerData.GetBool(weaponEnum.ToString() + "_unlocked");
      IsBought = PlayerData.GetBool(weaponEnum.ToString() + "_bought");


      // The displayed weapon lives in its own entity. Weapon keeps a reference so that
      // BoughtWeapon can recolour it later.
      Weapon = entityComponentSystem.CreateEntity(Position + new Vector2(0, -150), 0);
      Sprite weaponSprite = new Sprite(GameMain.Instance.ContentManager.GetWeapon(weaponEnum));
      weaponSprite.Depth = 0.7222f;
      Weapon.AttachComponent(new TransformableComponent<Sprite>(weaponSprite));

      // A locked weapon is shown as a black silhouette. The pedestal's own sprite, reached through
      // Entity, is also turned black.
      if (!IsUnlocked)
      {
        weaponSprite.Color = Color.Black;
        Entity.GetComponent<TransformableComponent<Sprite>>().Target.Color = Color.Black;
      }
      // A locked weapon fails this check, so it stays black even if its bought flag is set.
      if(!IsBought && IsUnlocked)
      {
        weaponSprite.Color = Color.DarkSlateGray;
      }
    }

    //SPECIAL

    public void SetMemorizedPedestal(EntityComponentSystem entityComponentSystem)
    {
      IsSet = true;
      Type = 3;

      MemorizedEnums = new List<WeaponEnum>();
      MemorizedWeapons = new List<Entity>();

      // The three stored integers are cast to WeaponEnum. Values of zero or less count as empty
      // slots and get no display entity below.
      MemorizedEnums.Add((WeaponEnum)PlayerData.GetInt(Data.MemorizedWeapon1));
      MemorizedEnums.Add((WeaponEnum)PlayerData.GetInt(Data.MemorizedWeapon2));
      MemorizedEnums.Add((WeaponEnum)PlayerData.GetInt(Data.MemorizedWeapon3));

      float weaponDepth = 0.7222f;
      foreach(var weaponEnum in MemorizedEnums)
      {
        if ((int)weaponEnum > 0)
        {
          Entity weapon = entityComponentSystem.CreateEntity(Position + new Vector2(0, -150), 0);
          Sprite weaponSprite = new Sprite(GameMain.Instance.ContentManager.GetWeapon(weaponEnum));
          weaponSprite.Depth = weaponDepth;
          // Each memorized weapon gets a depth 0.0001 higher than the one before, so sprites
          // stacked at the same spot have distinct depths: 0.7222, 0.7223, 0.7224.
          weaponDepth += 0.0001f;
          weapon.AttachComponent(new TransformableComponent<Sprite>(weaponSprite));

          MemorizedWeapons.Add(weapon);
        }
      }

    }

    public void BoughtWeapon()
    {
      // This needs Weapon to have been set by SetWeapon, SetItem or SetCollectionWeapon.
      // SetMemorizedPedestal never assigns it.
      Weapon.GetComponent<TransformableComponent<Sprite>>().Target.Color = Color.White;
      IsBought = true;
    }

    //type = 1
    public void SetItem(Item itemEnum, EntityComponentSystem entityComponentSystem)
    {
      IsSet = true;
      ItemEnum = itemEnum;
      Type = 1;

      //create the sprite of the item
      Weapon = entityComponentSystem.CreateEntity(Position + new Vector2(0, -150), 0);
      // The item sprite uses the texture and only the first region of the content manager's entry
      // for that item.
      Sprite weaponSprite = new Sprite(GameMain.Instance.ContentManager.GetItem(itemEnum).Texture);
      weaponSprite.TextureRegion = GameMain.Instance.ContentManager.GetItem(itemEnum)[0];
      weaponSprite.Depth = 0.7222f;
      Weapon.AttachComponent(new TransformableComponent<Sprite>(weaponSprite));
    }

    //type = 2
    internal void SetCollectionWeapon(WeaponEnum weaponEnum, Item itemEnum, string collectionName, EntityComponentSystem entityComponentSystem)
    {
      IsSet = true;
      ItemEnum = itemEnum;
      WeaponEnum = weaponEnum;
      Type = 2;

      CollectiblesService collectiblesService = new CollectiblesService();

      // Collection weapons do not read PlayerData. They count as unlocked when the named
      // collection is finished, and IsBought is not touched here.
      IsUnlocked = collectiblesService.IsCollectionFinished(collectionName);


      Weapon = entityComponentSystem.CreateEntity(Position + new Vector2(0, -150), 0);
      Sprite weaponSprite = new Sprite(GameMain.Instance.ContentManager.GetWeapon(weaponEnum));
      weaponSprite.Depth = 0.7222f;
      Weapon.AttachComponent(new TransformableComponent<Sprite>(weaponSprite));

      if (!IsUnlocked)
      {
        weaponSprite.Color = Color.Black;
        Entity.GetComponent<TransformableComponent<Sprite>>().Target.Color = Color.Black;
      }

    }
  }
}
