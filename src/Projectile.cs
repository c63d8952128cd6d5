/*
 * Enumerates eight projectile kinds, from Arrow at 0 to FirebreathProjectile at 7.
 */
namespace talvoVan {
    public enum Projectile {
        Arrow,
        Dwarven_axe,
        Bomb,
        Fireball,
        GrapplingHook,
        MageCrossbowArrow,
        SpiderWeb,
        FirebreathProjectile
    }
}
