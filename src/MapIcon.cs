/*
 * Enumerates six map icon kinds, Boss_TheMage at 0 to Locked at 5.
 */
namespace talvoVan {
    public enum MapIcon {
        Boss_TheMage,
        Search,
        Rush,
        Charge,
        Collect,
        Locked
    }
}
