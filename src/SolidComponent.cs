using MonoGame.Extended.Entities.Components;
using System.Linq;

namespace talvoVan
{
    /// <summary>
    /// Grid cell of a solid tile.
    /// </summary>
    public class SolidComponent : EntityComponent
    {
        //order x & y from left (0) and top (0)
        public int X { get; set; }
        public int Y { get; set; }

        public SolidComponent(int x, int y)
        {
            X = x;
            Y = y;
        }

    }
}
