/*
 * Creates one tile entity per grid cell from the currently chosen TileToCreate, names it by its
 * cell and places it at the cell's centre. Callers set TileToCreate first. A cell that already
 * holds a tile has that entity destroyed and replaced.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan.MapEditor
{
    public class TileFactory
    {
        public TileEnum TileToCreate { get; set; }
        private MonoGame.Extended.TextureAtlases.TextureAtlas _textureAtlas;
        public MonoGame.Extended.TextureAtlases.TextureAtlas TextureAtlas { get => _textureAtlas; }

        private EntityComponentSystem _entityComponentSystem;
        public EntityComponentSystem EntityComponentSystem { get => _entityComponentSystem; }

        public TileFactory(World world, EntityComponentSystem entityComponentSystem)
        {
            _textureAtlas = GameMain.Instance.ContentManager.GetWorldTextureAtlas(world);
            _entityComponentSystem = entityComponentSystem;
        }
        public Entity CreateTile(int X, int Y)
        {
            // Cell names follow 'tile X: {X} Y: {Y}', which callers also use to find a tile, so
            // the old tile is looked up by name and removed to keep one tile per cell.
            Entity oldEntity = _entityComponentSystem.GetEntity("tile X: " + X + " Y: " + Y);
            if(oldEntity != null)
            {
                _entityComponentSystem.DestroyEntity(oldEntity);
            }

            // Uses the same centre formula as the grid frames, so cell 2 lands at 2 * 128 + 64 =
            // 320.
            Entity entity = _entityComponentSystem.CreateEntity("tile X: " + X + " Y: " + Y,
                new Vector2(X*128+64, Y*128+64));

            MonoGame.Extended.Sprites.Sprite tileToCreateSprite = TileEnumToTextureService.Instance.GetTextureRegion(TileToCreate);
            entity.AttachComponent(new MonoGame.Extended.Entities.Components.TransformableComponent<MonoGame.Extended.Sprites.Sprite>(tileToCreateSprite));
            entity.AttachComponent(new TileComponent(TileToCreate));

            return entity;
        }
    }
}
