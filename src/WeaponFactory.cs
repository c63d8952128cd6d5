/*
 * Builds a Weapon from a WeaponEnum. One Weapon is created up front, and a switch fills in its
 * type, matching Item, sprite and origin, sound, damage, knockback, prices and, depending on the
 * kind, ammo, mana or passive effects. Unless noAI is set, each case also attaches primary and
 * secondary weapon AIs bound to the new weapon and the player. The Nothing case instead returns a
 * separate Weapon(true) early, so it skips the sprite depth applied at the end.
 */
using MonoGame.Extended.Entities;
namespace talvoVan
{
    /// <summary>
    /// Gets a weapon based on a <see cref="WeaponEnum"/>.
    /// </summary>
    /// <seealso cref="WeaponEnum"/>
    public class WeaponFactory
    {
        /// <summary>
        /// Creates and gets a weapon based on <paramref name="weaponEnum"/>.
        /// </summary>
        /// <param name="player">The weapon's owner, the player</param>
        /// <param name="noAI">Tells if a weapon shouldn't have an AI. Set to <see langword="true"/> if you want to manually (via code) control the attacks of the weapon.</param>
        /// <seealso cref="WeaponEnum"/>
        public static Weapon CreateWeapon(WeaponEnum weaponEnum, Entity player, bool noAI = false)
        {
            // WeaponEnum is set before the switch, so every weapon built by a case records its
            // kind. The object returned for Nothing does not get this assignment.
            Weapon weapon = new Weapon(false);
            weapon.WeaponEnum = weaponEnum;
            switch (weaponEnum)
            {
                case WeaponEnum.Nothing:
                {
                    // This returns before the depth assignment at the end, so that line never
                    // touches it.
                    return new Weapon(true);
                }
                case WeaponEnum.Iron_sword:
                {
                    weapon.WeaponType = WeaponType.Sword;
                    weapon.ItemEnum = Item.Iron_sword;
                    // With noAI set, the two AI properties keep whatever the Weapon constructor
                    // gave them. Every other setting in the case is still applied.
                    if (!noAI)
                    {
                        weapon.PrimaryWeaponAI = new SwordSlashAI(weapon, player);
                        weapon.SecondaryWeaponAI = new SwordThrustAI(weapon, player);
                    }
                    weapon.SpriteOrigin = new Microsoft.Xna.Framework.Vector2(25, 152);
                    weapon.SoundEffect = SFX.Sword_swing;
                    weapon.WeaponSprite = new MonoGame.Extended.Sprites.Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Iron_sword));
                    // The iron sword and the stick share the same origin, AIs and sound. They
                    // differ only in damage (17 vs 10), knockback (400 vs 300) and prices.
                    weapon.BaseDamage = 17;
                    weapon.Knockback = 400;

                    // The sword sells for a tenth of its buy price: 100 of 1000.
                    weapon.BuyValue = 1000;
                    weapon.SellValue = 100;
                    break;
                }
                case WeaponEnum.Simple_bow:
                {
                    weapon.WeaponType = WeaponType.Bow;
                    if (!noAI)
                    {
                        weapon.PrimaryWeaponAI = new BowShootArrowAI(weapon, player);
                        weapon.SecondaryWeaponAI = new BowAddArrowAI(weapon, player);
                    }
                    weapon.SpriteOrigin = new Microsoft.Xna.Framework.Vector2(59, 76);
                    weapon.SoundEffect = SFX.Bow_shoot;
                    weapon.ItemEnum = Item.Simple_bow;
                    weapon.WeaponSprite = new MonoGame.Extended.Sprites.Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Simple_bow));
                    weapon.BaseDamage = 15;
                    weapon.Knockback = 300;
                    weapon.Projectile = Projectile.Arrow;
                    // The starting counts add up to MaxAmmo: 1 active plus 9 stored gives 10.
                    weapon.ActiveAmmo = 1;
                    weapon.Ammo = 9;
                    weapon.MaxAmmo = 10;
                    weapon.AmmoRegenTime = 800;

                    weapon.BuyValue = 500;
                    weapon.SellValue = 50;
                    break;
                }
                case WeaponEnum.Fire_Staff:
                {
                    // The fire staff sets no SoundEffect and uses mana instead of ammo. It starts
                    // full at 10 of 10, with its regen timer at 0.
                    weapon.WeaponType = WeaponType.Staff;
                    if (!noAI)
                    {
                        weapon.PrimaryWeaponAI = new StaffFireBallAI(weapon, player);
                        weapon.SecondaryWeaponAI = new StaffFireballsPortalAI(weapon, player);
                    }
                    weapon.SpriteOrigin = new Microsoft.Xna.Framework.Vector2(34, 146);
                    weapon.ItemEnum = Item.Fire_Staff;
                    weapon.WeaponSprite = new MonoGame.Extended.Sprites.Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Fire_Staff));
                    weapon.MaxMana = 10;
                    weapon.Mana = 10;
                    weapon.ManaRegenTime = 10000;
                    weapon.ManaRegenTimer = 0;
                    weapon.BaseDamage = 30;
                    weapon.Knockback = 500;

                    weapon.BuyValue = 2500;
                    weapon.SellValue = 125;
                    break;
                }
                case WeaponEnum.Stick:
                {
                    // Same setup as the iron sword, but weaker and priced at 0 both ways.
                    weapon.WeaponType = WeaponType.Sword;
                    if (!noAI)
                    {
                        weapon.PrimaryWeaponAI = new SwordSlashAI(weapon, player);
                        weapon.SecondaryWeaponAI = new SwordThrustAI(weapon, player);
                    }
                    weapon.SpriteOrigin = new Microsoft.Xna.Framework.Vector2(25, 152);
                    weapon.SoundEffect = SFX.Sword_swing;
                    weapon.ItemEnum = Item.Stick;
                    weapon.WeaponSprite = new MonoGame.Extended.Sprites.Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Stick));
                    weapon.BaseDamage = 10;
                    weapon.Knockback = 300;

                    weapon.BuyValue = 0;
                    weapon.SellValue = 0;
                    break;
                }
                case WeaponEnum.Crossbow:
                {
                    // The crossbow shoots the same Arrow projectile as the simple bow, but its
                    // secondary AI fires a grappling hook instead of adding arrows. Its ammo
                    // starts at 1 plus 7, which equals the maximum of 8.
                    weapon.WeaponType = WeaponType.Bow;
                    if (!noAI)
                    {
                        weapon.PrimaryWeaponAI = new CrossbowShootArrowAI(weapon, player);
                        weapon.SecondaryWeaponAI = new CrossbowShootGrapplingHookAI(weapon, player);
                    }
                    weapon.SpriteOrigin = new Microsoft.Xna.Framework.Vector2(25, 45);
                    weapon.SoundEffect = SFX.Crossbow;
                    weapon.ItemEnum = Item.Crossbow;
                    weapon.WeaponSprite = new MonoGame.Extended.Sprites.Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Crossbow));
                    weapon.BaseDamage = 25;
                    weapon.Knockback = 300;
                    weapon.Projectile = Projectile.Arrow;
                    weapon.ActiveAmmo = 1;
                    weapon.Ammo = 7;
                    weapon.MaxAmmo = 8;
                    weapon.AmmoRegenTime = 800;

                    weapon.BuyValue = 5000;
                    weapon.SellValue = 200;
                    break;
                }
                case WeaponEnum.Dwarven_axe:
                {
                    // The axe counts as a Sword type, and its secondary action is an EmptyAI.
                    weapon.WeaponType = WeaponType.Sword;
                    if (!noAI)
                    {
                        weapon.PrimaryWeaponAI = new AxeSlashAI(weapon, player);
                        weapon.SecondaryWeaponAI = new EmptyAI(weapon, player);
                    }
                    weapon.SpriteOrigin = new Microsoft.Xna.Framework.Vector2(44, 186);
                    weapon.SoundEffect = SFX.Sword_swing;
                    weapon.ItemEnum = Item.Dwarven_Axe;
                    weapon.WeaponSprite = new MonoGame.Extended.Sprites.Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Dwarven_axe));
                    weapon.BaseDamage = 15;
                    weapon.Knockback = 200;
                    // Passive effects are added outside the noAI check, so they apply even to
                    // weapons built without AIs.
                    weapon.PassiveEffects.Add(new BonusDefenseEffect(player, 3, true));

                    weapon.BuyValue = 3000;
                    weapon.SellValue = 200;
                    break;
                }
                case WeaponEnum.Mage_Crossbow:
                {
                    // Reuses the simple bow's shooting AI but fires MageCrossbowArrow.
                    // ProjectileOnDestroy turns that projectile into an explosion. Ammo starts at
                    // 1 plus 4, which equals the maximum of 5, and it has the longest regen time
                    // of the bows.
                    weapon.WeaponType = WeaponType.Bow;
                    if (!noAI)
                    {
                        weapon.PrimaryWeaponAI = new BowShootArrowAI(weapon, player);
                        weapon.SecondaryWeaponAI = new EmptyAI(weapon, player);
                    }
                    weapon.PassiveEffects.Add(new MageCrossbowBootsEffect(player));
                    weapon.SpriteOrigin = new Microsoft.Xna.Framework.Vector2(25, 67);
                    weapon.SoundEffect = SFX.Mage_crossbow;
                    weapon.ItemEnum = Item.Mage_Crossbow;
                    weapon.WeaponSprite = new MonoGame.Extended.Sprites.Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Mage_Crossbow));
                    weapon.BaseDamage = 30;
                    weapon.Knockback = 800;
                    weapon.Projectile = Projectile.MageCrossbowArrow;
                    weapon.ActiveAmmo = 1;
                    weapon.Ammo = 4;
                    weapon.MaxAmmo = 5;
                    weapon.AmmoRegenTime = 4000;

                    weapon.BuyValue = 10000;
                    weapon.SellValue = 500;
                    break;
                }
                case WeaponEnum.SnailHeart:
                {
                    // The snail heart is a Staff whose primary AI heals, with 10 passed to HealAI.
                    // It holds a single mana point that starts full.
                    weapon.WeaponType = WeaponType.Staff;
                    if (!noAI)
                    {
                        weapon.PrimaryWeaponAI = new HealAI(weapon, player, 10);
                        weapon.SecondaryWeaponAI = new EmptyAI(weapon, player);
                    }
                    weapon.SpriteOrigin = new Microsoft.Xna.Framework.Vector2(30, 25);
                    weapon.ItemEnum = Item.SnailHeart;
                    weapon.WeaponSprite = new MonoGame.Extended.Sprites.Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.SnailHeart));
                    weapon.MaxMana = 1;
                    weapon.Mana = 1;
                    weapon.ManaRegenTime = 25000;
                    weapon.ManaRegenTimer = 0;
                    // Unlike the other passive effects, this one is also handed the weapon itself.
                    weapon.PassiveEffects.Add(new SnailHeartEffect(player, weapon));

                    weapon.BuyValue = 1000;
                    weapon.SellValue = 500;
                    break;
                }
                case WeaponEnum.SnailHeartBroken:
                {
                    // The broken heart reverts to a plain Sword slash with the lowest damage and
                    // knockback of these cases.
                    weapon.WeaponType = WeaponType.Sword;
                    weapon.ItemEnum = Item.SnailHeartBroken;
                    if (!noAI)
                    {
                        weapon.PrimaryWeaponAI = new SwordSlashAI(weapon, player);
                        weapon.SecondaryWeaponAI = new EmptyAI(weapon, player);
                    }
                    weapon.SpriteOrigin = new Microsoft.Xna.Framework.Vector2(35, 60);
                    weapon.SoundEffect = SFX.Sword_swing;
                    weapon.WeaponSprite = new MonoGame.Extended.Sprites.Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.SnailHeartBroken));
                    weapon.BaseDamage = 5;
                    weapon.Knockback = 100;

                    weapon.BuyValue = 1000;
                    weapon.SellValue = 100;
                    break;
                }
            }
            // The depth is applied after the switch, so every weapon built by a case shares the
            // same draw depth.
            weapon.WeaponSprite.Depth = 0.505f;

            return weapon;
        }
    }
}
