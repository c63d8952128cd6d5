/*
 * Enumerates nineteen item kinds: weapons, five coloured gems, a potion, a bomb, silver and gold
 * keys, snail hearts and a mushroom.
 */
namespace talvoVan {
    public enum Item {
        Iron_sword,
        Simple_bow,
        Gem_blue,
        Gem_yellow,
        Gem_green,
        Gem_red,
        Gem_white,
        Health_potion,
        Bomb,
        Key_silver,
        Key_gold,
        Stick,
        Fire_Staff,
        Crossbow,
        Dwarven_Axe,
        Mage_Crossbow,
        SnailHeart,
        SnailHeartBroken,
        Mushroom
    }
}
