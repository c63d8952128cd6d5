/*
 * Enumerates nine music tracks, MineWorld_General at 0 through Victory at 8.
 */
namespace talvoVan {
    public enum Music {
        MineWorld_General,
        KingCutscene,
        Lobby,
        DeathMusic,
        Map,
        TheMage,
        MineWorld_General2,
        MineWorld_General3,
        Victory,
    }
}
