/*
 * Records which tile type a placed tile entity was made from; the type is fixed at construction.
 */
using MonoGame.Extended.Entities.Components;

namespace talvoVan.MapEditor
{
    public class TileComponent : EntityComponent
    {
        private TileEnum _tileType;
        public TileEnum TileType { get => _tileType; }
        public TileComponent(TileEnum tileType)
        {
            _tileType = tileType;
        }
    }
}
