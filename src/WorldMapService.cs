/*
 * Hands out maps for one World. Regular maps are drawn at random without replacement, and boss
 * maps and boss icons come in list order through separate counters. Only World.Mine fills the
 * lists; for any other world they stay null.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.TextureAtlases;
using System.Collections.Generic;
using System.Linq;

namespace talvoVan
{
    public class WorldMapService
    {
        private World _world;
        private List<string> _availableMaps;
        private List<string> _bossesMaps;
        private List<MapIcon> _bossesIcons;

        private int _bossMapInt;
        private int _bossIconInt;

        public WorldMapService(World world)
        {
            _world = world;

            _bossMapInt = 0;
            _bossIconInt = 0;

            if (world == World.Mine)
            {
                _availableMaps = new List<string>()
                { 
                    "MinesSearch02",
                    "MinesSearch03",
                    "MinesRush01",
                    "MinesRush02",
                    "MinesRush03",
                    "MinesCollect01",
                    "MinesCollect02",
                    "MinesCollect03",
                    "MinesCharge01"
                };

                _bossesMaps = new List<string>()
                {
                    "TheMage"
                };

                _bossesIcons = new List<MapIcon>()
                {
                    MapIcon.Boss_TheMage
                };
            }
        }

        public Map GetRandomMap()
        {
            // The chosen name is removed, so no regular map repeats. After all nine are taken,
            // Next(0) returns 0 and indexing the empty list throws.
            var rand = GameMain.Instance.Random.Next(_availableMaps.Count);

            var name = _availableMaps[rand];
            _availableMaps.Remove(name);

            return Map.LoadMap(name);
        }

        public Map GetBossMap()
        {
            // The counter is incremented before indexing, so the first call returns entry 0.
            // Calling more often than there are entries throws.
            _bossMapInt++;
            return Map.LoadMap(_bossesMaps[_bossMapInt-1]);
        }

        public MapIcon GetBossMapIcon()
        {
            // This counter is separate from _bossMapInt, so GetBossMap and GetBossMapIcon must be
            // called in pairs to keep map and icon matched.
            _bossIconInt++;
            return _bossesIcons[_bossIconInt-1];
        }
    }
}
