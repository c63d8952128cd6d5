/*
 * Maps each map-editor tile enum value to a freshly built MonoGame.Extended Sprite. The image
 * comes either from the current world's texture atlas or from the shared game content manager. A
 * single lazily created instance is reached through Instance. SetWorld must run first so that the
 * world atlas and the content manager reference are stored, and GetTextureRegion then reads them
 * on every call. Most object tiles go through the caseObject helper, while NPCs, option icons,
 * waypoints and portal triggers are assembled inline, some tinted or flipped, and values with no
 * mapping yield null.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Sprites;
using MonoGame.Extended.TextureAtlases;

namespace talvoVan.MapEditor
{
    public class TileEnumToTextureService
    {
        /// <summary>
        /// Backing store for Instance; stays null until Instance is first read.
        /// </summary>
        public static TileEnumToTextureService _instance;
        /// <summary>
        /// Atlas of the world chosen in SetWorld; only the ground, solid ground and gem cases index
        /// into it, so switching worlds changes only those sprites.
        /// </summary>
        private TextureAtlas _worldTextureAtlas;
        /// <summary>
        /// Cached from GameMain.Instance in SetWorld; every case other than ground, solid ground
        /// and the gems reads content through this reference.
        /// </summary>
        private ContentManager _contentManager;

        public static TileEnumToTextureService Instance
        {
            get
            {
                // Creates the instance on first access; later reads return the same object, which
                // keeps whatever world SetWorld last stored.
                if (_instance == null)
                {
                    _instance = new TileEnumToTextureService();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Must be called before GetTextureRegion: until then both fields are null and any case
        /// that reaches them throws NullReferenceException. Calling it again replaces the world
        /// atlas, so sprites built afterwards use the new world's tiles.
        /// </summary>
        public void SetWorld(World world)
        {
            _worldTextureAtlas = GameMain.Instance.ContentManager.GetWorldTextureAtlas(world);
            _contentManager    = GameMain.Instance.ContentManager;
        }

        /// <summary>
        /// Builds a new Sprite on each call, so a caller may change its colour, effect or region
        /// without touching other tiles. The integer indexes pick regions inside the named atlas;
        /// for example gems_blue takes region 4 of the world atlas, while object tiles take region
        /// 0 of their own atlas.
        /// </summary>
        public Sprite GetTextureRegion(TileEnum tileEnum)
        {
            switch(tileEnum)
            {
                case TileEnum.ground:
                    return new Sprite(_worldTextureAtlas.Texture) { TextureRegion = _worldTextureAtlas[0] };
                case TileEnum.solid_ground:
                    return new Sprite(_worldTextureAtlas.Texture) { TextureRegion = _worldTextureAtlas[3] };
                case TileEnum.gems_blue:
                    return new Sprite(_worldTextureAtlas.Texture) { TextureRegion = _worldTextureAtlas[4] };
                case TileEnum.gems_yellow:
                    return new Sprite(_worldTextureAtlas.Texture) { TextureRegion = _worldTextureAtlas[7] };
                case TileEnum.gems_green:
                    return new Sprite(_worldTextureAtlas.Texture) { TextureRegion = _worldTextureAtlas[5] };
                case TileEnum.gems_red:
                    return new Sprite(_worldTextureAtlas.Texture) { TextureRegion = _worldTextureAtlas[6] };
                case TileEnum.gems_white:
                    return new Sprite(_worldTextureAtlas.Texture) { TextureRegion = _worldTextureAtlas[8] };
                case TileEnum.wooden_pillar:
                    // Same construction as caseObject, written out inline: the object's atlas
                    // texture with its region 0.
                    return new Sprite(_contentManager.GetObject(TileEnum.wooden_pillar).Texture) { TextureRegion = _contentManager.GetObject(TileEnum.wooden_pillar)[0] };
                case TileEnum.wooden_roof_supports:
                    // No region is assigned here, so the sprite keeps the setup its constructor
                    // gives it from the bare texture rather than one indexed region; the board
                    // case below does the same.
                    return new Sprite(_contentManager.GetObject(TileEnum.wooden_roof_supports).Texture);
                case TileEnum.options_save:
                    // Save, load and quit share one options-icon atlas and take its regions 0, 1
                    // and 2 in that order.
                    return new Sprite(_contentManager.GetMapEditorOptionsIcons().Texture) { TextureRegion = _contentManager.GetMapEditorOptionsIcons()[0] };
                case TileEnum.options_load:
                    return new Sprite(_contentManager.GetMapEditorOptionsIcons().Texture) { TextureRegion = _contentManager.GetMapEditorOptionsIcons()[1] };
                case TileEnum.options_quit:
                    return new Sprite(_contentManager.GetMapEditorOptionsIcons().Texture) { TextureRegion = _contentManager.GetMapEditorOptionsIcons()[2] };
                case TileEnum.player_start:
                    // Region 0 of the editor player atlas, also used for options_test further
                    // down.
                    return new Sprite(_contentManager.GetMapEditorPlayer().Texture) { TextureRegion =  _contentManager.GetMapEditorPlayer()[0] };
                case TileEnum.dwarf_soldier:
                    // GetNPC returns an object whose shape differs by NPC; for the dwarf soldier
                    // it is cast to List<object> and element 2 to Texture2D. If that layout
                    // changes, the casts throw InvalidCastException or the index throws
                    // ArgumentOutOfRangeException.
                    return new Sprite((Texture2D)((List<object>)_contentManager.GetNPC(NPC.Dwarf_soldier))[2]);
                case TileEnum.dwarf_archer:
                    // dwarf_archer reads the dwarf soldier's entry, so both tiles show the same
                    // image.
                    return new Sprite((Texture2D)((List<object>)_contentManager.GetNPC(NPC.Dwarf_soldier))[2]);
                case TileEnum.chest_gold:
                    return new Sprite(_contentManager.GetObject(TileEnum.chest_gold).Texture) { TextureRegion = _contentManager.GetObject(TileEnum.chest_gold)[0] };
                case TileEnum.chest_silver:
                    return new Sprite(_contentManager.GetObject(TileEnum.chest_silver).Texture) { TextureRegion = _contentManager.GetObject(TileEnum.chest_silver)[0] };
                case TileEnum.snake:
                    // Snake and snail are stored as a list of atlases; the first atlas supplies
                    // both the texture and its first region.
                    return new Sprite(((List<TextureAtlas>)_contentManager.GetNPC(NPC.Snake))[0].Texture) { TextureRegion = ((List<TextureAtlas>)_contentManager.GetNPC(NPC.Snake))[0][0] };
                case TileEnum.bat:
                    // Bat, spider and rat are stored as a single atlas; spider takes region 2, bat
                    // and rat take region 0.
                    return new Sprite(((TextureAtlas)_contentManager.GetNPC(NPC.Bat)).Texture) { TextureRegion = ((TextureAtlas)_contentManager.GetNPC(NPC.Bat))[0] };
                case TileEnum.board:
                    return new Sprite(_contentManager.GetObject(TileEnum.board).Texture);
                case TileEnum.action_trigger:
                    // Action triggers are drawn with the HP block texture as their editor marker.
                    return new Sprite(_contentManager.GetHPBlock());
                case TileEnum.lamp_hanging:
                    return new Sprite(_contentManager.GetObject(TileEnum.lamp_hanging).Texture) { TextureRegion = _contentManager.GetObject(TileEnum.lamp_hanging)[0] };
                case TileEnum.lamp_standing:
                    return new Sprite(_contentManager.GetObject(TileEnum.lamp_standing).Texture) { TextureRegion = _contentManager.GetObject(TileEnum.lamp_standing)[0] };
                case TileEnum.wooden_box:
                    return new Sprite(_contentManager.GetObject(TileEnum.wooden_box).Texture) { TextureRegion = _contentManager.GetObject(TileEnum.wooden_box)[0] };
                case TileEnum.wooden_box_pile:
                    return new Sprite(_contentManager.GetObject(TileEnum.wooden_box_pile).Texture) { TextureRegion = _contentManager.GetObject(TileEnum.wooden_box_pile)[0] };
                case TileEnum.minecart:
                    return caseObject(TileEnum.minecart);
                case TileEnum.wooden_table:
                    return caseObject(TileEnum.wooden_table);
                case TileEnum.stones:
                    return caseObject(TileEnum.stones);
                case TileEnum.exit_portal_mine:
                    return caseObject(TileEnum.exit_portal_mine);
                case TileEnum.wooden_chair:
                    return caseObject(TileEnum.wooden_chair);
                case TileEnum.wooden_chair_flip:
                    // Builds a fresh chair sprite and mirrors it horizontally; because caseObject
                    // returns a new sprite each time, the plain wooden_chair tile is unaffected.
                    Sprite wooden_chair = caseObject(TileEnum.wooden_chair);
                    wooden_chair.Effect = SpriteEffects.FlipHorizontally;
                    return wooden_chair;
                case TileEnum.throne_room:
                    return caseObject(TileEnum.throne_room);
                case TileEnum.candle:
                    return caseObject(TileEnum.candle);
                case TileEnum.spider:
                    return new Sprite(((TextureAtlas)_contentManager.GetNPC(NPC.Spider)).Texture) { TextureRegion = ((TextureAtlas)_contentManager.GetNPC(NPC.Spider))[2] };
                case TileEnum.snail:
                    return new Sprite(((List<TextureAtlas>)_contentManager.GetNPC(NPC.Snail))[0].Texture) { TextureRegion = ((List<TextureAtlas>)_contentManager.GetNPC(NPC.Snail))[0][0] };
                case TileEnum.options_generate:
                    // The generate option is shown as the black square texture.
                    return new Sprite(_contentManager.GetBlackSquare());
                case TileEnum.shop_pedestal:
                    return caseObject(TileEnum.shop_pedestal);
                case TileEnum.lobby_floating_crystal:
                    return caseObject(TileEnum.lobby_floating_crystal);
                case TileEnum.collections_sign:
                    return caseObject(TileEnum.collections_sign);
                case TileEnum.mines_sign:
                    return caseObject(TileEnum.mines_sign);
                case TileEnum.shop_general_sign:
                    return caseObject(TileEnum.shop_general_sign);
                case TileEnum.shop_weapons_sign:
                    return caseObject(TileEnum.shop_weapons_sign);
                case TileEnum.lobby_portal:
                    // lobby_portal builds its sprite from the exit_portal_mine object atlas, so
                    // both portals look the same in the editor.
                    return caseObject(TileEnum.exit_portal_mine);
                case TileEnum.exit_crystal:
                    return caseObject(TileEnum.exit_crystal);
                case TileEnum.exit_pedestal:
                    return caseObject(TileEnum.exit_pedestal);
                case TileEnum.options_test:
                    return new Sprite(_contentManager.GetMapEditorPlayer().Texture) { TextureRegion = _contentManager.GetMapEditorPlayer()[0] };
                case TileEnum.crystal_waypoint_slow:
                    // The three waypoint speeds share the white gem texture and differ only by
                    // tint: BlueViolet for slow, YellowGreen for mid and Orange for fast. Charge
                    // portal triggers t1 to t3 use the same three colours in the same order.
                    return new Sprite(_contentManager.GetItem(Item.Gem_white).Texture) { Color = Color.BlueViolet };
                case TileEnum.crystal_waypoint_mid:
                    return new Sprite(_contentManager.GetItem(Item.Gem_white).Texture) { Color = Color.YellowGreen };
                case TileEnum.crystal_waypoint_fast:
                    return new Sprite(_contentManager.GetItem(Item.Gem_white).Texture) { Color = Color.Orange };
                    
                case TileEnum.mushroom:
                    return caseObject(TileEnum.mushroom);
                case TileEnum.mushroom_explosive:
                    return caseObject(TileEnum.mushroom_explosive);
                case TileEnum.rat:
                    return new Sprite(((TextureAtlas)_contentManager.GetNPC(NPC.Rat)).Texture) { TextureRegion = ((TextureAtlas)_contentManager.GetNPC(NPC.Rat))[0] };
                case TileEnum.charge_portal_trigger_t1:
                    // The scroll_portal effect is looked up by name twice in each of these cases,
                    // once for the texture and once for region 0.
                    return new Sprite(_contentManager.GetEffect("scroll_portal").Texture) { TextureRegion = _contentManager.GetEffect("scroll_portal")[0], Color = Color.BlueViolet };
                case TileEnum.charge_portal_trigger_t2:
                    return new Sprite(_contentManager.GetEffect("scroll_portal").Texture) { TextureRegion = _contentManager.GetEffect("scroll_portal")[0], Color = Color.YellowGreen };
                case TileEnum.charge_portal_trigger_t3:
                    return new Sprite(_contentManager.GetEffect("scroll_portal").Texture) { TextureRegion = _contentManager.GetEffect("scroll_portal")[0], Color = Color.Orange };
                case TileEnum.charging_crystal:
                    return caseObject(TileEnum.charging_crystal);
                case TileEnum.collect_crystal_blue:
                    // Collect crystals reuse the charging crystal object and set the tint after
                    // construction. Blue, green and red become LightBlue, GreenYellow and
                    // IndianRed, matching the collect portal triggers below.
                    Sprite cc_blue = caseObject(TileEnum.charging_crystal);
                    cc_blue.Color = Color.LightBlue;
                    return cc_blue;
                case TileEnum.collect_crystal_green:
                    Sprite cc_green = caseObject(TileEnum.charging_crystal);
                    cc_green.Color = Color.GreenYellow;
                    return cc_green;
                case TileEnum.collect_crystal_red:
                    Sprite cc_red = caseObject(TileEnum.charging_crystal);
                    cc_red.Color = Color.IndianRed;
                    return cc_red;
                case TileEnum.collect_portal_trigger_blue:
                    return new Sprite(_contentManager.GetEffect("scroll_portal").Texture) { TextureRegion = _contentManager.GetEffect("scroll_portal")[0], Color = Color.LightBlue };
                case TileEnum.collect_portal_trigger_green:
                    return new Sprite(_contentManager.GetEffect("scroll_portal").Texture) { TextureRegion = _contentManager.GetEffect("scroll_portal")[0], Color = Color.GreenYellow };
                case TileEnum.collect_portal_trigger_red:
                    return new Sprite(_contentManager.GetEffect("scroll_portal").Texture) { TextureRegion = _contentManager.GetEffect("scroll_portal")[0], Color = Color.IndianRed };
                // Any enum value without a case yields null, so callers need to check the result
                // before drawing it.
                default:
                    return null;
            }      
        }

        /// <summary>
        /// Shared builder for object tiles: fetches the object's atlas from the content manager and
        /// uses its texture and region 0. It relies on SetWorld having stored the content manager.
        /// </summary>
        private Sprite caseObject(TileEnum en)
        {
            return new Sprite(_contentManager.GetObject(en).Texture) { TextureRegion = _contentManager.GetObject(en)[0] };
        }
    }
}
