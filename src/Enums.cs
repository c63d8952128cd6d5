/*
 * Declares the named value sets the game works with: sound effects, map-specific mechanics, game
 * states, tile kinds, menu views, weapons, weapon categories and worlds. No member is given an
 * explicit number, so each member's underlying int is its position counted from zero. Inserting or
 * reordering members therefore changes the numbers of the members after them.
 */
namespace talvoVan
{
    /// <summary>
    /// An SFX variable left at its default holds Coin, the member at zero, not Nothing, which sits
    /// at 27.
    /// </summary>
    public enum SFX
    {
        Coin,
        Bomb_explosion,
        Fireball_cast,
        Fireball_portal_spawn,
        Exit_portal_idle,
        Potion_use,
        Sword_swing,
        Bow_shoot,
        Arrow_hit,
        Money_pickup,
        Item_pickup,
        Keys_pickup,
        Male_hit,
        Female_hit,
        Dwarf_death,
        Default_death,
        Open_chest,
        Portal_opening,
        Earthquake,
        Portal_burn,
        Healing_spell,
        Fail,
        Crossbow,
        Mage_crossbow,
        Explosion_boots,
        Boing,
        SpiderSpit,
        Nothing,
        Blow,
        Gulp_dwarf,
        Snail_heart,
        Crunch,
        Mushroom_gas,
        Rat,
        Crystal_Destruction,
        Beep,
        The_Mage_Death
    }
    /// <summary>
    /// None is at zero, so a SpecialMapMechanics field that is never assigned reads as None.
    /// </summary>
    public enum SpecialMapMechanics
    {
        None,
        TestMap,
        Tutorial,
        TutorialKingCutscene,
        Lobby,
        MinesSearch01,
        MinesRush03,
        TheMage
    }
    public enum States
    {
        main_menu,
        game,
        test_state,
        map_creator,
        start_screen,
        thank_you_screen,
        world_map,
        credits
    }
    /// <summary>
    /// Tile kinds are numbered 0 for ground through 61 for collect_crystal_blue, in the order
    /// listed. New kinds added at the end leave the earlier numbers unchanged.
    /// </summary>
    public enum TileEnum
    {
        ground,
        solid_ground,
        gems_blue,
        gems_yellow,
        gems_green,
        gems_red,
        gems_white,
        wooden_pillar,
        wooden_roof_supports,
        dwarf_soldier,
        player_start,
        options_save,
        options_load,
        options_quit,
        dwarf_archer,
        chest_silver,
        chest_gold,
        snake,
        bat,
        board,
        action_trigger,
        lamp_standing,
        lamp_hanging,
        wooden_box,
        wooden_box_pile,
        minecart,
        wooden_table,
        wooden_chair,
        stones,
        exit_portal_mine,
        wooden_chair_flip,
        throne_room,
        candle,
        spider,
        snail,
        options_generate,
        shop_pedestal,
        lobby_floating_crystal,
        collections_sign,
        mines_sign,
        shop_general_sign,
        shop_weapons_sign,
        lobby_portal,
        exit_crystal,
        exit_pedestal,
        options_test,
        crystal_waypoint_slow,
        crystal_waypoint_mid,
        crystal_waypoint_fast,
        mushroom,
        mushroom_explosive,
        rat,
        charge_portal_trigger_t1,
        charge_portal_trigger_t2,
        charge_portal_trigger_t3,
        charging_crystal,
        collect_portal_trigger_red,
        collect_portal_trigger_green,
        collect_portal_trigger_blue,
        collect_crystal_red,
        collect_crystal_green,
        collect_crystal_blue
    }
    /// <summary>
    /// Views has no access modifier, so it is internal to its assembly, while the other enums here
    /// are public.
    /// </summary>
    enum Views
    {
        main,
        options,
        resolution,
        language,
        select_character,
        new_character,
        texture_pack,
        name_character
    }
    /// <summary>
    /// Nothing is at zero, so it is the default WeaponEnum value.
    /// </summary>
    public enum WeaponEnum
    {
        Nothing,
        Dwarven_axe,
        Iron_sword,
        Simple_bow,
        Crossbow,
        Stick,
        Fire_Staff,
        Mage_Crossbow,
        SnailHeart,
        SnailHeartBroken
    }
    /// <summary>
    /// Sword is at zero, so it is the default WeaponType.
    /// </summary>
    public enum WeaponType
    {
        Sword,
        Bow,
        Staff
    }
    /// <summary>
    /// Test is at zero, so a World that is never assigned reads as Test.
    /// </summary>
    public enum World
    {
        Test, Mine, Lobby
    }
}
