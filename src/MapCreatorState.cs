/*
 * Runs the map editor for the session's current map. Initialize builds two entity-component
 * systems: one holds the tiles made by the shared tile factory, with sprite drawing and camera
 * control. The other holds the editor grid, with sprite, grid and animation systems. The toolbar
 * and save/load systems use the same factory, so all editing goes through the first system's
 * tiles. Update and Draw use fields created in Initialize, so Initialize must run first.
 */
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Systems;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using Microsoft.Xna.Framework.Input;


namespace talvoVan
{
    class MapCreatorState : State
    {
        public Map Map { get; set; }
        /// <summary>
        /// Tiles and grid live in separate systems so each can be updated and drawn as its own
        /// pass, with the grid drawn after the tiles.
        /// </summary>
        private EntityComponentSystem _entityComponentSystem;
        private EntityComponentSystem _gridEntityComponentSystem;
        public EntityComponentSystem EntityComponentSystem { get { return _entityComponentSystem; } }
        public Camera2D Camera { get; set; }
        private MapEditor.TileFactory _tileFactory;
        public MapEditor.TileFactory TileFactory { get { return _tileFactory; } }
        private ContentManager _contentManager;

        private MapEditor.BarControlSystem _mapEditorBarControlSystem;
        private MapEditor.SaveLoadSystem _mapEditorSaveLoadSystem;

        public MapCreatorState(States stateEnum) : base(stateEnum) { }

        public override void Initialize()
        {
            Map = Session.Instance.CurrentMap;
            // Set before the factory and systems below are built, so the texture service already
            // holds this map's world when they use it.
            MapEditor.TileEnumToTextureService.Instance.SetWorld(Map.World);
            _entityComponentSystem = new EntityComponentSystem();
            _gridEntityComponentSystem = new EntityComponentSystem();
            // The factory creates tile entities in the main system. The save/load, toolbar and
            // grid systems below all receive this same instance.
            _tileFactory = new MapEditor.TileFactory(Map.World, _entityComponentSystem);
            _mapEditorSaveLoadSystem = new MapEditor.SaveLoadSystem(_tileFactory);
            _mapEditorBarControlSystem = new MapEditor.BarControlSystem(_tileFactory, _mapEditorSaveLoadSystem);
            Camera = new Camera2D(GameMain.Instance.GraphicsDevice);
            // A zoom of 0.25 draws world units at a quarter of their size, so more of the map fits
            // on screen.
            Camera.Zoom = 0.25f;
            _entityComponentSystem.RegisterSystem(new SpriteBatchSystem(GameMain.Instance.GraphicsDevice, Camera));
            _entityComponentSystem.RegisterSystem(new MapEditor.CameraSystem(Camera));
            // Both sprite systems share one camera, so grid cells and tiles move and zoom
            // together.
            _gridEntityComponentSystem.RegisterSystem(new SpriteBatchSystem(GameMain.Instance.GraphicsDevice, Camera));
            _gridEntityComponentSystem.RegisterSystem(new MapEditor.MapCreatorGridSystem(Camera, _tileFactory, _mapEditorBarControlSystem));
            _gridEntityComponentSystem.RegisterSystem(new MonoGame.Extended.Entities.Systems.AnimatedSpriteSystem());
            // Runs after the grid systems are registered, so they can pick up the new grid
            // entities.
            MapEditor.GridEntityFactory.CreateGrid(_gridEntityComponentSystem);
            Camera.LookAt(new Vector2(512f, 640f));
            _contentManager = GameMain.Instance.ContentManager;
        }

        
        public override void Update(GameTime gameTime)
        {
            // The toolbar updates before the grid, so the grid reads this frame's MouseOverUI and
            // a click that lands on the bar paints nothing.
            _mapEditorBarControlSystem.Update(gameTime);
            _entityComponentSystem.Update(gameTime);
            _gridEntityComponentSystem.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            GameMain.Instance.GraphicsDevice.Clear(Color.CornflowerBlue);
            _entityComponentSystem.Draw(gameTime);
            _gridEntityComponentSystem.Draw(gameTime);
            // The toolbar is drawn last so it covers tiles and grid. Its Draw takes no game time.
            _mapEditorBarControlSystem.Draw();
        }

        /// <summary>
        /// Nothing is released when the editor is left.
        /// </summary>
        public override void Deinitialize()
        {
            
        }
    }
}
