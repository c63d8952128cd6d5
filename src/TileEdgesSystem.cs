// Replaces the class TileEdgesSystem missing from the first commit (registered in GameState and
// MainMenuState, with InitializeSystem called after the map loads), written from
// GroundTileComponent and the ground tiles EntityFactory creates.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Sprites;
using MonoGame.Extended.TextureAtlases;

namespace talvoVan
{
    /// <summary>
    /// Gives each ground tile an edge on every side ("top", "right", "bottom", "left") that has no
    /// ground tile next to it, kept in the tile's Edges. An edge is region 1 of the tile's world
    /// atlas (128 px regions, drawn as the top edge) over the tile, turned a quarter per side.
    /// After InitializeSystem, tiles added or removed (lock-ins, explosions) update their
    /// neighbours' edges, and a removed tile's edges go with it.
    /// </summary>
    public class TileEdgesSystem : ComponentSystem
    {
        private const int TileSize = 128;
        private static readonly string[] Sides = { "top", "right", "bottom", "left" };
        private static readonly Point[] Offsets = { new Point(0, -1), new Point(1, 0), new Point(0, 1), new Point(-1, 0) };

        private EntityFactory _entityFactory;
        private EntityComponentSystem _entityComponentSystem;
        private Dictionary<Point, GroundTileComponent> _tiles;
        private Dictionary<Texture2D, TextureAtlas> _atlases;
        private bool _isInitialized;

        public TileEdgesSystem(EntityFactory entityFactory, EntityComponentSystem entityComponentSystem)
        {
            _entityFactory = entityFactory;
            _entityComponentSystem = entityComponentSystem;
            _tiles = new Dictionary<Point, GroundTileComponent>();
            _atlases = new Dictionary<Texture2D, TextureAtlas>();
            _isInitialized = false;
        }

        /// <summary>
        /// Creates the edges of every ground tile the map has loaded.
        /// </summary>
        public void InitializeSystem()
        {
            _isInitialized = true;
            foreach (var cell in _tiles.Keys.ToList())
            {
                updateEdges(cell);
            }
        }

        protected override void OnComponentAttached(EntityComponent component)
        {
            var tile = component as GroundTileComponent;
            if (tile != null)
            {
                Point cell = cellOf(tile);
                _tiles[cell] = tile;
                if (_isInitialized)
                {
                    updateEdges(cell);
                    updateNeighbours(cell);
                }
            }

            base.OnComponentAttached(component);
        }

        protected override void OnComponentDetached(EntityComponent component)
        {
            var tile = component as GroundTileComponent;
            GroundTileComponent stored;
            if (tile != null)
            {
                Point cell = cellOf(tile);
                if (_tiles.TryGetValue(cell, out stored) && stored == tile)
                {
                    _tiles.Remove(cell);
                }
                tile.DestroyEdges();
                if (_isInitialized)
                {
                    updateNeighbours(cell);
                }
            }

            base.OnComponentDetached(component);
        }

        private static Point cellOf(GroundTileComponent tile)
        {
            return new Point((int)(tile.Entity.Position.X / TileSize), (int)(tile.Entity.Position.Y / TileSize));
        }

        private void updateNeighbours(Point cell)
        {
            foreach (var offset in Offsets)
            {
                updateEdges(cell + offset);
            }
        }

        /// <summary>
        /// Adds the missing edges of the tile at cell and removes those that now face a tile.
        /// </summary>
        private void updateEdges(Point cell)
        {
            GroundTileComponent tile;
            if (!_tiles.TryGetValue(cell, out tile))
            {
                return;
            }

            for (int i = 0; i < Sides.Length; i++)
            {
                bool isOpen = !_tiles.ContainsKey(cell + Offsets[i]);
                Entity edge;
                bool hasEdge = tile.Edges.TryGetValue(Sides[i], out edge);
                if (isOpen && !hasEdge)
                {
                    tile.Edges[Sides[i]] = createEdge(tile, i);
                }
                else if (!isOpen && hasEdge)
                {
                    edge.Destroy();
                    tile.Edges.Remove(Sides[i]);
                }
            }
        }

        private Entity createEdge(GroundTileComponent tile, int side)
        {
            Sprite tileSprite = tile.Entity.GetComponent<TransformableComponent<Sprite>>().Target;
            Texture2D texture = tileSprite.TextureRegion.Texture;
            TextureAtlas atlas;
            if (!_atlases.TryGetValue(texture, out atlas))
            {
                atlas = TextureAtlas.Create("TileEdges", texture, TileSize, TileSize);
                _atlases.Add(texture, atlas);
            }

            Entity edge = _entityComponentSystem.CreateEntity(tile.Entity.Position, side * MathHelper.PiOver2);
            Sprite sprite = new Sprite(texture);
            sprite.TextureRegion = atlas[1];
            // Drawn just in front of the tile.
            sprite.Depth = tileSprite.Depth - 0.01f;
            edge.AttachComponent(new TransformableComponent<Sprite>(sprite));
            return edge;
        }
    }
}
