/*
 * Loads the textures, sprite atlases and fonts the game draws with, and hands them out through
 * getter methods. The constructor only creates empty dictionaries. LoadContent must run once,
 * after GameMain.Instance has a graphics device, to fill those dictionaries and the single fields.
 * Every PNG goes through loadTextureFromPNG, which tries the chosen texture pack folder and falls
 * back to the Default folder; the four fonts come from the XNA content pipeline instead. Sprite
 * sheets are wrapped in MonoGame.Extended TextureAtlas objects cut into fixed-size cells. The
 * getters return a field or index a dictionary, so an unregistered key throws.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.TextureAtlases;

namespace talvoVan
{
    /// <summary>
    /// Owns every loaded graphics resource for the game. Callers receive the same Texture2D,
    /// TextureAtlas and list instances that are stored here, so a change made by one caller is seen
    /// by all later callers.
    /// </summary>
    public class ContentManager
    {
        #region Attributes

        /// <summary>
        /// Tile atlases for each world, all cut into 128 by 128 cells. LoadContent registers
        /// World.Test, World.Mine and World.Lobby.
        /// </summary>
        private Dictionary<World, TextureAtlas> _worldTextureAtlases;
        /// <summary>
        /// Only World.Mine and World.Lobby get a background, so GetWorldBackground(World.Test)
        /// throws KeyNotFoundException.
        /// </summary>
        private Dictionary<World, Texture2D> _worldBackgrounds;
        /// <summary>
        /// Whole weapon images keyed by weapon. WeaponEnum.Nothing also has an entry, so an empty
        /// slot still resolves to a texture.
        /// </summary>
        private Dictionary<WeaponEnum, Texture2D> _weapons;
        /// <summary>
        /// Projectile sprite sheets; each atlas uses its own cell size, set where it is registered
        /// in LoadContent.
        /// </summary>
        private Dictionary<Projectile, TextureAtlas> _projectiles;
        /// <summary>
        /// Values are of mixed runtime types: a List&lt;object&gt;, a List&lt;TextureAtlas&gt; or a
        /// single TextureAtlas, depending on the NPC. That is why the value type is object and
        /// callers of GetNPC must check or cast.
        /// </summary>
        private Dictionary<NPC, object> _npcs;
        /// <summary>
        /// Placed map objects keyed by TileEnum. Only the tile kinds added in LoadContent are
        /// present; any other TileEnum throws on lookup.
        /// </summary>
        private Dictionary<TileEnum, TextureAtlas> _objects;
        private Dictionary<Item, TextureAtlas> _items;
        /// <summary>
        /// Keyed by the lowercase strings used in LoadContent, such as "explosion_1", not by the
        /// atlas names passed to TextureAtlas.Create.
        /// </summary>
        private Dictionary<string, TextureAtlas> _effects;
        /// <summary>
        /// Dialogue portraits keyed by LinePortrait; some keys are notices such as WeaponUnlocked
        /// rather than characters.
        /// </summary>
        private Dictionary<LinePortrait, Texture2D> _portraits;
        /// <summary>
        /// String-keyed atlases that fit no other group: sky, clouds and the grappling hook chain.
        /// </summary>
        private Dictionary<string, TextureAtlas> _misc;
        /// <summary>
        /// Holds a single entry, "snail", so every other collection name throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, Texture2D> _collectionSymbols;
        
        
        /// <summary>
        /// Map editor graphics are single fields, assigned once in LoadContent and null before it
        /// runs.
        /// </summary>
        private TextureAtlas _mapEditorFrameAtlas;
        private Texture2D _mapEditorUIBackground;
        private TextureAtlas _mapEditorSelectTileButtonBackground;
        private TextureAtlas _mapEditorGroupButtonBackground;
        private TextureAtlas _mapEditorArrowButton;
        private TextureAtlas _mapEditorOptionsIcons;
        private TextureAtlas _mapEditorPlayer;
        
        /// <summary>
        /// Body part atlases in a fixed order (chest, legs, head, eye). Callers that index into the
        /// list rely on that order.
        /// </summary>
        private List<TextureAtlas> _femaleBody;
        private List<TextureAtlas> _maleBody;
        /// <summary>
        /// Hairstyle textures keyed 1 to 5; key 0 or 6 throws KeyNotFoundException.
        /// </summary>
        private Dictionary<int, Texture2D> _femaleHairstyles;
        private Dictionary<int, Texture2D> _maleHairstyles;
        /// <summary>
        /// Outfit part lists keyed 1 to 5. Unlike the other dictionaries, these are created inside
        /// LoadContent, so the outfit getters throw NullReferenceException if called before it.
        /// </summary>
        private Dictionary<int, List<TextureAtlas>> _femaleOutfits;
        private Dictionary<int, List<TextureAtlas>> _maleOutfits;
        
        private Texture2D _speechBalloon;
        private TextureAtlas _emotes;
        
        private Texture2D _HPBackground;
        private Texture2D _HPBlock;
        private Texture2D _itemSlot;
        private Texture2D _energyBarBackground;
        private Texture2D _arrowBarBackground;
        private Texture2D _energyBarCover;
        private Texture2D _energyBarFill;

        /// <summary>
        /// An atlas rather than a plain texture, so the slot graphic has several 32 by 32 frames.
        /// </summary>
        private TextureAtlas _weaponSlot;
        
        
        
        /// <summary>
        /// The talk bar exists both as one texture and as three separate top, middle and bottom
        /// pieces; each has its own getter.
        /// </summary>
        private Texture2D _talkBar;
        private Texture2D _talkBarTop;
        private Texture2D _talkBarMid;
        private Texture2D _talkBarBottom;
        
        
        private Texture2D _cutsceneBars;
        private Texture2D _blackSquare;
        
        private Texture2D _logo;

        private Texture2D _weaponInfoBackground;

        private Texture2D _mapInfoBackground;

        private Texture2D _safeIcon;
        private Texture2D _bagIcon;

        private Texture2D _menuBackground;

        private Texture2D _bossHPBackground;
        private Texture2D _bossHPBar;
        
        
        
        
        /// <summary>
        /// The fonts are loaded by the XNA content pipeline, not from PNG texture packs, so
        /// changing the texture pack never changes them.
        /// </summary>
        private SpriteFont _fontVerdana;
        private SpriteFont _inGameTextFont;
        private SpriteFont _talkFont;
        private SpriteFont _menuFont;

        private Texture2D _mapBackground;
        private Texture2D _mapTile;
        private Texture2D _mapTileGoldenBorder;

        /// <summary>
        /// Icons for the map screen, keyed by MapIcon.
        /// </summary>
        private Dictionary<MapIcon, Texture2D> _mapIcons;

        /// <summary>
        /// Skill images for each weapon's primary and secondary skill. Neither dictionary has an
        /// entry for WeaponEnum.Nothing, unlike _weapons.
        /// </summary>
        private Dictionary<WeaponEnum, Texture2D> _primary;
        private Dictionary<WeaponEnum, Texture2D> _secondary;

        /// <summary>
        /// Name of the texture pack folder under Content/TexturePacks. loadTextureFromPNG reads it,
        /// so it must be set before any texture is loaded.
        /// </summary>
        private string _texturePack;

        #endregion
        
        #region Constructor

        /// <summary>
        /// Creates only the empty dictionaries. The outfit dictionaries, the body lists and all
        /// single texture, atlas and font fields stay null until LoadContent runs.
        /// </summary>
        public ContentManager()
        {
            _worldTextureAtlases = new Dictionary<World, TextureAtlas>();
            _worldBackgrounds = new Dictionary<World, Texture2D>();
            _weapons = new Dictionary<WeaponEnum, Texture2D>();
            _npcs = new Dictionary<NPC, object>();
            _projectiles = new Dictionary<Projectile, TextureAtlas>();
            _objects = new Dictionary<TileEnum, TextureAtlas>();
            _items = new Dictionary<Item, TextureAtlas>();
            _effects = new Dictionary<string, TextureAtlas>();
            _femaleHairstyles = new Dictionary<int, Texture2D>();
            _maleHairstyles = new Dictionary<int, Texture2D>();
            _portraits = new Dictionary<LinePortrait, Texture2D>();
            _misc = new Dictionary<string, TextureAtlas>();
            _primary = new Dictionary<WeaponEnum, Texture2D>();
            _secondary = new Dictionary<WeaponEnum, Texture2D>();
            _collectionSymbols = new Dictionary<string, Texture2D>();
            _mapIcons = new Dictionary<MapIcon, Texture2D>();
        }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Loads everything in one pass. The first Add into a constructor-created dictionary throws
        /// ArgumentException on a duplicate key, so a second call fails at the first world atlas;
        /// the method must run exactly once per instance. If a PNG is missing from both the chosen
        /// pack and Default, the exception stops loading partway, and the fields not yet reached
        /// stay null.
        /// </summary>
        public void LoadContent(string texturePackName)
        {
            // Must come first, because every loadTextureFromPNG call below builds its file path
            // from this value.
            _texturePack = texturePackName;
            // The game's own XNA content manager. It is used only for the SpriteFont loads further
            // down; textures bypass it and are read straight from disk.
            Microsoft.Xna.Framework.Content.ContentManager contentManager = GameMain.Instance.Content;

            
            // TextureAtlas.Create cuts the texture into a grid of cells of the given width and
            // height, row by row. For example, a 512 by 256 sheet with 128 by 128 cells gives 4
            // columns and 2 rows, so 8 regions.
            Texture2D placeholderWorldTexture = loadTextureFromPNG("Worlds/PlaceholdersWorld");
            _worldTextureAtlases.Add(World.Test, TextureAtlas.Create("PlaceholdersWorld", placeholderWorldTexture, 128,128));
            Texture2D mineWorldTexture = loadTextureFromPNG("Worlds/MineWorld");
            _worldTextureAtlases.Add(World.Mine, TextureAtlas.Create("MineWorld", mineWorldTexture, 128,128));
            // The Lobby key is loaded from the HumanWorld file, so the file name and the
            // dictionary key differ on purpose.
            _worldTextureAtlases.Add(World.Lobby, TextureAtlas.Create("LobbyWorld", loadTextureFromPNG("Worlds/HumanWorld"), 128,128));
            
            // No background is registered for World.Test, only for Mine and Lobby.
            Texture2D mineWorldBackground = loadTextureFromPNG("Worlds/MineWorldBackground");
            _worldBackgrounds.Add(World.Mine, mineWorldBackground);
            _worldBackgrounds.Add(World.Lobby, loadTextureFromPNG("Worlds/HumanWorldBackground"));

            
            // WeaponEnum.Nothing is mapped to the TestSword image, so code that draws the current
            // weapon gets a texture even when no weapon is held.
            _weapons.Add(WeaponEnum.Nothing, loadTextureFromPNG("Weapons/TestSword"));
            _weapons.Add(WeaponEnum.Dwarven_axe, loadTextureFromPNG("Weapons/DwarvenAxe"));
            _weapons.Add(WeaponEnum.Iron_sword, loadTextureFromPNG("Weapons/IronSword"));
            _weapons.Add(WeaponEnum.Simple_bow, loadTextureFromPNG("Weapons/SimpleBow"));
            _weapons.Add(WeaponEnum.Crossbow, loadTextureFromPNG("Weapons/Crossbow"));
            _weapons.Add(WeaponEnum.Stick, loadTextureFromPNG("Weapons/Stick"));
            _weapons.Add(WeaponEnum.Fire_Staff, loadTextureFromPNG("Weapons/FireStaff"));
            _weapons.Add(WeaponEnum.Mage_Crossbow, loadTextureFromPNG("Weapons/MageCrossbow"));
            _weapons.Add(WeaponEnum.SnailHeart, loadTextureFromPNG("Weapons/SnailHeart"));
            _weapons.Add(WeaponEnum.SnailHeartBroken, loadTextureFromPNG("Weapons/SnailHeartBroken"));

            // Skill icon images come from the Weapons/Infos folder. SnailHeart's primary uses the
            // "healing" file instead of a name that follows the weapon pattern.
            _primary.Add(WeaponEnum.Crossbow, loadTextureFromPNG("Weapons/Infos/crossbowprimary"));
            _primary.Add(WeaponEnum.Dwarven_axe, loadTextureFromPNG("Weapons/Infos/dwarvenaxeprimary"));
            _primary.Add(WeaponEnum.Fire_Staff, loadTextureFromPNG("Weapons/Infos/firestaffprimary"));
            _primary.Add(WeaponEnum.Iron_sword, loadTextureFromPNG("Weapons/Infos/ironswordprimary"));
            _primary.Add(WeaponEnum.Mage_Crossbow, loadTextureFromPNG("Weapons/Infos/magecrossbowprimary"));
            _primary.Add(WeaponEnum.Simple_bow, loadTextureFromPNG("Weapons/Infos/simplebowprimary"));
            _primary.Add(WeaponEnum.Stick, loadTextureFromPNG("Weapons/Infos/stickprimary"));
            _primary.Add(WeaponEnum.SnailHeart, loadTextureFromPNG("Weapons/Infos/healing"));
            _primary.Add(WeaponEnum.SnailHeartBroken, loadTextureFromPNG("Weapons/Infos/snailheartbrokenprimary"));
            

            // Same nine weapons as _primary, again with no WeaponEnum.Nothing entry.
            _secondary.Add(WeaponEnum.Crossbow, loadTextureFromPNG("Weapons/Infos/crossbowsecondary"));
            _secondary.Add(WeaponEnum.Dwarven_axe, loadTextureFromPNG("Weapons/Infos/dwarvenaxesecondary"));
            _secondary.Add(WeaponEnum.Fire_Staff, loadTextureFromPNG("Weapons/Infos/firestaffsecondary"));
            _secondary.Add(WeaponEnum.Iron_sword, loadTextureFromPNG("Weapons/Infos/ironswordsecondary"));
            _secondary.Add(WeaponEnum.Mage_Crossbow, loadTextureFromPNG("Weapons/Infos/magecrossbowsecondary"));
            _secondary.Add(WeaponEnum.Simple_bow, loadTextureFromPNG("Weapons/Infos/simplebowsecondary"));
            _secondary.Add(WeaponEnum.Stick, loadTextureFromPNG("Weapons/Infos/sticksecondary"));
            _secondary.Add(WeaponEnum.SnailHeart, loadTextureFromPNG("Weapons/Infos/snailheartsecondary"));
            _secondary.Add(WeaponEnum.SnailHeartBroken, loadTextureFromPNG("Weapons/Infos/snailheartbrokensecondary"));
            
            // Each projectile sheet has its own cell size. Arrow and MageCrossbowArrow share 28 by
            // 64 cells, so code that reads frames can treat them alike.
            _projectiles.Add(Projectile.Arrow, TextureAtlas.Create("Arrow", loadTextureFromPNG("Projectiles/Arrow"), 28 , 64));
            // The axe projectile is cut from the same DwarvenAxe PNG as the weapon image. Because
            // loadTextureFromPNG decodes the file again, this is a separate Texture2D from the one
            // in _weapons.
            _projectiles.Add(Projectile.Dwarven_axe, TextureAtlas.Create("DwarvenAxeProjectile", loadTextureFromPNG("Weapons/DwarvenAxe"), 88, 236));
            _projectiles.Add(Projectile.Bomb, TextureAtlas.Create("Bomb", loadTextureFromPNG("Projectiles/Bomb"), 44, 52));
            _projectiles.Add(Projectile.Fireball, TextureAtlas.Create("Fireball", loadTextureFromPNG("Projectiles/Fireball"), 52, 108));
            _projectiles.Add(Projectile.GrapplingHook, TextureAtlas.Create("GrapplingHook", loadTextureFromPNG("Projectiles/GrapplingHook"), 72, 88));
            _projectiles.Add(Projectile.MageCrossbowArrow, TextureAtlas.Create("MageCrossbowArrow", loadTextureFromPNG("Projectiles/MageCrossbow"), 28 , 64));
            _projectiles.Add(Projectile.SpiderWeb, TextureAtlas.Create("SpiderWeb", loadTextureFromPNG("Projectiles/SpiderWeb"), 33, 43));
            _projectiles.Add(Projectile.FirebreathProjectile, TextureAtlas.Create("FirebreathProjectile", loadTextureFromPNG("Projectiles/FirebreathProjectile"), 51, 72));
            

            // Object cell sizes match each object's frame size. Multi-tile objects such as the box
            // pile (204 by 204) or the throne room (828 by 696) use larger cells than the 128 by
            // 128 world tiles.
            _objects.Add(TileEnum.wooden_pillar, TextureAtlas.Create("WoodenPillar",loadTextureFromPNG("Objects/WoodenPillar"), 128, 128));
            _objects.Add(TileEnum.wooden_roof_supports, TextureAtlas.Create("WoodenRoofSupport",loadTextureFromPNG("Objects/WoodenRoofSupports"), 128, 128));
            _objects.Add(TileEnum.chest_silver, TextureAtlas.Create("ChestSilver",loadTextureFromPNG("Objects/ChestSilver"), 128, 128));
            _objects.Add(TileEnum.chest_gold, TextureAtlas.Create("ChestGold",loadTextureFromPNG("Objects/ChestGold"), 128, 128));
            _objects.Add(TileEnum.board, TextureAtlas.Create("Board",loadTextureFromPNG("Objects/Board"), 128, 128));
            _objects.Add(TileEnum.lamp_standing, TextureAtlas.Create("LampStanding",loadTextureFromPNG("Objects/LampStanding"), 52, 72));
            _objects.Add(TileEnum.lamp_hanging, TextureAtlas.Create("LampHanging", loadTextureFromPNG("Objects/LampHanging"), 52, 104));
            _objects.Add(TileEnum.wooden_box, TextureAtlas.Create("WoodenBox",loadTextureFromPNG("Objects/WoodenBox"), 68, 68));
            _objects.Add(TileEnum.wooden_box_pile, TextureAtlas.Create("WoodenBoxPile",loadTextureFromPNG("Objects/WoodenBoxPile"), 204, 204));
            _objects.Add(TileEnum.minecart, TextureAtlas.Create("Minecart",loadTextureFromPNG("Objects/Minecart"), 120,120));
            _objects.Add(TileEnum.wooden_table, TextureAtlas.Create("WoodenTable",loadTextureFromPNG("Objects/WoodenTable"), 156, 104));
            _objects.Add(TileEnum.wooden_chair, TextureAtlas.Create("Chair",loadTextureFromPNG("Objects/WoodenChair"), 60, 76));
            _objects.Add(TileEnum.stones, TextureAtlas.Create("Stones",loadTextureFromPNG("Objects/Stones"), 64, 44));
            _objects.Add(TileEnum.exit_portal_mine, TextureAtlas.Create("ExitPortalMine",loadTextureFromPNG("Objects/ExitPortalMine"), 200, 276));
            // The throne room front uses the same 828 by 696 cell size as the "throne_room_sky"
            // atlas in _misc, so frames of the two line up when drawn at one position.
            _objects.Add(TileEnum.throne_room, TextureAtlas.Create("ThroneRoomFront",loadTextureFromPNG("Objects/ThroneRoom"), 828, 696));
            _objects.Add(TileEnum.candle, TextureAtlas.Create("Candle", loadTextureFromPNG("Objects/Candle"), 48, 60));
            _objects.Add(TileEnum.shop_pedestal, TextureAtlas.Create("ShopPedestal", loadTextureFromPNG("Objects/ShopPedestal"), 72, 96));
            _objects.Add(TileEnum.lobby_floating_crystal, TextureAtlas.Create("LobbyFloatingCrystal", loadTextureFromPNG("Objects/LobbyFloatingCrystal"), 84, 184));
            // The four lobby signs share a 208 by 124 cell.
            _objects.Add(TileEnum.collections_sign, TextureAtlas.Create("CollectionsSign", loadTextureFromPNG("Objects/CollectionsSign"), 208, 124));
            _objects.Add(TileEnum.mines_sign, TextureAtlas.Create("MinesSign", loadTextureFromPNG("Objects/MinesSign"), 208, 124));
            _objects.Add(TileEnum.shop_general_sign, TextureAtlas.Create("ShopGeneralSign", loadTextureFromPNG("Objects/ShopGeneralSign"), 208, 124));
            _objects.Add(TileEnum.shop_weapons_sign, TextureAtlas.Create("ShopWeaponsSign", loadTextureFromPNG("Objects/ShopWeaponsSign"), 208, 124));
            _objects.Add(TileEnum.exit_crystal, TextureAtlas.Create("ExitCrystal", loadTextureFromPNG("Objects/ExitCrystal"), 52, 96));
            _objects.Add(TileEnum.exit_pedestal, TextureAtlas.Create("ExitPedestal", loadTextureFromPNG("Objects/ExitPedestal"), 84, 176));
            _objects.Add(TileEnum.mushroom, TextureAtlas.Create("Mushroom", loadTextureFromPNG("Objects/Mushroom"), 36, 40));
            _objects.Add(TileEnum.mushroom_explosive, TextureAtlas.Create("Mushroom_explosive", loadTextureFromPNG("Objects/Mushroom_explosive"), 36, 48));
            _objects.Add(TileEnum.charging_crystal, TextureAtlas.Create("ChargingCrystal", loadTextureFromPNG("Objects/ChargingCrystal"), 52, 96));



            // The five gems share 52 by 40 cells.
            _items.Add(Item.Gem_blue, TextureAtlas.Create("BlueGem", loadTextureFromPNG("Items/GemBlue"), 52, 40));
            _items.Add(Item.Gem_green,TextureAtlas.Create("GreenGem", loadTextureFromPNG("Items/GemGreen"), 52, 40));
            _items.Add(Item.Gem_red,TextureAtlas.Create("RedGem", loadTextureFromPNG("Items/GemRed"), 52, 40));
            _items.Add(Item.Gem_white,TextureAtlas.Create("WhiteGem", loadTextureFromPNG("Items/GemWhite"), 52, 40));
            _items.Add(Item.Gem_yellow,TextureAtlas.Create("YellowGem", loadTextureFromPNG("Items/GemYellow"), 52, 40));
            _items.Add(Item.Health_potion,TextureAtlas.Create("HealthPotion", loadTextureFromPNG("Items/Potion"), 36, 52));
            _items.Add(Item.Key_silver, TextureAtlas.Create("SilverKey", loadTextureFromPNG("Items/KeySilver"), 60, 36));
            _items.Add(Item.Key_gold, TextureAtlas.Create("GoldKey", loadTextureFromPNG("Items/KeyGold"), 60, 36));
            // The Bomb item reads the same PNG and cell size as Projectile.Bomb, but it is decoded
            // again into its own texture.
            _items.Add(Item.Bomb, TextureAtlas.Create("Bomb", loadTextureFromPNG("Projectiles/Bomb"), 44, 52));
            
            // The effect keys are lowercase with underscores, while the atlas names are camel
            // case; GetEffect must be given the key.
            _effects.Add("explosion_1", TextureAtlas.Create("Explosion_1", loadTextureFromPNG("Effects/Explosion_1"), 400, 400));
            _effects.Add("fireballs_portal", TextureAtlas.Create("FireballPortal", loadTextureFromPNG("Effects/FireballPortal"), 116, 188));
            _effects.Add("scroll_portal", TextureAtlas.Create("ScrollPortal", loadTextureFromPNG("Effects/ScrollPortal"), 152, 252));
            // The three snail heart layers share a 706 by 717 cell size, so their frames can be
            // stacked at one position.
            _effects.Add("snail_heart_snail", TextureAtlas.Create("SnailHeartSnail", loadTextureFromPNG("Effects/SnailHeart_Snail"), 706, 717));
            _effects.Add("snail_heart_ring_small",TextureAtlas.Create("SnailHeartRingSmall", loadTextureFromPNG("Effects/SnailHeart_RingSmall"), 706, 717));
            _effects.Add("snail_heart_ring_big",TextureAtlas.Create("SnailHeartRingBig", loadTextureFromPNG("Effects/SnailHeart_RingBig"), 706, 717));
            _effects.Add("mushroom_gas_explosion", TextureAtlas.Create("MushroomGasExplosion", loadTextureFromPNG("Effects/MushroomGasExplosion"), 316, 336));
            // A wide, short cell (2688 by 128), so each laser frame spans one long horizontal
            // strip.
            _effects.Add("the_mage_laser", TextureAtlas.Create("TheMageLaser", loadTextureFromPNG("Effects/TheMageLaser"), 2688, 128 ));
            
            
            // Portrait images are plain textures, one per LinePortrait, with no frame cutting.
            _portraits.Add(LinePortrait.Tutorial_lady, loadTextureFromPNG("NPC/Portraits/TutorialLady"));
            _portraits.Add(LinePortrait.Snake, loadTextureFromPNG("NPC/Portraits/Snake"));
            _portraits.Add(LinePortrait.WizardLady,loadTextureFromPNG("NPC/Portraits/WizardLady"));
            _portraits.Add(LinePortrait.Dwarf, loadTextureFromPNG("NPC/Portraits/Dwarf"));
            _portraits.Add(LinePortrait.King, loadTextureFromPNG("NPC/Portraits/King"));
            _portraits.Add(LinePortrait.Knight, loadTextureFromPNG("NPC/Portraits/Knight"));
            _portraits.Add(LinePortrait.WeaponUnlocked, loadTextureFromPNG("NPC/Portraits/WeaponUnlocked"));
            _portraits.Add(LinePortrait.CollectionUpdated, loadTextureFromPNG("NPC/Portraits/CollectionUpdated"));
            _portraits.Add(LinePortrait.The_Mage, loadTextureFromPNG("NPC/Portraits/TheMage"));

            
            // The sky reuses the throne room's cell size; the clouds each use their own size.
            _misc.Add("throne_room_sky", TextureAtlas.Create("ThroneRoomSky", loadTextureFromPNG("Objects/ThroneRoomSky"), 828, 696));
            _misc.Add("cloud_01", TextureAtlas.Create("Cloud01", loadTextureFromPNG("Objects/Cloud01"), 156, 60));
            _misc.Add("cloud_02", TextureAtlas.Create("Cloud02", loadTextureFromPNG("Objects/Cloud02"), 140,76));
            _misc.Add("cloud_03", TextureAtlas.Create("Cloud03", loadTextureFromPNG("Objects/Cloud03"), 172, 88));
            // The chain is cut into 40 by 40 cells, separate from the GrapplingHook projectile
            // atlas.
            _misc.Add("grappling_hook_chain", TextureAtlas.Create("Chain", loadTextureFromPNG("Projectiles/GrapplingHookChain"), 40, 40));
            
            // Only the snail collection has a symbol; GetCollectionSymbol with any other name
            // throws.
            _collectionSymbols.Add("snail", loadTextureFromPNG("GUI/Collectibles/Snail"));
            
            // Six map icons are registered, one per MapIcon value listed here.
            _mapIcons.Add(MapIcon.Boss_TheMage, loadTextureFromPNG("GUI/MapIcons/TheMage"));
            _mapIcons.Add(MapIcon.Search, loadTextureFromPNG("GUI/MapIcons/Search"));
            _mapIcons.Add(MapIcon.Rush, loadTextureFromPNG("GUI/MapIcons/Rush"));
            _mapIcons.Add(MapIcon.Charge, loadTextureFromPNG("GUI/MapIcons/Charge"));
            _mapIcons.Add(MapIcon.Collect, loadTextureFromPNG("GUI/MapIcons/Collect"));
            _mapIcons.Add(MapIcon.Locked, loadTextureFromPNG("GUI/MapIcons/Locked"));
            
            // Map screen background, tile and gold tile border, each a single texture.
            _mapBackground = loadTextureFromPNG("GUI/MapBackground");
            _mapTile = loadTextureFromPNG("GUI/MapTile");
            _mapTileGoldenBorder = loadTextureFromPNG("GUI/MapTileGoldenBorder");
            
            
            // The map editor textures are first loaded into locals and then wrapped; only the
            // atlases are kept in fields.
            Texture2D mapEditorFrameTexture = loadTextureFromPNG("GUI/MapEditorFrames");
            _mapEditorFrameAtlas = TextureAtlas.Create("MapEditorFrames", mapEditorFrameTexture, 128, 128 );
            
            _mapEditorUIBackground = loadTextureFromPNG("GUI/MapEditorUIBackground");

            Texture2D mapEditorSelectTileButtonTexture = loadTextureFromPNG("GUI/MapEditorSelectTileButton");
            _mapEditorSelectTileButtonBackground =
                TextureAtlas.Create("MapEditorSelectTileButton", mapEditorSelectTileButtonTexture, 64, 64);
            
            Texture2D mapEditorGroupButtonTexture = loadTextureFromPNG("GUI/MapEditorGroupButton");
            _mapEditorGroupButtonBackground =
                TextureAtlas.Create("MapEditorGroupButton", mapEditorGroupButtonTexture, 96, 32);

            
            Texture2D mapEditorArrowButtonTexture = loadTextureFromPNG("GUI/MapEditorArrow");
            _mapEditorArrowButton =
                TextureAtlas.Create("MapEditorArrowButton", mapEditorArrowButtonTexture, 32, 64);
            
            Texture2D mapEditorOptionsIconsTexture = loadTextureFromPNG("GUI/MapEditorOptionButtons");
            _mapEditorOptionsIcons = TextureAtlas.Create("MapEditorOptionIcons", mapEditorOptionsIconsTexture, 128, 128);

            
            // The editor's player preview uses the same 128 by 192 cell as the body and outfit
            // pieces loaded below.
            Texture2D mapEditorPlayerTexture = loadTextureFromPNG("Player/Character");
            _mapEditorPlayer = TextureAtlas.Create("PlayerCharacter", mapEditorPlayerTexture, 128, 192);

            _weaponInfoBackground = loadTextureFromPNG("GUI/WeaponInfoBackground") ;

            _mapInfoBackground = loadTextureFromPNG("GUI/MapInformationWindow");
            
            
            // The speech balloon is one texture; the emotes share one sheet of 64 by 64 cells,
            // picked by region.
            _speechBalloon = loadTextureFromPNG("GUI/SpeechBalloon");

            Texture2D emotesTexture = loadTextureFromPNG("GUI/Emotes");
            _emotes = TextureAtlas.Create("Emotes", emotesTexture, 64, 64);

            
            // HUD graphics for boss and player health, item slot and energy and arrow bars, each a
            // single texture.
            _bossHPBackground = loadTextureFromPNG("GUI/BossHPBackground");
            _bossHPBar = loadTextureFromPNG("GUI/BossHPBar");
            _HPBackground = loadTextureFromPNG("GUI/HPBackground");
            _HPBlock = loadTextureFromPNG("GUI/HPBlock");
            _itemSlot = loadTextureFromPNG("GUI/ItemSlot");
            _energyBarBackground = loadTextureFromPNG("GUI/EnergyBarBackground");
            _arrowBarBackground = loadTextureFromPNG("GUI/ArrowBarBackground");
            _energyBarCover = loadTextureFromPNG("GUI/EnergyBarCover");
            _energyBarFill = loadTextureFromPNG("GUI/EnergyBarFill");
            // Unlike the other HUD pieces, the weapon slot is an atlas of 32 by 32 cells.
            _weaponSlot = TextureAtlas.Create("WeaponSlot", loadTextureFromPNG("GUI/WeaponSlot"), 32, 32);
            _talkBar = loadTextureFromPNG("GUI/TalkBar");
            
            // The three talk bar pieces are loaded in addition to the whole _talkBar texture.
            _talkBarTop = loadTextureFromPNG("GUI/TalkBar_Top");
            _talkBarMid = loadTextureFromPNG("GUI/TalkBar_Mid");
            _talkBarBottom = loadTextureFromPNG("GUI/TalkBar_Bottom");
            
            
            // Cutscene letterbox bars and a black square, each a single texture.
            _cutsceneBars = loadTextureFromPNG("GUI/CutsceneBars");
            _blackSquare = loadTextureFromPNG("GUI/BlackSquare");
            
            _bagIcon = loadTextureFromPNG("GUI/BagIcon");
            _safeIcon = loadTextureFromPNG("GUI/SafeIcon");
            
            _menuBackground = loadTextureFromPNG("GUI/MenuBackground");
            
            
            
            // These names go through the content pipeline (built asset names, no .png), so the
            // texture pack and the Default fallback do not apply here.
            _fontVerdana = contentManager.Load<SpriteFont>("Fonts/font");
            _inGameTextFont = contentManager.Load<SpriteFont>("Fonts/ingame");
            _talkFont = contentManager.Load<SpriteFont>("Fonts/talk");
            _menuFont = contentManager.Load<SpriteFont>("Fonts/menu");
            
            
            _logo = loadTextureFromPNG("GUI/Logo");
            
            
            // The four female body pieces share the 128 by 192 player cell, so the same region
            // index lines up across every piece and every outfit part.
            TextureAtlas femaleHeadCharPiece= TextureAtlas.Create("FemaleBodyHead",loadTextureFromPNG("Player/FemaleBodyHead"), 128, 192);
            TextureAtlas femaleEyeCharPiece= TextureAtlas.Create("FemaleBodyEye", loadTextureFromPNG("Player/FemaleBodyEye"), 128, 192);
            TextureAtlas femaleChestCharPiece= TextureAtlas.Create("FemaleBodyChest",loadTextureFromPNG("Player/FemaleBodyChest"), 128, 192);
            TextureAtlas femaleLegsCharPiece= TextureAtlas.Create("FemaleBodyLegs",loadTextureFromPNG("Player/FemaleBodyLegs"), 128, 192);

            // The list stores the pieces as chest, legs, head, eye, not in the order they were
            // created. Index 0 is chest and index 3 is eye for anyone reading the list.
            _femaleBody = new List<TextureAtlas>()
            { femaleChestCharPiece, femaleLegsCharPiece, femaleHeadCharPiece, femaleEyeCharPiece };
            
            
            // The male pieces use the same cell size and the same list order as the female ones,
            // so code can handle both lists the same way.
            TextureAtlas maleHeadCharPiece= TextureAtlas.Create("MaleBodyHead",loadTextureFromPNG("Player/MaleBodyHead"), 128, 192);
            TextureAtlas maleEyeCharPiece= TextureAtlas.Create("MaleBodyEye", loadTextureFromPNG("Player/MaleBodyEye"), 128, 192);
            TextureAtlas maleChestCharPiece= TextureAtlas.Create("MaleBodyChest",loadTextureFromPNG("Player/MaleBodyChest"), 128, 192);
            TextureAtlas maleLegsCharPiece= TextureAtlas.Create("MaleBodyLegs",loadTextureFromPNG("Player/MaleBodyLegs"), 128, 192);

            _maleBody = new List<TextureAtlas>()
            { maleChestCharPiece, maleLegsCharPiece, maleHeadCharPiece, maleEyeCharPiece };
            
            
            // Hairstyles are keyed from 1, not 0, and each is a whole texture rather than an
            // atlas.
            _femaleHairstyles.Add(1, loadTextureFromPNG("Player/FemaleHairstyle01"));
            _femaleHairstyles.Add(2, loadTextureFromPNG("Player/FemaleHairstyle02"));
            _femaleHairstyles.Add(3, loadTextureFromPNG("Player/FemaleHairstyle03"));
            _femaleHairstyles.Add(4, loadTextureFromPNG("Player/FemaleHairstyle04"));
            _femaleHairstyles.Add(5, loadTextureFromPNG("Player/FemaleHairstyle05"));
            
            _maleHairstyles.Add(1, loadTextureFromPNG("Player/MaleHairstyle01"));
            _maleHairstyles.Add(2, loadTextureFromPNG("Player/MaleHairstyle02"));
            _maleHairstyles.Add(3, loadTextureFromPNG("Player/MaleHairstyle03"));
            _maleHairstyles.Add(4, loadTextureFromPNG("Player/MaleHairstyle04"));
            _maleHairstyles.Add(5, loadTextureFromPNG("Player/MaleHairstyle05"));

            // Each outfit list holds three atlases in the order chest, boots, legs, all in the
            // shared 128 by 192 player cell.
            List<TextureAtlas> f01 = new List<TextureAtlas>
            {
                TextureAtlas.Create("F01Chest", loadTextureFromPNG("Player/FemaleOutfit01Chest"), 128, 192),
                TextureAtlas.Create("F01Boots", loadTextureFromPNG("Player/FemaleOutfit01Boots"), 128, 192),
                TextureAtlas.Create("F01Legs", loadTextureFromPNG("Player/FemaleOutfit01Legs"), 128, 192),     
            };
            List<TextureAtlas> f02 = new List<TextureAtlas>
            {
                TextureAtlas.Create("F02Chest", loadTextureFromPNG("Player/FemaleOutfit02Chest"), 128, 192),
                TextureAtlas.Create("F02Boots", loadTextureFromPNG("Player/FemaleOutfit02Boots"), 128, 192),
                TextureAtlas.Create("F02Legs", loadTextureFromPNG("Player/FemaleOutfit02Legs"), 128, 192),     
            };
            List<TextureAtlas> f03 = new List<TextureAtlas>
            {
                TextureAtlas.Create("F03Chest", loadTextureFromPNG("Player/FemaleOutfit03Chest"), 128, 192),
                TextureAtlas.Create("F03Boots", loadTextureFromPNG("Player/FemaleOutfit03Boots"), 128, 192),
                TextureAtlas.Create("F03Legs", loadTextureFromPNG("Player/FemaleOutfit03Legs"), 128, 192),     
            };
            List<TextureAtlas> f04 = new List<TextureAtlas>
            {
                TextureAtlas.Create("F04Chest", loadTextureFromPNG("Player/FemaleOutfit04Chest"), 128, 192),
                TextureAtlas.Create("F04Boots", loadTextureFromPNG("Player/FemaleOutfit04Boots"), 128, 192),
                TextureAtlas.Create("F04Legs", loadTextureFromPNG("Player/FemaleOutfit04Legs"), 128, 192),     
            };
            List<TextureAtlas> f05 = new List<TextureAtlas>
            {
                TextureAtlas.Create("F05Chest", loadTextureFromPNG("Player/FemaleOutfit05Chest"), 128, 192),
                TextureAtlas.Create("F05Boots", loadTextureFromPNG("Player/FemaleOutfit05Boots"), 128, 192),
                TextureAtlas.Create("F05Legs", loadTextureFromPNG("Player/FemaleOutfit05Legs"), 128, 192),     
            };

            // Created here rather than in the constructor; GetFemaleOutfit only works after this
            // line has run.
            _femaleOutfits = new Dictionary<int, List<TextureAtlas>>();
            _femaleOutfits.Add(1, f01);
            _femaleOutfits.Add(2, f02);
            _femaleOutfits.Add(3, f03);
            _femaleOutfits.Add(4, f04);
            _femaleOutfits.Add(5, f05);

            
            

            // Male outfits follow the same three-part layout and ordering as the female ones.
            List<TextureAtlas> m01 = new List<TextureAtlas>
            {
                TextureAtlas.Create("M01Chest", loadTextureFromPNG("Player/MaleOutfit01Chest"), 128, 192),
                TextureAtlas.Create("M01Boots", loadTextureFromPNG("Player/MaleOutfit01Boots"), 128, 192),
                TextureAtlas.Create("M01Legs", loadTextureFromPNG("Player/MaleOutfit01Legs"), 128, 192),     
            };
            List<TextureAtlas> m02 = new List<TextureAtlas>
            {
                TextureAtlas.Create("M02Chest", loadTextureFromPNG("Player/MaleOutfit02Chest"), 128, 192),
                TextureAtlas.Create("M02Boots", loadTextureFromPNG("Player/MaleOutfit02Boots"), 128, 192),
                TextureAtlas.Create("M02Legs", loadTextureFromPNG("Player/MaleOutfit02Legs"), 128, 192),     
            };
            List<TextureAtlas> m03 = new List<TextureAtlas>
            {
                TextureAtlas.Create("M03Chest", loadTextureFromPNG("Player/MaleOutfit03Chest"), 128, 192),
                TextureAtlas.Create("M03Boots", loadTextureFromPNG("Player/MaleOutfit03Boots"), 128, 192),
                TextureAtlas.Create("M03Legs", loadTextureFromPNG("Player/MaleOutfit03Legs"), 128, 192),     
            };
            List<TextureAtlas> m04 = new List<TextureAtlas>
            {
                TextureAtlas.Create("M04Chest", loadTextureFromPNG("Player/MaleOutfit04Chest"), 128, 192),
                TextureAtlas.Create("M04Boots", loadTextureFromPNG("Player/MaleOutfit04Boots"), 128, 192),
                TextureAtlas.Create("M04Legs", loadTextureFromPNG("Player/MaleOutfit04Legs"), 128, 192),     
            };
            List<TextureAtlas> m05 = new List<TextureAtlas>
            {
                TextureAtlas.Create("F05Chest", loadTextureFromPNG("Player/MaleOutfit05Chest"), 128, 192),
                TextureAtlas.Create("F05Boots", loadTextureFromPNG("Player/MaleOutfit05Boots"), 128, 192),
                TextureAtlas.Create("F05Legs", loadTextureFromPNG("Player/MaleOutfit05Legs"), 128, 192),     
            };

            // Created here, like _femaleOutfits, so GetMaleOutfit depends on LoadContent having
            // reached this point.
            _maleOutfits = new Dictionary<int, List<TextureAtlas>>();
            _maleOutfits.Add(1, m01);
            _maleOutfits.Add(2, m02);
            _maleOutfits.Add(3, m03);
            _maleOutfits.Add(4, m04);
            _maleOutfits.Add(5, m05);

            
            // The dwarf soldier is a List<object> of mixed types. Index 0 is a TextureAtlas of
            // legs in 128 by 128 cells, and indices 1 to 3 are plain Texture2D images for shirt,
            // head with hand, and shoulder. Readers must cast each element by position.
            List<object> dwarfSoldier = new List<object>();
            Texture2D dwarfLegsSpriteSheet = loadTextureFromPNG("NPC/DwarfLegs");
            TextureAtlas dwarfLegsCharPiece = TextureAtlas.Create("DwarfLegs", dwarfLegsSpriteSheet, 128, 128);
            Texture2D dwarfShirtCharPiece = loadTextureFromPNG("NPC/DwarfShirt");
            Texture2D dwarfHeadCharPiece = loadTextureFromPNG("NPC/DwarfHeadHand");
            Texture2D dwarfShoulderCharPiece = loadTextureFromPNG("NPC/DwarfShoulder");
            
            dwarfSoldier.Add(dwarfLegsCharPiece);
            dwarfSoldier.Add(dwarfShirtCharPiece);
            dwarfSoldier.Add(dwarfHeadCharPiece);
            dwarfSoldier.Add(dwarfShoulderCharPiece);
            _npcs.Add(NPC.Dwarf_soldier, dwarfSoldier);

            
            // The snake is a List<TextureAtlas> of body then eye, both in 128 by 84 cells, so one
            // region index selects matching frames.
            List<TextureAtlas> snake = new List<TextureAtlas>();
            TextureAtlas snakeBody = TextureAtlas.Create("SnakeBody", loadTextureFromPNG("NPC/SnakeBody"), 128, 84);
            TextureAtlas snakeEye = TextureAtlas.Create("SnakeEye", loadTextureFromPNG("NPC/SnakeEye"), 128, 84);
            snake.Add(snakeBody);
            snake.Add(snakeEye);
            _npcs.Add(NPC.Snake, snake);
            
            
            // The snail is a List<TextureAtlas> of body then shell, both in 92 by 88 cells.
            List<TextureAtlas> snail = new List<TextureAtlas>();
            TextureAtlas snailBody = TextureAtlas.Create("SnailBody", loadTextureFromPNG("NPC/SnailBody"), 92, 88);
            TextureAtlas snailShell = TextureAtlas.Create("SnailShell", loadTextureFromPNG("NPC/SnailShell"), 92, 88);
            snail.Add(snailBody);
            snail.Add(snailShell);
            _npcs.Add(NPC.Snail, snail);

            
            
            
            // These NPCs are stored as a single TextureAtlas, not a list, so GetNPC callers must
            // tell the three value shapes apart.
            _npcs.Add(NPC.Guinea, TextureAtlas.Create("Guinea", loadTextureFromPNG("NPC/Guinea"), 131, 76));
            _npcs.Add(NPC.Dwarf_alchemist, TextureAtlas.Create("DwarfAlchemist", loadTextureFromPNG("NPC/DwarfAlchemist"), 128 ,128));
            _npcs.Add(NPC.Bat, TextureAtlas.Create("Bat", loadTextureFromPNG("NPC/Bat"), 100, 148));
            _npcs.Add(NPC.WizardLady, TextureAtlas.Create("WizardLady", loadTextureFromPNG("NPC/WizardLady"), 128, 192));
            _npcs.Add(NPC.King, TextureAtlas.Create("King", loadTextureFromPNG("NPC/King"), 128, 192));
            _npcs.Add(NPC.Knight, TextureAtlas.Create("Knight", loadTextureFromPNG("NPC/Knight"), 128, 192));
            _npcs.Add(NPC.Spider, TextureAtlas.Create("Spider", loadTextureFromPNG("NPC/Spider"), 120, 108));
            _npcs.Add(NPC.Rat, TextureAtlas.Create("Rat", loadTextureFromPNG("NPC/Rat"), 140, 52));
            _npcs.Add(NPC.TheMage, TextureAtlas.Create("TheMage", loadTextureFromPNG("NPC/TheMage"), 104, 168));

            
        }        
        
        /// <summary>
        /// Dictionary lookup; a world that has not been registered throws KeyNotFoundException.
        /// </summary>
        public TextureAtlas GetWorldTextureAtlas(World world)
        {
            return this._worldTextureAtlases[world];
        }


        /// <summary>
        /// Only Mine and Lobby resolve; World.Test throws KeyNotFoundException.
        /// </summary>
        public Texture2D GetWorldBackground(World world)
        {
            return this._worldBackgrounds[world];
        }

        /// <summary>
        /// Returns null if LoadContent has not run yet; the same holds for every getter that
        /// returns a single field.
        /// </summary>
        public TextureAtlas GetMapEditorFrameAtlas()
        {
            return _mapEditorFrameAtlas;
        }

        public Texture2D GetMapEditorUIBackground()
        {
            return _mapEditorUIBackground;
        }


        public TextureAtlas GetMapEditorSelectTileButtonBackground()
        {
            return _mapEditorSelectTileButtonBackground;
        }
        
        public TextureAtlas GetMapEditorGroupButtonBackground()
        {
            return _mapEditorGroupButtonBackground;
        }
        public TextureAtlas GetMapEditorArrowButton()
        { 
            return _mapEditorArrowButton;
        }    
        public TextureAtlas GetMapEditorOptionsIcons()
        {
            return _mapEditorOptionsIcons;
        }
        


        /// <summary>
        /// Returns the stored list itself, not a copy, so changes made by a caller change the list
        /// for every later caller.
        /// </summary>
        public List<TextureAtlas> GetFemalePlayerBody()
        {
            return _femaleBody;
        }

        public List<TextureAtlas> GetMalePlayerBody()
        {
            return _maleBody;
        }
        
        /// <summary>
        /// Valid keys are 1 to 5.
        /// </summary>
        public Texture2D GetFemaleHairstyle(int hairstyle)
        {
            return _femaleHairstyles[hairstyle];
        }
        
        /// <summary>
        /// Reads the same dictionary as GetMaleHairstyle, so both return the same texture for the
        /// same key.
        /// </summary>
        public Texture2D GetMmaleHairstyle(int hairstyle)
        {
            return _maleHairstyles[hairstyle];
        }

        public SpriteFont GetVerdanaFont()
        {
            return _fontVerdana;
        }

        /// <summary>
        /// The result is a List&lt;object&gt;, a List&lt;TextureAtlas&gt; or a TextureAtlas
        /// depending on the NPC; see LoadContent for which NPC has which shape.
        /// </summary>
        public object GetNPC(NPC npc)
        {
            return _npcs[npc];
        }

        public Texture2D GetSpeechBalloon()
        {
            return _speechBalloon;
        }

        public TextureAtlas GetEmotes()
        {
            return _emotes;
        }

        public TextureAtlas GetMapEditorPlayer()
        {
            return _mapEditorPlayer;
        }

        /// <summary>
        /// For WeaponEnum.Nothing this returns the TestSword image.
        /// </summary>
        public Texture2D GetWeapon(WeaponEnum weapon)
        {
            return _weapons[weapon];
        }

        public TextureAtlas GetProjectile(Projectile projectile)
        {
            return _projectiles[projectile];
        }

        /// <summary>
        /// Takes a TileEnum; only the object tiles registered in LoadContent resolve, and any other
        /// tile value throws.
        /// </summary>
        public TextureAtlas GetObject(TileEnum decorationEnum)
        {
            return _objects[decorationEnum];
        }

        public TextureAtlas GetItem(Item itemEnum)
        {
            return _items[itemEnum];
        }

        /// <summary>
        /// Expects the lowercase key, for example "mushroom_gas_explosion"; the atlas name
        /// "MushroomGasExplosion" would throw.
        /// </summary>
        public TextureAtlas GetEffect(string effectName)
        {
            return _effects[effectName];
        }


        
        public Texture2D GetHPBackground()
        {
            return _HPBackground;
        }
        
        public Texture2D GetHPBlock()
        {
            return _HPBlock;
        }

        public Texture2D GetItemSlot()
        {
            return _itemSlot;
        }

        public Texture2D GetEnergyBarBackground()
        {
            return _energyBarBackground;
        }
        
        public Texture2D GetArrowBarBackground()
        {
            return _arrowBarBackground;
        }

        public Texture2D GetEnergyBarCover()
        {
            return _energyBarCover;
        }

        public Texture2D GetEnergyBarFill()
        {
            return _energyBarFill;
        }
        
        /// <summary>
        /// The slot is an atlas; callers choose one of its 32 by 32 regions.
        /// </summary>
        public TextureAtlas GetWeaponSlot()
        {
            return _weaponSlot;
        }

        public SpriteFont GetInGameFont()
        {
            return _inGameTextFont;
        }


        public Texture2D GetTalkBar()
        {
            return _talkBar;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a LinePortrait that has no entry.
        /// </summary>
        public Texture2D GetPortrait(LinePortrait portrait)
        {
            return _portraits[portrait];
        }

        public SpriteFont GetTalkFont()
        {
            return _talkFont;
        }


        public Texture2D GetCutsceneBars()
        {
            return _cutsceneBars;
        }

        public Texture2D GetBlackSquare()
        {
            return _blackSquare;
        }

        /// <summary>
        /// Keys are "throne_room_sky", "cloud_01" to "cloud_03" and "grappling_hook_chain".
        /// </summary>
        public TextureAtlas GetMisc(string name)
        {
            return _misc[name];
        }
        
        public Texture2D GetLogo()
        {
            return _logo;
        }

        public SpriteFont GetMenuFont()
        {
            return _menuFont;
        }

        public Texture2D GetWeaponInfoBackground()
        {
            return _weaponInfoBackground;
        }

        /// <summary>
        /// Throws for WeaponEnum.Nothing, because _primary has no entry for it.
        /// </summary>
        public Texture2D GetPrimarySkillImage(WeaponEnum weapon)
        {
            return _primary[weapon];
        }

        /// <summary>
        /// Same key set as GetPrimarySkillImage, so WeaponEnum.Nothing throws here too.
        /// </summary>
        public Texture2D GetSecondarySkillImage(WeaponEnum weapon)
        {
            return _secondary[weapon];
        }
        
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the path as Content/TexturePacks/&lt;pack&gt;/&lt;path&gt;.png and opens it. If
        /// that throws for any reason, the Default pack is tried instead. For example, with pack
        /// "Dark" and path "GUI/Logo", it first tries Content/TexturePacks/Dark/GUI/Logo.png and
        /// then Content/TexturePacks/Default/GUI/Logo.png. Each call decodes a new Texture2D, even
        /// for a path loaded before.
        /// </summary>
        private Texture2D loadTextureFromPNG(string path)
        {
            FileStream fileStream;
            
            // Catching every exception lets a pack supply only some images; any file it lacks
            // comes from Default.
            try
            {
                fileStream = new FileStream("Content/TexturePacks/" +_texturePack + "/" + path + ".png", FileMode.Open);
            }
            catch (System.Exception)
            {
                // Not guarded. If the Default file is also missing, the exception reaches
                // LoadContent and stops loading.
                fileStream = new FileStream("Content/TexturePacks/Default/" + path + ".png", FileMode.Open);
            }
            
            // Decoding needs the game's graphics device, so this only works after
            // GameMain.Instance has one.
            Texture2D texture = Microsoft.Xna.Framework.Graphics.Texture2D.FromStream(GameMain.Instance.GraphicsDevice, fileStream);
            // The stream is only needed while decoding; the texture stays usable after the file is
            // closed.
            fileStream.Dispose();

            return texture;
        }

        #endregion


        /// <summary>
        /// Returns the three-part list (chest, boots, legs) for keys 1 to 5. It throws
        /// NullReferenceException before LoadContent and KeyNotFoundException for other keys.
        /// </summary>
        public List<TextureAtlas> GetMaleOutfit(int i)
        {
            return _maleOutfits[i];
        }

        /// <summary>
        /// Same key range and part order as GetMaleOutfit, but for the female outfits.
        /// </summary>
        public List<TextureAtlas> GetFemaleOutfit(int i)
        {
            return _femaleOutfits[i];
        }


        /// <summary>
        /// Same lookup as GetMmaleHairstyle; valid keys are 1 to 5.
        /// </summary>
        public Texture2D GetMaleHairstyle(int i)
        {
            return _maleHairstyles[i];
        }


        public Texture2D GetMapInformationWindowBackground()
        {
            return _mapInfoBackground;
        }

        /// <summary>
        /// Only "snail" is registered.
        /// </summary>
        public Texture2D GetCollectionSymbol(string collectionName)
        {
            return _collectionSymbols[collectionName];
        }

        public Texture2D GetBagIcon()
        {
            return _bagIcon;
        }

        public Texture2D GetSafeIcon()
        {
            return _safeIcon;
        }

        public Texture2D GetMenuBackground()
        {
            return _menuBackground;
        }

        public Texture2D GetMapBackground()
        {
            return _mapBackground;
        }

        public Texture2D GetMapTile()
        {
            return _mapTile;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a MapIcon value that was not added in LoadContent.
        /// </summary>
        public Texture2D GetMapIcon(MapIcon mapIcon)
        {
            return _mapIcons[mapIcon];
        }

        public Texture2D GetTalkBarTop()
        {
            return _talkBarTop;
        }
        
        public Texture2D GetTalkBarMid()
        {
            return _talkBarMid;
        }

        public Texture2D GetTalkBarBottom()
        {
            return _talkBarBottom;
        }

        /// <summary>
        /// Returns the gold border texture loaded from GUI/MapTileGoldenBorder for map tiles.
        /// </summary>
        public Texture2D GetGoldenBorder()
        {
            return _mapTileGoldenBorder;
        }

        /// <summary>
        /// The boss health bar has separate background and bar textures, returned by this getter
        /// and the next one.
        /// </summary>
        public Texture2D GetBossHPBackground()
        {
            return _bossHPBackground;
        }

        public Texture2D GetBossHPBar()
        {
            return _bossHPBar;
        }
    }
}
