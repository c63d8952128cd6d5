/*
 * Fills a WeaponInfoSystem with the display data for one weapon. The switch sets a text key, the
 * level, whether a passive replaces the secondary skill, and a quote offset. Skill sprites then
 * come from the content manager, looked up by the enum. Texts come from LanguagePack, using the
 * key alone and with the "_primary", "_secondary" and "_quote" suffixes.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    public class WeaponInfoService
    {
        public static void SetWeapon(WeaponInfoSystem system, WeaponEnum weapon)
        {
            // For an enum value without a case, name keeps this initial value. Level,
            // PassiveInsteadOfSecondary and QuoteOffset then keep whatever the system already
            // held.
            string name = ""; //for localisation
            // Each key must match LanguagePack entries exactly. For example, Fire_Staff looks up
            // "Fire_Staff", "Fire_Staff_primary", "Fire_Staff_secondary" and "Fire_Staff_quote".
            switch (weapon)
            {
                case WeaponEnum.Stick:
                    name = "Stick";
                    system.Level = 1;
                    system.PassiveInsteadOfSecondary = false;
                    system.QuoteOffset = new Vector2(0, 0);
                    break;
                case WeaponEnum.Iron_sword:
                    name = "Iron_sword";
                    system.Level = 1;
                    system.PassiveInsteadOfSecondary = false;
                    system.QuoteOffset = new Vector2(0, 0);
                    break;
                case WeaponEnum.Simple_bow:
                    name = "Simple_bow";
                    system.Level = 1;
                    system.PassiveInsteadOfSecondary = false;
                    system.QuoteOffset = new Vector2(0, 0);
                    break;
                case WeaponEnum.Fire_Staff:
                    name = "Fire_Staff";
                    system.Level = 1;
                    system.PassiveInsteadOfSecondary = false;
                    // Fire_Staff (x 240) and Crossbow (x 340) are the only cases with a non-zero
                    // QuoteOffset.
                    system.QuoteOffset = new Vector2(240, 0);
                    break;
                case WeaponEnum.Dwarven_axe:
                    name = "Dwarven_axe";
                    system.Level = 2;
                    // Dwarven_axe, SnailHeart and SnailHeartBroken set the passive flag. Levels
                    // across the listed cases run from 1 to 5.
                    system.PassiveInsteadOfSecondary = true;
                    system.QuoteOffset = new Vector2(0, 0);
                    break;
                case WeaponEnum.Crossbow:
                    name = "Crossbow";
                    system.Level = 2;
                    system.PassiveInsteadOfSecondary = false;
                    system.QuoteOffset = new Vector2(340, 0);
                    break;
                case WeaponEnum.Mage_Crossbow:
                    name = "Mage_Crossbow";
                    system.Level = 3;
                    system.PassiveInsteadOfSecondary = false;
                    system.QuoteOffset = new Vector2(0, 0);
                    break;
                case WeaponEnum.SnailHeart:
                    name = "SnailHeart";
                    system.Level = 5;
                    system.PassiveInsteadOfSecondary = true;
                    system.QuoteOffset = new Vector2(0, 0);
                    break;
                case WeaponEnum.SnailHeartBroken:
                    name = "SnailHeartBroken";
                    system.Level = 5;
                    system.PassiveInsteadOfSecondary = true;
                    system.QuoteOffset = new Vector2(0, 0);
                    break;
            }

            // Images are fetched by the enum rather than the text key, so they are set even for
            // values the switch does not list.
            system.PrimaryImage = new Sprite(GameMain.Instance.ContentManager.GetPrimarySkillImage(weapon));
            system.SecondaryImage = new Sprite(GameMain.Instance.ContentManager.GetSecondarySkillImage(weapon));
            system.WeaponName = LanguagePack.Instance[name];
            system.PrimaryDescription = LanguagePack.Instance[name + "_primary"];
            system.SecondaryDescription = LanguagePack.Instance[name + "_secondary"];
            system.Quote = LanguagePack.Instance[name + "_quote"];
        }
    }
}
