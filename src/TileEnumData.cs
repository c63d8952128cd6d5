/*
 * Exposes public static counts for four tile categories; the constructor does nothing.
 */
namespace talvoVan
{
    public class TileEnumData
    {
        public static int GROUND_TILES = 7;
        public static int OBJECT_TILES = 2;
        public static int ENEMIES_TILES = 2;
        public static int LEVEL_TILES = 1;

        public TileEnumData()
        {
        }
    }
}
