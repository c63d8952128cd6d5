/*
 * Marks one editor grid cell by its column and row, with a highlight flag that starts off.
 */
using MonoGame.Extended.Entities.Components;

namespace talvoVan.MapEditor
{
    public class GridComponent : EntityComponent
    {
        public bool IsActive { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public GridComponent(int x, int y)
        {
            IsActive = false;
            X = x;
            Y = y;
        }
    }
}
