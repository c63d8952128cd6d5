/*
 * Holds the current game session in the static Instance. MakeOneMapSession loads one named map
 * through Map.LoadMap, makes it CurrentMap, publishes the new session and marks the map as not
 * finished.
 */
namespace talvoVan
{
    public class Session
    {
        public static Session Instance { get;  set; }

        public Map CurrentMap { get; set; }
        public Map StartingMap { get; set; }
        public bool MapFinished { get; set; }
        public World World { get; set; }

        public static void MakeOneMapSession(string mapName)
        {
            Session s = new Session();
            s.CurrentMap = Map.LoadMap(mapName);
            Instance = s;
            s.MapFinished = false;
        }

        public Session()
        {

        }
    }
}
