/*
 * Keeps and draws the game's on-screen HUD: a four-block health bar, an energy bar that can switch
 * to mana bars, three weapon slots, potion and bomb counters, gold and silver key counters, an
 * animated coin counter, an arrow strip and a boss health bar. The constructor stores itself in
 * the static Instance and sets flags and counter strings, but every sprite is built only in
 * Initialize. Initialize therefore has to run before any Update method or Draw is called. Game
 * code pushes values in through the Update methods, ChangeWeapon and the coin properties, and Draw
 * renders whichever groups have their visibility flag set. Positions come from the screen size and
 * UIScale when the sprites are built.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Sprites;
using System.Collections.Generic;

namespace talvoVan
{
    public class GameUISystem
    {
        /// <summary>
        /// Set by the constructor to the newest instance, so creating a second GameUISystem
        /// replaces the one other code reaches through this property.
        /// </summary>
        public static GameUISystem Instance { get; set; }

        public bool SilverKeyVisible { get; set; }
        public bool GoldKeyVisible { get; set; }
        public bool EnergyBarVisible { get; set; }
        public bool HealthBarVisible { get; set; }
        public bool WeaponsVisible { get; set; }
        public bool PotionsVisible { get; set; }
        public bool BombsVisible { get; set; }
        public bool CoinsGUIVisible { get; set; }

        private Sprite HPBarBackground;
        private Sprite HPBarBlock_1;
        private Sprite HPBarBlock_2;
        private Sprite HPBarBlock_3;
        private Sprite HPBarBlock_4;

        private Sprite EnergyBarBackground;
        private Sprite EnergyBarFill;
        private Sprite ManaBarFill;
        private Sprite ManaLoadBarFill;
        private Sprite EnergyBarCover;

        private Sprite Weapon1Background;
        private Sprite Weapon2Background;
        private Sprite Weapon3Background;
        private Sprite PotionsBackground;
        private Sprite BombsBackground;
        private Sprite Weapon1;
        private Sprite Weapon2;
        private Sprite Weapon3;
        private Sprite Potion;
        private Sprite Bomb;

        private Sprite KeyGoldBackground;
        private Sprite KeyGold;
        private Sprite KeySilverBackground;
        private Sprite KeySilver;
        private Sprite ArrowsBackground;
        /// <summary>
        /// Arrow sprites shown in the strip over ArrowsBackground; UpdateBullets clears and
        /// rebuilds it, and Draw draws it whatever the group flags are.
        /// </summary>
        private List<Sprite> Bullets;

        /// <summary>
        /// Counter texts as drawn; the Update methods overwrite them with the integer's ToString,
        /// and each starts as "50" until the first update.
        /// </summary>
        private string KeyGoldString;
        private string KeySilverString;
        private string PotionString;
        private string BombString;

        /// <summary>
        /// Multiplier used for most HUD offsets and sprite scales; it is read when Initialize and
        /// the bar updates run, so positions already set by Initialize keep the value it had then.
        /// </summary>
        public Vector2 UIScale = new Vector2(1.5f, 1.5f);

        private ContentManager _content;
        /// <summary>
        /// The weapon last passed to ChangeWeapon that was not a dummy; UpdateManaBar,
        /// UpdateManaLoadBar and UpdateBullets ignore calls for any other weapon.
        /// </summary>
        private Weapon _activeWeapon;
        private bool _isLobbyMap;

        private Color _coinsColor;
        private string _coinsString;
        /// <summary>
        /// Coin total the counter moves toward; Draw changes CoinsVisible a step per call until it
        /// equals this value.
        /// </summary>
        public int CoinsReal { get; set; }
        /// <summary>
        /// The setter also swaps the coin icon and text colour through setLobbyMap, so assign this
        /// property rather than the field.
        /// </summary>
        public bool IsLobbyMap
        {
            get
            {
                return _isLobbyMap;
            }

            set
            {
                setLobbyMap(value);
            }
        }
        /// <summary>
        /// Coin total currently shown, changed only gradually by Draw; it starts at 0, so with
        /// CoinsReal at 100 the counter counts up after construction.
        /// </summary>
        public int CoinsVisible { get; set; }
        private Sprite _coinsIcon;

        private Sprite _bossHPBar;
        private Sprite _bossHPBackground;
        private Sprite _bossHPBlackOverBar;
        public bool BossHPVisible { get; set; }

        /// <summary>
        /// Setting IsLobbyMap runs setLobbyMap, which reads GameMain.Instance's content manager and
        /// screen width, so GameMain.Instance must exist before this constructor runs.
        /// </summary>
        public GameUISystem()
        {
            KeyGoldString = "50";
            KeySilverString = "50";
            BombString = "50";
            PotionString = "50";
            Bullets = new List<Sprite>();
            Instance = this;
            SilverKeyVisible = true;
            GoldKeyVisible = true;
            EnergyBarVisible = true;
            HealthBarVisible = true;
            WeaponsVisible = true;
            PotionsVisible = true;
            BombsVisible = true;
            CoinsGUIVisible = true;
            IsLobbyMap = false;
            CoinsReal = 100;
            BossHPVisible = false;
        }

        /// <summary>
        /// Builds every HUD sprite from GameMain's content manager and lays them out from the
        /// screen size and UIScale; many positions are taken from sprites built earlier in this
        /// method, so the order of the blocks matters.
        /// </summary>
        public void Initialize()
        {
            _content = GameMain.Instance.ContentManager;

            HPBarBackground = new Sprite(_content.GetHPBackground());
            HPBarBackground.Origin = new Vector2(0, 0);
            HPBarBackground.Position = new Vector2(15, 10);
            HPBarBackground.Scale = UIScale;

            HPBarBlock_1 = new Sprite(_content.GetHPBlock());
            HPBarBlock_1.Origin = new Vector2(0, 0);
            // Blocks sit 3 units in from the background's corner; with UIScale 1.5 that is 4.5
            // pixels, so block 1 starts at (19.5, 14.5).
            HPBarBlock_1.Position = HPBarBackground.Position + new Vector2(3, 3) * UIScale;
            HPBarBlock_1.Scale = UIScale;

            HPBarBlock_2 = new Sprite(_content.GetHPBlock());
            HPBarBlock_2.Origin = new Vector2(0, 0);
            // Block k is moved right by k block widths in scaled pixels; for a block 10 pixels
            // wide, block 2 starts 15 pixels right of block 1 and block 4 starts 45 pixels right
            // of it.
            HPBarBlock_2.Position = HPBarBackground.Position + new Vector2(3, 3) * UIScale + new Vector2(HPBarBlock_1.TextureRegion.Width, 0) * 1 * UIScale;
            HPBarBlock_2.Scale = UIScale;

            HPBarBlock_3 = new Sprite(_content.GetHPBlock());
            HPBarBlock_3.Origin = new Vector2(0, 0);
            HPBarBlock_3.Position = HPBarBackground.Position + new Vector2(3, 3) * UIScale + new Vector2(HPBarBlock_1.TextureRegion.Width, 0) * 2 * UIScale;
            HPBarBlock_3.Scale = UIScale;

            HPBarBlock_4 = new Sprite(_content.GetHPBlock());
            HPBarBlock_4.Origin = new Vector2(0, 0);
            HPBarBlock_4.Position = HPBarBackground.Position + new Vector2(3, 3) * UIScale + new Vector2(HPBarBlock_1.TextureRegion.Width, 0) * 3 * UIScale;
            HPBarBlock_4.Scale = UIScale;


            EnergyBarBackground = new Sprite(_content.GetEnergyBarBackground());
            EnergyBarBackground.Origin = new Vector2(0, 0);
            // The energy bar goes 5 units right of the HP background and 5 units below its bottom,
            // scaled by UIScale.
            EnergyBarBackground.Position = HPBarBackground.Position + new Vector2(5, HPBarBackground.TextureRegion.Height + 5) * UIScale;
            EnergyBarBackground.Scale = UIScale;

            EnergyBarFill = new Sprite(_content.GetEnergyBarFill());
            EnergyBarFill.Origin = new Vector2(0, 0);
            EnergyBarFill.Position = EnergyBarBackground.Position;
            EnergyBarFill.Scale = UIScale;

            // Energy, mana and mana-load fills use the same texture at the same spot and differ
            // only by colour; ChangeWeapon picks which ones show through IsVisible.
            ManaBarFill = new Sprite(_content.GetEnergyBarFill());
            ManaBarFill.Origin = new Vector2(0, 0);
            ManaBarFill.Position = EnergyBarBackground.Position;
            ManaBarFill.Scale = UIScale;
            ManaBarFill.Color = new Color(0, 114, 255);

            ManaLoadBarFill = new Sprite(_content.GetEnergyBarFill());
            ManaLoadBarFill.Origin = new Vector2(0, 0);
            ManaLoadBarFill.Position = EnergyBarBackground.Position;
            ManaLoadBarFill.Scale = UIScale;
            ManaLoadBarFill.Color = new Color(1, 40, 88);

            EnergyBarCover = new Sprite(_content.GetEnergyBarCover());
            EnergyBarCover.Origin = new Vector2(0, 0);
            // The cover is placed 3 scaled units up and left of the bar, so it frames the fills
            // drawn under it.
            EnergyBarCover.Position = EnergyBarBackground.Position - new Vector2(3, 3) * UIScale;
            EnergyBarCover.Scale = UIScale;

            // Frame 0 of the weapon slot sheet is the unselected look; ChangeWeapon switches the
            // selected slot to frame 1.
            Weapon1Background = new Sprite((_content.GetWeaponSlot()).Texture);
            Weapon1Background.TextureRegion = (_content.GetWeaponSlot())[0];
            Weapon1Background.Origin = new Vector2(0, 0);
            // Slots sit 15 pixels from the left and 37 scaled units above the bottom edge; at
            // UIScale 1.5 the top edge is ScreenHeight - 55.5.
            Weapon1Background.Position = new Vector2(15, GameMain.Instance.ScreenHeight - 32 * UIScale.Y - 5 * UIScale.Y);
            Weapon1Background.Scale = UIScale;

            Weapon2Background = new Sprite((_content.GetWeaponSlot()).Texture);
            Weapon2Background.TextureRegion = (_content.GetWeaponSlot())[0];
            Weapon2Background.Origin = new Vector2(0, 0);
            // Slots are 42 units apart, so at UIScale 1.5 each one starts 63 pixels right of the
            // one before; potions take slot index 3 and bombs index 4.
            Weapon2Background.Position = Weapon1Background.Position + new Vector2(42, 0) * 1 * UIScale;
            Weapon2Background.Scale = UIScale;

            Weapon3Background = new Sprite((_content.GetWeaponSlot()).Texture);
            Weapon3Background.TextureRegion = (_content.GetWeaponSlot())[0];
            Weapon3Background.Origin = new Vector2(0, 0);
            Weapon3Background.Position = Weapon1Background.Position + new Vector2(42, 0) * 2 * UIScale;
            Weapon3Background.Scale = UIScale;

            PotionsBackground = new Sprite((_content.GetWeaponSlot()).Texture);
            PotionsBackground.TextureRegion = (_content.GetWeaponSlot())[0];
            PotionsBackground.Origin = new Vector2(0, 0);
            PotionsBackground.Position = Weapon1Background.Position + new Vector2(42, 0) * 3 * UIScale;
            PotionsBackground.Scale = UIScale;

            BombsBackground = new Sprite((_content.GetWeaponSlot()).Texture);
            BombsBackground.TextureRegion = (_content.GetWeaponSlot())[0];
            BombsBackground.Origin = new Vector2(0, 0);
            BombsBackground.Position = Weapon1Background.Position + new Vector2(42, 0) * 4 * UIScale;
            BombsBackground.Scale = UIScale;

            Potion = new Sprite(_content.GetItem(Item.Health_potion).Texture);
            Potion.Scale = new Vector2(0.4f, 0.4f);
            // Item icons are placed at the slot's scaled center and drawn at a fixed 0.4 scale
            // that does not follow UIScale.
            Potion.Position = PotionsBackground.Position + new Vector2(PotionsBackground.TextureRegion.Width / 2, PotionsBackground.TextureRegion.Height / 2) * UIScale;

            Bomb = new Sprite(_content.GetProjectile(Projectile.Bomb).Texture);
            Bomb.TextureRegion = _content.GetProjectile(Projectile.Bomb)[0];
            Bomb.Scale = new Vector2(0.4f, 0.4f);
            Bomb.Position = BombsBackground.Position + new Vector2(BombsBackground.TextureRegion.Width / 2, BombsBackground.TextureRegion.Height / 2) * UIScale;


            KeyGoldBackground = new Sprite(_content.GetItemSlot());
            KeyGoldBackground.Origin = new Vector2(0, 0);
            // The gold key slot's left edge is 42 scaled units from the right edge, which at 1.5
            // is ScreenWidth - 63, and 10 pixels from the top.
            KeyGoldBackground.Position = new Vector2(GameMain.Instance.ScreenWidth - 32 * UIScale.X - 10 * UIScale.X, 10);
            KeyGoldBackground.Scale = UIScale;

            KeySilverBackground = new Sprite(_content.GetItemSlot());
            KeySilverBackground.Origin = new Vector2(0, 0);
            // The silver slot is one more 42-unit step to the left of the gold slot.
            KeySilverBackground.Position = KeyGoldBackground.Position - new Vector2(32 * UIScale.X + 10 * UIScale.X, 0);
            KeySilverBackground.Scale = UIScale;

            KeyGold = new Sprite(_content.GetItem(Item.Key_gold).Texture);
            KeyGold.Scale = new Vector2(0.5f, 0.5f);
            KeyGold.Position = KeyGoldBackground.Position + new Vector2(KeyGoldBackground.TextureRegion.Width / 2, KeyGoldBackground.TextureRegion.Height / 2) * UIScale;

            KeySilver = new Sprite(_content.GetItem(Item.Key_silver).Texture);
            KeySilver.Scale = new Vector2(0.5f, 0.5f);
            KeySilver.Position = KeySilverBackground.Position + new Vector2(KeySilverBackground.TextureRegion.Width / 2, KeySilverBackground.TextureRegion.Height / 2) * UIScale;

            ArrowsBackground = new Sprite(_content.GetArrowBarBackground());
            ArrowsBackground.Scale = UIScale;
            ArrowsBackground.Origin = new Vector2(0, 0);
            // The arrow strip's top edge is 70 scaled units above the bottom edge, which at 1.5 is
            // ScreenHeight - 105, so it sits above the weapon slots.
            ArrowsBackground.Position = new Vector2(15, GameMain.Instance.ScreenHeight - 70 * UIScale.Y);

            _bossHPBackground = new Sprite(_content.GetBossHPBackground());
            // The boss bar is centered horizontally and 110 pixels above the bottom; it does not
            // use UIScale.
            _bossHPBackground.Position = new Vector2(GameMain.Instance.ScreenWidth / 2, GameMain.Instance.ScreenHeight - 110);

            _bossHPBar = new Sprite(_content.GetBossHPBar());
            _bossHPBar.Position = _bossHPBackground.Position;

            _bossHPBlackOverBar = new Sprite(_content.GetBlackSquare());
            _bossHPBlackOverBar.Origin = new Vector2(64, 32);
            // The black overlay starts with zero width, so at full boss HP nothing of it shows;
            // UpdateBossHP widens it as HP drops.
            _bossHPBlackOverBar.Scale = new Vector2(0, 0.390625f);
            _bossHPBlackOverBar.Position = _bossHPBar.Position + new Vector2(246, 0);

            // Starts the energy fill at zero width; the call must come after EnergyBarFill is
            // built.
            UpdateEnergyBar(0, 1);
        }

        /// <summary>
        /// Splits hpValue into four 25-point blocks: blocks below the current one are opaque,
        /// blocks above are hidden, and the current block's alpha is (hpValue % 25) * 4 / 100, so
        /// hpValue 60 gives blocks 1 and 2 at 1, block 3 at 0.4 and block 4 at 0.
        /// </summary>
        public void UpdateHP(int hpValue)
        {
            int realValue = hpValue % 25;
            // 100 is handled on its own because 100 % 25 is 0 and the ≥75 branch would hide the
            // fourth block.
            if (hpValue == 100)
            {
                HPBarBlock_1.Alpha = 1;
                HPBarBlock_2.Alpha = 1;
                HPBarBlock_3.Alpha = 1;
                HPBarBlock_4.Alpha = 1;
            }
            else if (hpValue >= 75)
            {
                HPBarBlock_1.Alpha = 1;
                HPBarBlock_2.Alpha = 1;
                HPBarBlock_3.Alpha = 1;
                HPBarBlock_4.Alpha = realValue * 4 / 100f;
            }
            else if (hpValue >= 50)
            {
                HPBarBlock_1.Alpha = 1;
                HPBarBlock_2.Alpha = 1;
                HPBarBlock_3.Alpha = realValue * 4 / 100f;
                HPBarBlock_4.Alpha = 0;
            }
            else if (hpValue >= 25)
            {
                HPBarBlock_1.Alpha = 1;
                HPBarBlock_2.Alpha = realValue * 4 / 100f;
                HPBarBlock_3.Alpha = 0;
                HPBarBlock_4.Alpha = 0;
            }
            else
            {
                HPBarBlock_1.Alpha = realValue * 4 / 100f;
                HPBarBlock_2.Alpha = 0;
                HPBarBlock_3.Alpha = 0;
                HPBarBlock_4.Alpha = 0;
            }
        }

        /// <summary>
        /// Only the stored strings change here; Draw shows the new counts on the next frame.
        /// </summary>
        public void UpdateKeys(int silver, int gold)
        {
            KeySilverString = silver.ToString();
            KeyGoldString = gold.ToString();
        }

        public void UpdateBombs(int bombs)
        {
            BombString = bombs.ToString();
        }

        public void UpdatePotions(int potions)
        {
            PotionString = potions.ToString();
        }

        /// <summary>
        /// Scales the fill's width by current/max, so 30 of 120 gives a width factor of 0.25 times
        /// UIScale.X, while the height stays at UIScale.Y.
        /// </summary>
        public void UpdateEnergyBar(int currentAmount, int maxAmount)
        {
            EnergyBarFill.Scale = new Vector2((float)currentAmount/ (float)maxAmount, 1) * UIScale;
        }

        /// <summary>
        /// The update is dropped unless the weapon is the one made active by ChangeWeapon, so a
        /// staff not in hand cannot move the bar.
        /// </summary>
        public void UpdateManaBar(int currentAmount, int maxAmount, Weapon weapon)
        {
            if(weapon == _activeWeapon)
            {
                ManaBarFill.Scale = new Vector2((float)currentAmount / (float)maxAmount, 1) * UIScale;
            }
        }

        /// <summary>
        /// Works the same way as UpdateManaBar but sets the darker overlay fill; ChangeWeapon feeds
        /// it the weapon's regen timer and regen time.
        /// </summary>
        public void UpdateManaLoadBar(int currentAmount, int maxAmount, Weapon weapon)
        {
            if(weapon == _activeWeapon)
            {
                ManaLoadBarFill.Scale = new Vector2((float)currentAmount / (float)maxAmount, 1) * UIScale;
            }
        }

        /// <summary>
        /// Rebuilds the icon for each weapon slot 1 to 3 that holds a non-dummy weapon, using the
        /// whole texture behind that weapon's sprite region; slots holding a dummy keep their
        /// earlier icon, if any.
        /// </summary>
        public void UpdateWeaponsIcons(PlayerComponent playerComponent)
        {
            if(!playerComponent.Weapons[1].IsDummy)
            {
                Weapon1 = new Sprite(playerComponent.Weapons[1].WeaponSprite.TextureRegion.Texture);
                // Scales the icon so it renders 20 units square before UIScale; a 64-pixel-wide
                // texture gives 20/64 × 1.5 = 0.46875, about 30 pixels wide.
                Weapon1.Scale = new Vector2(20.0f / Weapon1.TextureRegion.Width, 20.0f / Weapon1.TextureRegion.Height) * UIScale;
                Weapon1.Position = Weapon1Background.Position + new Vector2(Weapon1Background.TextureRegion.Width / 2, Weapon1Background.TextureRegion.Height / 2) * UIScale;
            }
            if(!playerComponent.Weapons[2].IsDummy)
            {
                Weapon2 = new Sprite(playerComponent.Weapons[2].WeaponSprite.TextureRegion.Texture);
                Weapon2.Scale = new Vector2(20.0f / Weapon2.TextureRegion.Width, 20.0f / Weapon2.TextureRegion.Height) * UIScale;
                Weapon2.Position = Weapon2Background.Position + new Vector2(Weapon2Background.TextureRegion.Width / 2, Weapon2Background.TextureRegion.Height / 2) * UIScale;
            }
            if (!playerComponent.Weapons[3].IsDummy)
            {
                Weapon3 = new Sprite(playerComponent.Weapons[3].WeaponSprite.TextureRegion.Texture);
                Weapon3.Scale = new Vector2(20.0f / Weapon3.TextureRegion.Width, 20.0f / Weapon3.TextureRegion.Height) * UIScale;
                Weapon3.Position = Weapon3Background.Position + new Vector2(Weapon3Background.TextureRegion.Width / 2, Weapon3Background.TextureRegion.Height / 2) * UIScale;
            }
        }

        /// <summary>
        /// Dummy weapons are ignored completely, so neither the bar mode nor the slot frames change
        /// for them.
        /// </summary>
        public void ChangeWeapon(int weaponSlot, Weapon weapon)
        {
            if(!weapon.IsDummy)
            {
                // This must be set before the switch, because UpdateBullets, UpdateManaBar and
                // UpdateManaLoadBar do nothing unless the weapon matches _activeWeapon.
                _activeWeapon = weapon;
                switch (weapon.WeaponType)
                {
                    // Sword and bow show the energy fill and hide both mana fills; only the bow
                    // also shows the arrow strip and arrow sprites.
                    case WeaponType.Sword:
                        ManaBarFill.IsVisible = false;
                        ManaLoadBarFill.IsVisible = false;
                        EnergyBarFill.IsVisible = true;
                        ArrowsBackground.IsVisible = false;
                        foreach(Sprite sprite in Bullets)
                        {
                            sprite.IsVisible = false;
                        }
                        break;
                    case WeaponType.Bow:
                        ManaBarFill.IsVisible = false;
                        ManaLoadBarFill.IsVisible = false;
                        EnergyBarFill.IsVisible = true;
                        ArrowsBackground.IsVisible = true;
                        foreach (Sprite sprite in Bullets)
                        {
                            sprite.IsVisible = true;
                        }
                        // Builds the arrow sprites again for this bow, replacing the list whose
                        // old entries were just made visible.
                        UpdateBullets(weapon);
                        break;
                    // Staff swaps the energy fill for the two mana fills and loads both fills from
                    // the weapon's current mana and regen values.
                    case WeaponType.Staff:
                        ManaBarFill.IsVisible = true;
                        ManaLoadBarFill.IsVisible = true;
                        EnergyBarFill.IsVisible = false;
                        ArrowsBackground.IsVisible = false;
                        foreach (Sprite sprite in Bullets)
                        {
                            sprite.IsVisible = false;
                        }
                        UpdateManaBar(weapon.Mana, weapon.MaxMana, weapon);
                        UpdateManaLoadBar(weapon.ManaRegenTimer, weapon.ManaRegenTime, weapon);
                        break;
                    default:
                        break;
                }
                // Marks the given slot with frame 1 and the other two with frame 0; a slot number
                // outside 1 to 3 leaves all three frames unchanged.
                switch (weaponSlot)
                {
                    case 1:
                        Weapon1Background.TextureRegion = (_content.GetWeaponSlot())[1];
                        Weapon2Background.TextureRegion = (_content.GetWeaponSlot())[0];
                        Weapon3Background.TextureRegion = (_content.GetWeaponSlot())[0];
                        break;
                    case 2:

                        Weapon1Background.TextureRegion = (_content.GetWeaponSlot())[0];
                        Weapon2Background.TextureRegion = (_content.GetWeaponSlot())[1];
                        Weapon3Background.TextureRegion = (_content.GetWeaponSlot())[0];
                        break;
                    case 3:
                        Weapon1Background.TextureRegion = (_content.GetWeaponSlot())[0];
                        Weapon2Background.TextureRegion = (_content.GetWeaponSlot())[0];
                        Weapon3Background.TextureRegion = (_content.GetWeaponSlot())[1];
                        break;
                }
            }
        }

        /// <summary>
        /// Only runs for the active bow: it clears the list, then adds one sprite per ActiveAmmo
        /// tinted red, followed by one untinted sprite per Ammo, all in a single row.
        /// </summary>
        public void UpdateBullets(Weapon weapon)
        {
            if(weapon.WeaponType == WeaponType.Bow && weapon == _activeWeapon)
            {
                Bullets.Clear();
                int shotArrows = 0;
                for (int i = 0; i < weapon.ActiveAmmo; i++)
                {
                    Sprite bullet = new Sprite(_content.GetProjectile(weapon.Projectile).Texture);
                    bullet.TextureRegion = _content.GetProjectile(weapon.Projectile)[0];
                    bullet.Color = new Color(255, 0, 0);
                    bullet.Scale = new Vector2(0.5f);
                    // Each arrow is shifted right by its index times a quarter of the projectile
                    // width plus 5, scaled by UIScale; for a 32-pixel frame the step is (8 + 5) ×
                    // 1.5 = 19.5 pixels.
                    bullet.Position = ArrowsBackground.Position + new Vector2(shotArrows * (bullet.TextureRegion.Width * 0.25f + 5), ArrowsBackground.TextureRegion.Height / 2) * UIScale;
                    shotArrows++;
                    Bullets.Add(bullet);
                }
                for (int i = 0; i < weapon.Ammo; i++)
                {
                    Sprite bullet = new Sprite(_content.GetProjectile(weapon.Projectile).Texture);
                    bullet.TextureRegion = _content.GetProjectile(weapon.Projectile)[0];
                    bullet.Scale = new Vector2(0.5f);
                    bullet.Position = ArrowsBackground.Position + new Vector2(shotArrows * (bullet.TextureRegion.Width * 0.25f + 5), ArrowsBackground.TextureRegion.Height / 2) * UIScale;
                    shotArrows++;
                    Bullets.Add(bullet);
                }
            }
        }

        /// <summary>
        /// Draws each enabled group in a fixed order, so later groups cover earlier ones where they
        /// overlap; the fills inside a group show or hide through the IsVisible flags set by
        /// ChangeWeapon.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {

            if (HealthBarVisible)
            {
                HPBarBackground.Draw(spriteBatch);
                HPBarBlock_1.Draw(spriteBatch);
                HPBarBlock_2.Draw(spriteBatch);
                HPBarBlock_3.Draw(spriteBatch);
                HPBarBlock_4.Draw(spriteBatch);
            }

            if (EnergyBarVisible)
            {
                EnergyBarBackground.Draw(spriteBatch);
                EnergyBarFill.Draw(spriteBatch);
                // All three fills are drawn here and rely on IsVisible to show only the energy
                // fill or the two mana fills.
                ManaBarFill.Draw(spriteBatch);
                ManaLoadBarFill.Draw(spriteBatch);
                EnergyBarCover.Draw(spriteBatch);
            }

            if (WeaponsVisible)
            {
                Weapon1Background.Draw(spriteBatch);
                Weapon2Background.Draw(spriteBatch);
                Weapon3Background.Draw(spriteBatch);

                if (Weapon1 != null)
                    Weapon1.Draw(spriteBatch);
                if (Weapon2 != null)
                    Weapon2.Draw(spriteBatch);
                if (Weapon3 != null)
                    Weapon3.Draw(spriteBatch);
            }

            if (PotionsVisible)
            {
                PotionsBackground.Draw(spriteBatch);
                Potion.Draw(spriteBatch);
                // Moves the count 8 pixels left for each character from a starting offset of +8,
                // so "50" starts 8 pixels left of and 5 pixels below the icon position.
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(), PotionString, Potion.Position + new Vector2(8 - PotionString.Length * 8 , 5), Color.Yellow);

            }

            if (BombsVisible)
            {
                BombsBackground.Draw(spriteBatch);
                Bomb.Draw(spriteBatch);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(), BombString, Bomb.Position + new Vector2(8 - BombString.Length * 8  , 5), Color.Yellow);
            }

            if (SilverKeyVisible)
            {
                KeySilverBackground.Draw(spriteBatch);
                KeySilver.Draw(spriteBatch);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(), KeySilverString, KeySilver.Position + new Vector2(8 - KeySilverString.Length * 8  , 5), Color.Navy);
            }

            if (GoldKeyVisible)
            {
                KeyGoldBackground.Draw(spriteBatch);
                KeyGold.Draw(spriteBatch);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(), KeyGoldString, KeyGold.Position + new Vector2(8 - KeyGoldString.Length * 8  , 5), Color.Navy);
            }

            if (CoinsGUIVisible)
            {
                _coinsIcon.Draw(spriteBatch);

                // Moves the shown total one step toward CoinsReal on each Draw: +1 per frame, +10
                // more while the gap is over 100, and +100 more while it is over 1000. A gap of
                // 5000 closes by 111 in one frame, and the step never passes the target because
                // the final +1 only runs when the gap is at least 1.
                if (CoinsVisible < CoinsReal)
                {
                    if ((CoinsReal - CoinsVisible) > 1000)
                    {
                        CoinsVisible += 100;
                    }
                    if ((CoinsReal - CoinsVisible) > 100)
                    {
                        CoinsVisible += 10;
                    }
                    CoinsVisible += 1;
                    buildCoinsString();
                }
                // Counts down with the same steps when the real total has dropped; the string is
                // rebuilt only on frames where the value changed.
                if (CoinsVisible > CoinsReal)
                {
                    if ((CoinsVisible - CoinsReal) > 1000)
                    {
                        CoinsVisible -= 100;
                    }
                    if ((CoinsVisible - CoinsReal) > 100)
                    {
                        CoinsVisible -= 10;
                    }
                    CoinsVisible -= 1;
                    buildCoinsString();
                }

                SpriteFont font = GameMain.Instance.ContentManager.GetInGameFont();
                // The text is drawn four times in black, 3 pixels off in each direction, and then
                // once in the coin colour on top, which gives it an outline.
                spriteBatch.DrawString(font, _coinsString, new Vector2(GameMain.Instance.ScreenWidth - 90f, 88f) + new Vector2(3, 0), Color.Black);
                spriteBatch.DrawString(font, _coinsString, new Vector2(GameMain.Instance.ScreenWidth - 90f, 88f) + new Vector2(-3, 0), Color.Black);
                spriteBatch.DrawString(font, _coinsString, new Vector2(GameMain.Instance.ScreenWidth - 90f, 88f) + new Vector2(0, 3), Color.Black);
                spriteBatch.DrawString(font, _coinsString, new Vector2(GameMain.Instance.ScreenWidth - 90f, 88f) + new Vector2(0, -3), Color.Black);
                spriteBatch.DrawString(font, _coinsString, new Vector2(GameMain.Instance.ScreenWidth - 90f, 88f), _coinsColor);
            }

            foreach (Sprite sprite in Bullets)
            {
                sprite.Draw(spriteBatch);
            }

            // Drawn last, so the boss bar sits over every other HUD element.
            if (BossHPVisible)
            {
                _bossHPBackground.Draw(spriteBatch);
                _bossHPBar.Draw(spriteBatch);
                _bossHPBlackOverBar.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Picks the icon and text colour for the coin counter: one icon with lime green text on
        /// the lobby map, another icon with yellow text elsewhere. It places the icon 100 pixels
        /// from the right edge and 100 from the top.
        /// </summary>
        private void setLobbyMap(bool value)
        {
            _isLobbyMap = value;
            if (value)
            {
                _coinsIcon = new Sprite(GameMain.Instance.ContentManager.GetSafeIcon());
                _coinsColor = Color.LimeGreen;
            }
            else
            {
                _coinsIcon = new Sprite(GameMain.Instance.ContentManager.GetBagIcon());
                _coinsColor = Color.Yellow;
            }
            _coinsIcon.Position = new Vector2(GameMain.Instance.ScreenWidth - 100, 100);
        }

        /// <summary>
        /// Left-pads the shown total with zeros to six characters, so 1234 becomes "001234"; a
        /// value with six or more digits is left unpadded.
        /// </summary>
        private void buildCoinsString()
        {
            string visibleCoins = CoinsVisible.ToString();
            int zeros = 6 - visibleCoins.Length;
            string preString = "";
            for (int i = 0; i < zeros; i++)
            {
                preString += "0";
            }
            preString += visibleCoins;

            _coinsString = preString;
        }

        /// <summary>
        /// Sets the black overlay's width factor to the lost HP fraction × 494/64 while keeping its
        /// height factor. A boss at 40 of 100 HP gets (1 - 0.4) × 494 / 64 ≈ 4.63, and 0 HP gives
        /// about 7.72. The boss entity must have an EnemyComponent.
        /// </summary>
        public void UpdateBossHP(Entity boss)
        {
            EnemyComponent enemyComponent = boss.GetComponent<EnemyComponent>();

            int bossHP = enemyComponent.HP;
            int bossMaxHP = enemyComponent.MaxHP;

            _bossHPBlackOverBar.Scale = new Vector2((1.0f - ((float)bossHP / (float)bossMaxHP)) * 494.0f / 64.0f,0.390625f);
        }
    }
}
