// Replaces the class LoadMapService missing from the first commit, written from GameState and
// MainMenuState and the map editor's file format (MapEditor/SaveLoadSystem.cs).
using System;
using System.IO;

namespace talvoVan
{
    /// <summary>
    /// Reads Content/Maps/{name}.maptiles: one line per row (Y), space-separated values per column
    /// (X), each (int)TileEnum + 1 with 0 for an empty cell; every filled cell is created through
    /// TileEnumToEntityService, row by row.
    /// </summary>
    public class LoadMapService
    {
        private TileEnumToEntityService _tileEnumToEntityService;

        public LoadMapService(EntityFactory entityFactory)
        {
            _tileEnumToEntityService = new TileEnumToEntityService(entityFactory);
        }

        public void LoadMap(string name)
        {
            string[] rows = File.ReadAllLines("Content/Maps/" + name + ".maptiles");
            for (int y = 0; y < rows.Length; y++)
            {
                string[] values = rows[y].Split(new[] { ' ', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                for (int x = 0; x < values.Length; x++)
                {
                    int value = int.Parse(values[x]);
                    if (value != 0)
                    {
                        _tileEnumToEntityService.GetEntity(x, y, (TileEnum)(value - 1));
                    }
                }
            }
        }
    }
}
