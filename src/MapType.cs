/*
 * Enumerates seven map kinds, from SpecialMap at 0 to Lobby at 6.
 */
namespace talvoVan {
    public enum MapType {
        SpecialMap,
        Search,
        Rush,
        Charge,
        Collect,
        BossMap,
        Lobby,
    }
}
