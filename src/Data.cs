/*
 * Names thirty-one keys: name, gender flag, outfit and hairstyle, red, green and blue parts for
 * hair, top, bottom, boots and skin, coins, shop and boss counts of potions, bombs and keys, and
 * three memorized weapons.
 */
namespace talvoVan {
    public enum Data {
        Name,
        IsFemale,
        Outfit,
        Hairstyle,
        HairR,
        HairG,
        HairB,
        TopR,
        TopG,
        TopB,
        BottomR,
        BottomG,
        BottomB,
        BootsR,
        BootsG,
        BootsB,
        SkinR,
        SkinG,
        SkinB,
        Coins,
        ShopPotions,
        BossPotions,
        ShopBombs,
        BossBombs,
        ShopSilverKeys,
        BossSilverKeys,
        ShopGoldKeys,
        BossGoldKeys,
        MemorizedWeapon1,
        MemorizedWeapon2,
        MemorizedWeapon3
    }
}
