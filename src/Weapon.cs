/*
 * Holds a weapon's stats, sprite, projectile, AI hooks and shop values. Assigning ActiveAmmo,
 * Ammo, Mana or ManaRegenTimer also pushes the new value to GameUISystem.Instance. Those setters
 * therefore need the UI singleton to exist, and they refresh the HUD on every write.
 */
using System.Collections.Generic;
using MonoGame.Extended.Sprites;
using Microsoft.Xna.Framework;

namespace talvoVan
{
    public class Weapon
    {
        /// <summary>
        /// Backing fields for the properties whose setters notify the UI.
        /// </summary>
        private int _activeAmmo, _ammo, _mana, _manaRegenTimer;

        public WeaponType WeaponType { get; set; }
        public Item ItemEnum { get; set; }
        public bool IsDummy { get; set; }
        public Sprite WeaponSprite { get; set; }
        public int BaseDamage { get; set; }
        public int Knockback { get; set; }
        public Projectile Projectile { get; set; }
        public int ActiveAmmo { get => _activeAmmo; 
            set
            {
                _activeAmmo = value;
                GameUISystem.Instance.UpdateBullets(this);
            }
        }
        public int Ammo
        {
            get => _ammo;
            set
            {
                _ammo = value;
                GameUISystem.Instance.UpdateBullets(this);
            }
        }
        public int MaxAmmo { get; set; }
        public int AmmoRegenTime { get; set; }
        public int AmmoRegenTimer { get; set; }
        public int Mana
        {
            get => _mana;
            set
            {
                _mana = value;
                // The bar receives the current MaxMana, so set MaxMana before Mana or the bar
                // receives the old maximum.
                GameUISystem.Instance.UpdateManaBar(_mana, MaxMana, this);
            }
        }
        public int MaxMana { get; set; }
        public int ManaRegenTime { get; set; }
        public int ManaRegenTimer
        {
            get => _manaRegenTimer;
            set
            {
                _manaRegenTimer = value;
                // This setter likewise passes ManaRegenTime as it is at assignment, so set that
                // value first.
                GameUISystem.Instance.UpdateManaLoadBar(_manaRegenTimer, ManaRegenTime, this);
            }
        }
        public WeaponAI PrimaryWeaponAI { get; set; }
        public WeaponAI SecondaryWeaponAI { get; set; }
        public WeaponEnum WeaponEnum { get; set; }
        public List<PassiveEffect> PassiveEffects { get; set; }
        public Vector2 SpriteOrigin { get; set; }
        public SFX SoundEffect { get; set; }
        public int SellValue { get; set; }
        public int BuyValue { get; set; }

        public Weapon(bool isDummy = false)
        {
            IsDummy = isDummy;
            // The list starts empty so effects can be added without a null check. The constructor
            // sets none of the UI-backed values, so creating a weapon sends nothing to the UI.
            PassiveEffects = new List<PassiveEffect>();
        }
    }
}
