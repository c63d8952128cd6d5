// Replaces the class EntityFactory missing from the first commit, written from its callers
// (TileEnumToEntityService, GameState, MainMenuState, PillarDestructionSystem, TheMage) and the
// code that looks the created entities up by name or through EntityManager.
using System;
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;
using MonoGame.Extended.TextureAtlases;

namespace talvoVan
{
    /// <summary>
    /// Creates the map's entities from tile coordinates (128 px tiles, tile (X, Y) centred at
    /// (X*128+64, Y*128+64)) and holds the object and player factories. Ground tiles are named
    /// "tile:X {x} Y {y}" and triggers "Trigger {x} {y}", which other code looks up.
    /// </summary>
    public class EntityFactory
    {
        private World _world;
        private EntityComponentSystem _entityComponentSystem;
        private EntityManager _entityManager;
        private EnemyFactory _enemyFactory;
        private ContentManager _contentManager;

        public ObjectFactory ObjectFactory { get; }
        public PlayerFactory PlayerFactory { get; }

        public EntityFactory(World world, EntityComponentSystem entityComponentSystem, EntityManager entityManager)
        {
            _world = world;
            _entityComponentSystem = entityComponentSystem;
            _entityManager = entityManager;
            _contentManager = GameMain.Instance.ContentManager;
            _enemyFactory = new EnemyFactory(entityComponentSystem, entityManager);
            ObjectFactory = new ObjectFactory(entityComponentSystem);
            PlayerFactory = new PlayerFactory(entityComponentSystem);
        }

        private static Vector2 tileCentre(int X, int Y)
        {
            return new Vector2(X * 128 + 64, Y * 128 + 64);
        }

        /// <summary>
        /// Every ground kind is solid. Only solid_ground survives explosions; the gem kinds drop
        /// their gem when blown up. Regions of the world atlas follow the map editor's.
        /// </summary>
        public Entity CreateGroundTile(int X, int Y, TileEnum tileEnum)
        {
            Entity entity = _entityComponentSystem.CreateEntity("tile:X " + X + " Y " + Y, tileCentre(X, Y), 0);

            TextureAtlas atlas = _contentManager.GetWorldTextureAtlas(_world);
            int region = 0;
            Item? gem = null;
            switch (tileEnum)
            {
                case TileEnum.solid_ground: region = 3; break;
                case TileEnum.gems_blue: region = 4; gem = Item.Gem_blue; break;
                case TileEnum.gems_green: region = 5; gem = Item.Gem_green; break;
                case TileEnum.gems_red: region = 6; gem = Item.Gem_red; break;
                case TileEnum.gems_yellow: region = 7; gem = Item.Gem_yellow; break;
                case TileEnum.gems_white: region = 8; gem = Item.Gem_white; break;
            }
            Sprite sprite = new Sprite(atlas.Texture);
            sprite.TextureRegion = atlas[region];
            sprite.Depth = 0.8f;
            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));

            entity.AttachComponent(new GroundTileComponent());
            entity.AttachComponent(new SolidComponent(X, Y));
            entity.AttachComponent(new CollisionComponent(new Size2(128, 128)));

            if (tileEnum != TileEnum.solid_ground)
            {
                entity.AttachComponent(gem.HasValue ? new DestroyableComponent(gem.Value) : new DestroyableComponent());
                entity.AttachComponent(new ParticlesOnDestructionComponent(atlas[region], 128, 128, 50, 20, 35));
            }
            return entity;
        }

        /// <summary>
        /// Enemies placed on the map are also listed in EntityManager, where dwarves find each
        /// other. The snail tile gives the dwarf alchemist (the snail comes with it).
        /// </summary>
        public Entity CreateEnemyTile(int X, int Y, TileEnum tileEnum)
        {
            Entity entity;
            switch (tileEnum)
            {
                case TileEnum.dwarf_soldier: entity = _enemyFactory.CreateDwarfSoldier(X, Y); break;
                case TileEnum.dwarf_archer: entity = _enemyFactory.CreateDwarfArcher(X, Y); break;
                case TileEnum.snake: entity = _enemyFactory.CreateSnake(X, Y); break;
                case TileEnum.bat: entity = _enemyFactory.CreateBat(X, Y); break;
                case TileEnum.spider: entity = _enemyFactory.CreateSpider(X, Y); break;
                case TileEnum.snail: entity = _enemyFactory.CreateSnailAndDwarfAlchemist(X, Y); break;
                case TileEnum.rat: entity = _enemyFactory.CreateRat(X, Y); break;
                default: throw new Exception("Tile enum is not an enemy ( " + tileEnum + " ).");
            }
            _entityManager.AddEnemy(entity);
            return entity;
        }

        /// <summary>
        /// An invisible tile-sized box fired by ActionTriggerSystem when the player touches it.
        /// </summary>
        public Entity CreateTrigger(int X, int Y)
        {
            Entity entity = _entityComponentSystem.CreateEntity("Trigger " + X + " " + Y, tileCentre(X, Y), 0);
            entity.AttachComponent(new CollisionComponent(new Size2(128, 128), true, 200));
            entity.AttachComponent(new TriggerComponent());
            return entity;
        }

        /// <summary>
        /// A hidden enemy portal of the given tier, woken by the exit crystal (ExitPortalSystem)
        /// through its EnemyPortalAI.
        /// </summary>
        public Entity CreatePortalTrigger(int X, int Y, int tier)
        {
            Entity entity = AttackFactory.CreateScrollPortal(tileCentre(X, Y));
            entity.GetComponent<TransformableComponent<Sprite>>().Target.IsVisible = false;
            entity.AttachComponent(new CollisionComponent(new Size2(128, 192)));
            entity.AttachComponent(new EntityUpdateAIComponent(new EnemyPortalAI(entity, tier)));
            _entityManager.AddPortalTrigger(entity);
            return entity;
        }

        /// <summary>
        /// An enemy portal woken by the collect crystal of its colour: red 1, green 2, blue 3.
        /// </summary>
        public Entity CreateCollectPortalTrigger(int X, int Y, int color)
        {
            Entity entity = CreatePortalTrigger(X, Y, color);
            entity.GetComponent<TransformableComponent<Sprite>>().Target.Color = crystalColor(color);
            return entity;
        }

        /// <summary>
        /// An invisible point on the Rush crystal's route; speed 1 slow, 2 mid, 3 fast sets the
        /// crystal's speed (px/s) for the leg after it.
        /// </summary>
        public Entity CreateCrystalWaypoint(int X, int Y, int speed)
        {
            Entity entity = _entityComponentSystem.CreateEntity("Waypoint " + X + " " + Y, tileCentre(X, Y), 0);
            CrystalWaypointComponent waypoint = new CrystalWaypointComponent();
            waypoint.Speed = 100 + 150 * speed;
            entity.AttachComponent(waypoint);
            _entityManager.AddWaypoint(entity);
            return entity;
        }

        /// <summary>
        /// A crystal the Charge crystal draws power from (ExitPortalSystem).
        /// </summary>
        public Entity CreateChargingCrystal(int X, int Y)
        {
            Entity entity = _entityComponentSystem.CreateEntity("Charging crystal " + X + " " + Y, tileCentre(X, Y), 0);
            TextureAtlas atlas = _contentManager.GetObject(TileEnum.charging_crystal);
            Sprite sprite = new Sprite(atlas.Texture);
            sprite.TextureRegion = atlas[0];
            sprite.Depth = 0.6f;
            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));
            entity.AttachComponent(new LightComponent(400.0f, 0.5f, Color.GreenYellow, true));
            _entityManager.AddChargingCrystal(entity);
            return entity;
        }

        /// <summary>
        /// One of the three Collect crystals, named "Crystal Red", "Crystal Green" or "Crystal
        /// Blue" (color 1, 2, 3) as ExitPortalSystem expects.
        /// </summary>
        public Entity CreateCollectCrystal(int X, int Y, int color)
        {
            string name = color == 1 ? "Crystal Red" : color == 2 ? "Crystal Green" : "Crystal Blue";
            Entity entity = _entityComponentSystem.CreateEntity(name, tileCentre(X, Y), 0);
            TextureAtlas atlas = _contentManager.GetObject(TileEnum.exit_crystal);
            Sprite sprite = new Sprite(atlas.Texture);
            sprite.TextureRegion = atlas[0];
            sprite.Depth = 0.59999f;
            sprite.Color = crystalColor(color);
            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));
            entity.AttachComponent(new CollisionComponent(new Size2(52.0f, 96.0f), true, 200.0f));
            entity.AttachComponent(new LightComponent(400.0f, 0.4f, crystalColor(color), true));
            return entity;
        }

        private static Color crystalColor(int color)
        {
            return color == 1 ? Color.Red : color == 2 ? Color.LimeGreen : Color.DodgerBlue;
        }
    }
}
