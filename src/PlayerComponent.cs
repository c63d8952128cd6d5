using MonoGame.Extended.Entities.Components;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    /// <summary>
    /// Player stats and inventory. Each counter setter also pushes its new value to the game UI, so
    /// those counters must only be changed through the properties.
    /// </summary>
    public class PlayerComponent : HittableCreatureComponent
    {
        private int _silverKeys;
        private int _goldKeys;
        private int _money;
        private int _potions;
        private int _bombs;

        public bool IsDoingAttackAnimation { get; set; }
        public Weapon ActiveWeapon { get; set; }
        public Dictionary<int, Weapon> Weapons { get; set; }
        public int SilverKeys
        {
            get { return _silverKeys; }
            set
            {
                _silverKeys = value;
                GameUISystem.Instance.UpdateKeys(_silverKeys, _goldKeys);
            }
        }
        public int GoldKeys
        {
            get { return _goldKeys; }
            set
            {
                _goldKeys = value;
                GameUISystem.Instance.UpdateKeys(_silverKeys, _goldKeys);
            }
        }
        public int Money
        {
            get { return _money; }
            set
            {
                _money = value;
                GameUISystem.Instance.CoinsReal = _money;
            }
        }
        public int Potions
        {
            get { return _potions; }
            set
            {
                _potions = value;
                GameUISystem.Instance.UpdatePotions(_potions);
            }
        }
        public int Bombs
        {
            get { return _bombs; }
            set
            {
                _bombs = value;
                GameUISystem.Instance.UpdateBombs(_bombs);
            }
        }
        public bool IsBeingActor { get; set; } //set to true while somethings happens and
                                               //we should not be able to move
        public bool IsFemale { get; set; }
        public int Defense { get; set; }
        /// <summary>
        /// A currentHP of −1 is passed on to the base class, which means starting at
        /// full HP. Slots 2 and 3 start as dummy weapons, and only slot 1 holds a real one.
        /// </summary>
        public PlayerComponent(int maxHP, Entity playerEntity, int currentHP = -1)
            :base(maxHP, 0, currentHP)
        {
            Weapons = new Dictionary<int, Weapon>();
            IsDoingAttackAnimation = false;
            ActiveWeapon = WeaponFactory.CreateWeapon(WeaponEnum.Stick, playerEntity, false);
            Weapons.Add(1, ActiveWeapon);
            Weapons.Add(2, new Weapon(true));
            Weapons.Add(3, new Weapon(true));
            SilverKeys = 3;//for testing purposes
            GoldKeys = 0;//for testing purposes
            Money = 0;
            Potions = 0;
            Bombs = 0;
            Defense = 0;
            IsBeingActor = false;
        }

        public void GetHit(int damage, float knockback = 0)
        {
            //BugFix 1: second invulnerability check, becasue when an enemy appears on the same place where player is standing,
            //The actuall player touches the enemy component and occurs double hitting
            if (!Invulnerable && damage > 0)
            {
                // Defense subtracts a flat amount, and the result never goes below zero. For
                // example, 5 damage against 2 defense takes 3 HP, while 1 damage takes 0, but
                // still grants 1500 ms of invulnerability and knockback.
                int trueDamage = damage - Defense;
                if (trueDamage < 0)
                {
                    trueDamage = 0;
                }
                HP -= trueDamage;
                Invulnerable = true;
                InvulnerableTime = 1500;
                Entity.GetComponent<PhysicsComponent>().VelocityY = -600f;
                Entity.GetComponent<PhysicsComponent>().IsJumping = true;
                Entity.GetComponent<PhysicsComponent>().IsOnGround = false;

                //UI HP ICON update
                GameUISystem.Instance.UpdateHP(HP);

                //Text in World Hitting visual effect
                TextInWorldSystem.Instance.AddText(new TextInWorldObject
                    (trueDamage.ToString(), Entity.Position -
                  new Vector2(-20, 80), Color.Red, 1000));

                if (IsFemale)
                {
                    SoundManager.PlaySFX(SFX.Female_hit);
                }
                else
                {
                    SoundManager.PlaySFX(SFX.Male_hit);
                }

                //BUG_FIX - when someone hits you whilist you are using grappling hook, the grappling is stuck forever
                //in the middle of the screen
                GrapplingHookSystem.Instance.RemoveGrapplingPoint();
            }
        }

        public void GetHealed(int amount)
        {
            // HP is capped at MaxHP, but the text shows the full amount requested, not the amount
            // actually restored.
            HP += amount;
            if (HP > MaxHP)
            {
                HP = MaxHP;
            }

            //UI HP update
            GameUISystem.Instance.UpdateHP(HP);

            //Text in World healing visual effect
            TextInWorldSystem.Instance.AddText(new TextInWorldObject
                (amount.ToString(), Entity.Position -
              new Vector2(-20, 80), Color.LimeGreen, 1000));
        }

        /// <summary>
        /// Swapping in a new weapon has to end the old weapon's effects before starting the new
        /// one's. Effects tied to use only change if this slot is the active one. Always-on effects
        /// change for any slot. The slot must exist, or the lookup throws.
        /// </summary>
        public void PickupWeapon(int slot, Weapon newWeapon, bool skipSound = false)
        {
            //apply derease of bonuses
            if (ActiveWeapon == Weapons[slot])
            {
                foreach (var effect in ActiveWeapon.PassiveEffects)
                {
                    if (effect.OnlyWhileUsed)
                    {
                        effect.EndOfEffect();
                    }
                }

                ActiveWeapon = newWeapon;

                //apply increase of bonuses
                foreach (var effect in ActiveWeapon.PassiveEffects)
                {
                    if (effect.OnlyWhileUsed)
                    {
                        effect.StartOfEffect();
                    }
                }
            }

            foreach (var effect in Weapons[slot].PassiveEffects)
            {
                if (!effect.OnlyWhileUsed)
                {
                    effect.EndOfEffect();
                }
            }

            // The slot is replaced only after the old weapon's always-on effects have ended, so
            // those effects are never ended on the wrong weapon.
            Weapons[slot] = newWeapon;

            //apply increase of bonuses
            foreach (var effect in Weapons[slot].PassiveEffects)
            {
                if (!effect.OnlyWhileUsed)
                {
                    effect.StartOfEffect();
                }
            }

            GameUISystem.Instance.UpdateWeaponsIcons(this);

            if (!skipSound)
            {
                SoundManager.PlaySFX(SFX.Item_pickup);
            }

            PlayerData.UnlockWeapon(newWeapon.WeaponEnum);
        }

        public void SwitchWeapon(int slot)
        {
            // Dummy slots cannot be selected, so their effects are never started. The UI is still
            // told about the slot either way.
            if (!Weapons[slot].IsDummy) //BugFix: when you are able to go to the dummy weapon slot, you are pacifist
                                        //and you will lose move speed
            {
                //apply derease of bonuses
                foreach (var effect in ActiveWeapon.PassiveEffects)
                {
                    if (effect.OnlyWhileUsed)
                    {
                        effect.EndOfEffect();
                    }
                }

                ActiveWeapon = Weapons[slot];

                //apply increase of bonuses
                foreach (var effect in ActiveWeapon.PassiveEffects)
                {
                    if (effect.OnlyWhileUsed)
                    {
                        effect.StartOfEffect();
                    }
                }
            }
            else
            {
                SoundManager.PlaySFX(SFX.Fail);
            }

            GameUISystem.Instance.ChangeWeapon(slot, Weapons[slot]);
        }
    }
}
