/*
 * Component marking an entity as an item that can be picked up, with an optional weapon kind and
 * the state of the pickup animation.
 */
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
  public class ItemComponent : EntityComponent
  {
    public bool IsWeapon { get; set; }
    public Item ItemEnum { get; set; }
    public WeaponEnum WeaponEnum { get; set; }

    //pickup animation
    public bool IsBeingPickedUp { get; set; }
    public int PickUpTimer { get; set; }

    public ItemComponent(Item item, bool isWeapon = false, WeaponEnum weaponEnum = WeaponEnum.Nothing)
    {
      ItemEnum = item;
      IsWeapon = isWeapon;
      // WeaponEnum is assigned only for weapons. For other items it keeps the enum's zero value,
      // whatever weaponEnum was passed.
      if (isWeapon == true)
      {
        WeaponEnum = weaponEnum;
      }
      IsBeingPickedUp = false;
      PickUpTimer = 0;
    }
  }
}
