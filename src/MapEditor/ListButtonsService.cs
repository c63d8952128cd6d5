/*
 * Builds the palettes of tile buttons the map editor offers, with one static method per category:
 * terrain tiles, decorative objects, enemies, level objects and editor options. Each call creates
 * new MapCreatorTileButton instances that pair a TileEnum value with a label from LanguagePack.
 * The object, enemy and level-object lists start with entries shared by every map. They then
 * append entries chosen by the current map's World and, for level objects, its MapType.
 * Session.Instance.CurrentMap is read at the moment of the call, so it must be set beforehand, and
 * a list built earlier does not follow later changes to the map.
 */
using System.Collections.Generic;

namespace talvoVan.MapEditor
{
    /// <summary>
    /// Holds no state; every method is static and returns a new list, so a caller can change its
    /// result without affecting any other list.
    /// </summary>
    public class ListButtonsService
    {
        /// <summary>
        /// Terrain tiles ignore the current map, so this always returns the same seven entries in
        /// this order, with labels looked up again on each call.
        /// </summary>
        public static List<MapCreatorTileButton> ListTileButtons()
        {
            // The order of the initializer is the order of the returned list.
            return new List<MapCreatorTileButton>
           {
               new MapCreatorTileButton(TileEnum.ground, LanguagePack.Instance["basictile"]),
               new MapCreatorTileButton(TileEnum.solid_ground, LanguagePack.Instance["undestroyabletile"]),
               new MapCreatorTileButton(TileEnum.gems_blue, LanguagePack.Instance["gems1"]),
               new MapCreatorTileButton(TileEnum.gems_yellow, LanguagePack.Instance["gems2"]),
               new MapCreatorTileButton(TileEnum.gems_green, LanguagePack.Instance["gems3"]),
               new MapCreatorTileButton(TileEnum.gems_red, LanguagePack.Instance["gems4"]),
               new MapCreatorTileButton(TileEnum.gems_white, LanguagePack.Instance["gems5"])
           };
        }

        /// <summary>
        /// The two chests and the board are offered in every world and always come first, ahead of
        /// the world-specific group.
        /// </summary>
        public static List<MapCreatorTileButton> ListObjectsButtons()
        {
            List<MapCreatorTileButton> listObjects = new List<MapCreatorTileButton>();

            listObjects.AddRange(new List<MapCreatorTileButton>() {
                new MapCreatorTileButton(TileEnum.chest_silver, LanguagePack.Instance["silverchest"]),
                new MapCreatorTileButton(TileEnum.chest_gold, LanguagePack.Instance["goldchest"]),
                new MapCreatorTileButton(TileEnum.board, LanguagePack.Instance["board"])
            });

            // Worked counts: a Mine map gets 3 + 12 = 15 buttons and a Lobby map gets 3 + 7 = 10.
            // Any other World value matches no case and leaves only the 3 shared entries.
            switch(Session.Instance.CurrentMap.World)
            {
                // Mine decorations include the plain and explosive mushroom as separate entries,
                // each with its own TileEnum value and label key.
                case World.Mine:
                    listObjects.AddRange(new List<MapCreatorTileButton>() {
                            new MapCreatorTileButton(TileEnum.wooden_pillar, LanguagePack.Instance["woodenpillar"]),
                            new MapCreatorTileButton(TileEnum.lamp_standing, LanguagePack.Instance["lampstanding"]),
                            new MapCreatorTileButton(TileEnum.lamp_hanging, LanguagePack.Instance["lamphanging"]),
                            new MapCreatorTileButton(TileEnum.wooden_box, LanguagePack.Instance["woodenbox"]),
                            new MapCreatorTileButton(TileEnum.wooden_box_pile, LanguagePack.Instance["woodenboxpile"]),
                            new MapCreatorTileButton(TileEnum.wooden_chair, LanguagePack.Instance["woodenchair"]),
                            new MapCreatorTileButton(TileEnum.wooden_chair_flip, LanguagePack.Instance["woodenchairflip"]),
                            new MapCreatorTileButton(TileEnum.wooden_table, LanguagePack.Instance["woodentable"]),
                            new MapCreatorTileButton(TileEnum.stones, LanguagePack.Instance["stones"]),
                            new MapCreatorTileButton(TileEnum.minecart, LanguagePack.Instance["minecart"]),
                            new MapCreatorTileButton(TileEnum.mushroom, LanguagePack.Instance["mushroom"]),
                            new MapCreatorTileButton(TileEnum.mushroom_explosive, LanguagePack.Instance["mushroom_explosive"])
                    });
                    break;
                // Lobby objects are the throne room, a candle, the floating crystal and the signs.
                case World.Lobby:
                    listObjects.AddRange(new List<MapCreatorTileButton>() {
                    new MapCreatorTileButton(TileEnum.throne_room, LanguagePack.Instance["throneroom"]),
                    new MapCreatorTileButton(TileEnum.candle, LanguagePack.Instance["candle"]),
                    new MapCreatorTileButton(TileEnum.lobby_floating_crystal, LanguagePack.Instance["lobbyfloatingcrystal"]),
                    new MapCreatorTileButton(TileEnum.collections_sign, LanguagePack.Instance["collectionssign"]),
                    new MapCreatorTileButton(TileEnum.mines_sign, LanguagePack.Instance["minessign"]),
                    new MapCreatorTileButton(TileEnum.shop_general_sign, LanguagePack.Instance["shopgeneralsign"]),
                    new MapCreatorTileButton(TileEnum.shop_weapons_sign, LanguagePack.Instance["shopweaponssign"])
                });
                    break;

            }

            return listObjects;
        }

        /// <summary>
        /// The snake is the only enemy offered in every world, and it is always first in the list.
        /// </summary>
        public static List<MapCreatorTileButton> ListEnemiesButtons()
        {
            List<MapCreatorTileButton> listEnemies = new List<MapCreatorTileButton>();

            listEnemies.AddRange(new List<MapCreatorTileButton>() {
                new MapCreatorTileButton(TileEnum.snake, LanguagePack.Instance["snake"]),
            });

            // A Mine map yields 1 + 5 = 6 enemies.
            switch (Session.Instance.CurrentMap.World)
            {
                case World.Mine:
                    listEnemies.AddRange(new List<MapCreatorTileButton>() {
                            new MapCreatorTileButton(TileEnum.dwarf_soldier, LanguagePack.Instance["dwarfsoldier"]),
                            new MapCreatorTileButton(TileEnum.dwarf_archer, LanguagePack.Instance["dwarfarcher"]),
                            new MapCreatorTileButton(TileEnum.bat, LanguagePack.Instance["bat"]),
                            new MapCreatorTileButton(TileEnum.spider, LanguagePack.Instance["spider"]),
                            new MapCreatorTileButton(TileEnum.rat, LanguagePack.Instance["rat"])
                    });
                    break;
                // Lobby appends an empty list, so a Lobby map gets only the snake, the same as any
                // world with no case here.
                case World.Lobby:
                    listEnemies.AddRange(new List<MapCreatorTileButton>() {
                    });
                    break;
            }

            return listEnemies;
        }
        
        /// <summary>
        /// Built in three layers in this order: the two entries every map needs (player start and
        /// action trigger), then goal objects for the MapType, then objects for the World.
        /// </summary>
        public static List<MapCreatorTileButton> ListLevelObjectsButtons()
        {
            List<MapCreatorTileButton> listObjects = new List<MapCreatorTileButton>();

            listObjects.AddRange(new List<MapCreatorTileButton>() {
                new MapCreatorTileButton(TileEnum.player_start, LanguagePack.Instance["playerstartingposition"]),
                new MapCreatorTileButton(TileEnum.action_trigger, LanguagePack.Instance["actiontrigger"])
            });

            // Only one case runs, so the exit entries shared between types, exit_pedestal and
            // exit_portal_mine, never appear twice in one list. Entries added: Search 3, Rush 6,
            // Charge 7, Collect 8, BossMap 1. Collect and BossMap do not offer exit_crystal, and a
            // MapType with no case adds nothing.
            switch (Session.Instance.CurrentMap.MapType)
            {
                case MapType.Search:
                    listObjects.AddRange(new List<MapCreatorTileButton>() {
                        new MapCreatorTileButton(TileEnum.exit_crystal, LanguagePack.Instance["exitcrystal"]),
                        new MapCreatorTileButton(TileEnum.exit_pedestal, LanguagePack.Instance["exitpedestal"]),
                        new MapCreatorTileButton(TileEnum.exit_portal_mine, LanguagePack.Instance["exitportal"]),
                });
                    break;
                // Rush adds three waypoint crystals (slow, mid and fast) between the exit crystal
                // and the pedestal.
                case MapType.Rush:
                    listObjects.AddRange(new List<MapCreatorTileButton>() {
                        new MapCreatorTileButton(TileEnum.exit_crystal, LanguagePack.Instance["exitcrystal"]),
                        new MapCreatorTileButton(TileEnum.crystal_waypoint_slow, LanguagePack.Instance["crystalwaypoint_slow"]),
                        new MapCreatorTileButton(TileEnum.crystal_waypoint_mid, LanguagePack.Instance["crystalwaypoint_mid"]),
                        new MapCreatorTileButton(TileEnum.crystal_waypoint_fast, LanguagePack.Instance["crystalwaypoint_fast"]),
                        new MapCreatorTileButton(TileEnum.exit_pedestal, LanguagePack.Instance["exitpedestal"]),
                        new MapCreatorTileButton(TileEnum.exit_portal_mine, LanguagePack.Instance["exitportal"]),
                });
                    break;
                // Charge adds a charging crystal and three tiered portal triggers, t1 to t3.
                case MapType.Charge:
                    listObjects.AddRange(new List<MapCreatorTileButton>() {
                        new MapCreatorTileButton(TileEnum.exit_crystal, LanguagePack.Instance["exitcrystal"]),
                        new MapCreatorTileButton(TileEnum.charging_crystal, LanguagePack.Instance["chargingcrystal"]),
                        new MapCreatorTileButton(TileEnum.charge_portal_trigger_t1, LanguagePack.Instance["portaltrigger1"]),
                        new MapCreatorTileButton(TileEnum.charge_portal_trigger_t2, LanguagePack.Instance["portaltrigger2"]),
                        new MapCreatorTileButton(TileEnum.charge_portal_trigger_t3, LanguagePack.Instance["portaltrigger3"]),
                        new MapCreatorTileButton(TileEnum.exit_pedestal, LanguagePack.Instance["exitpedestal"]),
                        new MapCreatorTileButton(TileEnum.exit_portal_mine, LanguagePack.Instance["exitportal"]),
                });
                    break;
                // Collect pairs each crystal colour (red, green, blue) with a portal trigger of
                // the same colour.
                case MapType.Collect:
                    listObjects.AddRange(new List<MapCreatorTileButton>() {
                        new MapCreatorTileButton(TileEnum.collect_crystal_red, LanguagePack.Instance["crystalred"]),
                        new MapCreatorTileButton(TileEnum.collect_crystal_green, LanguagePack.Instance["crystalgreen"]),
                        new MapCreatorTileButton(TileEnum.collect_crystal_blue, LanguagePack.Instance["crystalblue"]),
                        new MapCreatorTileButton(TileEnum.collect_portal_trigger_red, LanguagePack.Instance["portaltriggerred"]),
                        new MapCreatorTileButton(TileEnum.collect_portal_trigger_green, LanguagePack.Instance["portaltriggergreen"]),
                        new MapCreatorTileButton(TileEnum.collect_portal_trigger_blue, LanguagePack.Instance["portaltriggerblue"]),
                        new MapCreatorTileButton(TileEnum.exit_pedestal, LanguagePack.Instance["exitpedestal"]),
                        new MapCreatorTileButton(TileEnum.exit_portal_mine, LanguagePack.Instance["exitportal"]),
                });
                    break;
                // Boss maps get only the exit portal on top of the two shared entries.
                case MapType.BossMap:
                    listObjects.AddRange(new List<MapCreatorTileButton>() {
                        new MapCreatorTileButton(TileEnum.exit_portal_mine, LanguagePack.Instance["exitportal"])
                    });
                    break;
            }

            // Applied after the MapType switch whatever its result. Example: a Rush map in the
            // Mine world gets 2 + 6 + 1 = 9 buttons, ending with the snail, and a BossMap in the
            // Lobby gets 2 + 1 + 2 = 5.
            switch (Session.Instance.CurrentMap.World)
            {
                case World.Mine:
                    listObjects.AddRange(new List<MapCreatorTileButton>() {
                        new MapCreatorTileButton(TileEnum.snail, LanguagePack.Instance["snail"])});
                    break;
                // The shop pedestal and lobby portal are offered only in the Lobby world.
                case World.Lobby:
                    listObjects.AddRange(new List<MapCreatorTileButton>() {
                        new MapCreatorTileButton(TileEnum.shop_pedestal, LanguagePack.Instance["shoppedestal"]),
                        new MapCreatorTileButton(TileEnum.lobby_portal, LanguagePack.Instance["lobbyportal"])});
                    break;
            }

            return listObjects;
        }

        /// <summary>
        /// Editor commands reuse MapCreatorTileButton and are told apart by their options_ TileEnum
        /// values. The test entry's label is a fixed string rather than a LanguagePack lookup, so
        /// it does not change with the language.
        /// </summary>
        public static List<MapCreatorTileButton> ListOptionsButtons()
        {
            return new List<MapCreatorTileButton> {
                new MapCreatorTileButton(TileEnum.options_save, LanguagePack.Instance["save"]),
                new MapCreatorTileButton(TileEnum.options_load, LanguagePack.Instance["load"]),
                new MapCreatorTileButton(TileEnum.options_quit, LanguagePack.Instance["quit"]),
                new MapCreatorTileButton(TileEnum.options_generate, LanguagePack.Instance["map_generate"]),
                new MapCreatorTileButton(TileEnum.options_test, "Test map"),
            };
        }
    }
}
