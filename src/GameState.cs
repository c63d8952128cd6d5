/*
 * Runs one playable map. Initialize builds an entity component system from the session's current
 * map, registers its systems in a fixed order, loads the map, and wires the player entity into the
 * UI, camera and range systems. Update is a state machine on _menuState: only the off state
 * advances the world, while the other states drive the pause menu, confirmation dialogs, weapon
 * info, game over and level finished screens. Death is found by polling the player's HP; after a
 * delay, the bag money is drained into the saved coin total a few coins per frame. Leaving through
 * an active exit portal saves the player's stats to PlayerData and plays an end cutscene, whose
 * last action opens the level finished screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Sprites;
using Penumbra;
using talvoVan.UI;

namespace talvoVan
{
    /// <summary>
    /// Game screen state driven by the state manager. Initialize must run before Update or Draw,
    /// because every system and menu widget is created there.
    /// </summary>
    class GameState : State
    {
        /// <summary>
        /// Picks which branch of Update runs and which overlay Draw adds. The world advances only
        /// while it is off.
        /// </summary>
        private MenuState _menuState;
        private EntityComponentSystem _entityComponentSystem;
        private EntityFactory _entityFactory;
        private EntityRangeSystem _entityRangeSystem;
        private CollisionCheckSystem _collisionCheckSystem;
        private EntityManager _entityManager;
        private GameUISystem _uiSystem;
        private TextInWorldSystem _textInWorldSystem;
        private TalkSystem _talkSystem;
        private MapInformationSystem _mapInformationSystem;
        private UniqueMapMechanics _mapMechanics;
        private CutsceneSystem _cutsceneSystem;
        private CameraSystem _cameraSystem;
        private WeaponInfoSystem _weaponInfoSystem;
        private PenumbraComponent _penumbra;

        //menu vars
        private Sprite _menuBackground;
        private TextButton _returnButton;
        private TextButton _returnToLobbyButton;
        private TextButton _quitButton;
        private TextButton _areYouSure;
        private TextButton _yesButton;
        private TextButton _noButton;
        /// <summary>
        /// Set once the player's HP reaches zero and the entity is destroyed. Nothing here clears
        /// it, and _deathTimer counts up while it is set.
        /// </summary>
        private bool _deathFlag;
        /// <summary>
        /// Milliseconds shared by two phases: first the 1500 ms wait after death before game over,
        /// then, after a reset to 0, the 1000 ms wait before the money transfer starts.
        /// </summary>
        private int _deathTimer;
        private TextButton _gameOver;
        private TextButton _continueButton;
        private Sprite _safeIcon;
        private Sprite _bagIcon;
        /// <summary>
        /// Six-digit zero-padded text, rebuilt each game over frame by buildCoinStrings.
        /// </summary>
        private string _safeCoins;
        private string _bagCoins;
        /// <summary>
        /// Money the player carried at death. transferMoney drains it toward zero, and continue
        /// becomes active only when it reaches 0.
        /// </summary>
        private int _bagCoinsInt;
        private TextButton _levelFinished;
        /// <summary>
        /// The start and end cutscenes are built only on non-lobby maps, because Initialize returns
        /// early for the lobby.
        /// </summary>
        private Cutscene _startCutscene;
        private Cutscene _endCutscene;

        /// <summary>
        /// World of the session's current map, read in Initialize for the music and the background.
        /// </summary>
        public World World { get; set; }

        public EntityComponentSystem EntityComponentSystem
        {
            get { return _entityComponentSystem; }
        }

        public EntityFactory EntityFactory
        {
            get
            {
                return _entityFactory;
            }
        }

        /// <summary>
        /// The same camera is given to the camera system, text in world, the sound manager, the
        /// sprite batch system and several player systems.
        /// </summary>
        public Camera2D Camera { get; set; }
        public GameState(States stateEnum) : base(stateEnum)
        {
        }

        /// <summary>
        /// Builds every per-map object from scratch. The game over continue path calls
        /// SetStateAndReinitialize, so this runs again on the lobby map.
        /// </summary>
        public override void Initialize()
        {
            //initialize various objects and components
            _menuState = MenuState.off;
            World = Session.Instance.CurrentMap.World;
            SoundManager.PlayWorldMusic(World);
            _entityComponentSystem = new EntityComponentSystem();
            _entityManager= new EntityManager();
            _entityFactory = new EntityFactory(World, _entityComponentSystem, _entityManager);
            Camera = new Camera2D(GameMain.Instance.GraphicsDevice);
            _cameraSystem = new CameraSystem(Camera);

            // Reset here because the same state object can be reinitialized after game over.
            _deathFlag = false;
            _deathTimer = 0;

            _safeCoins = "";
            _bagCoins = "";

            if (GameMain.Instance.LightsOn)
            {
                // Penumbra lighting exists only when LightsOn. Draw and LightSystem use it under
                // the same check, while ExitPortalSystem below is given the field even when it is
                // null.
                _penumbra = new PenumbraComponent(GameMain.Instance);
                _penumbra.AmbientColor = new Color(100, 100, 100);
                _penumbra.Initialize();
            }
            //initialize factories and systems that need entity component system so they can use have access to entities
            AttackFactory.EntityComponentSystem = _entityComponentSystem;
            // These static EntityComponentSystem references, with AttackFactory's just above, are
            // assigned before the map loader creates any entity. Each Initialize overwrites them,
            // so they point at this map's system.
            ProjectileFactory.EntityComponentSystem = _entityComponentSystem;
            HitAreaFactory.EntityComponentSystem = _entityComponentSystem;
            SpeechBalloonFactory.EntityComponentSystem = _entityComponentSystem;
            ItemFactory.EntityComponentSystem = _entityComponentSystem;
            ExplosionFactory.EntityComponentSystem = _entityComponentSystem;
            ProjectileOnDestroy.EntityComponentSystem = _entityComponentSystem;
            AI.EntityComponentSystem = _entityComponentSystem;
            WeaponAI.EntityComponentSystem = _entityComponentSystem;
            EnemyFactory.EntityComponentSystem = _entityComponentSystem;
            EnemyFactory.EntityManager = _entityManager;
            SoundManager.Camera = Camera;

            _uiSystem = new GameUISystem();
            _textInWorldSystem = new TextInWorldSystem(Camera);
            _talkSystem = new TalkSystem(3000);
            _cutsceneSystem = new CutsceneSystem();
            _mapInformationSystem = new MapInformationSystem();

            //initialize ui systems
            _uiSystem.Initialize();

            
            //order of registering systems starts with updated first, drawned last
            //sometimes there are synchronization issues, it can be solved by changing order of registering systems

            //register systems that need to run first
            _entityRangeSystem = new EntityRangeSystem(_entityComponentSystem, new Size2(1700, 1200), new Size2(2000, 1500));
            // _entityRangeSystem is also handed to the collision check system and to most systems
            // below, so it must be built before them.
            _entityComponentSystem.RegisterSystem(_entityRangeSystem);
            _entityComponentSystem.RegisterSystem(_entityManager);

            // The collision check system is not registered with the ECS. It is started by hand at
            // the end of Initialize and stopped in Deinitialize.
            _collisionCheckSystem = new CollisionCheckSystem(_entityRangeSystem);


            //register other systems
            SpriteBatchSystem spriteBatchSystem =
                new SpriteBatchSystem(GameMain.Instance.GraphicsDevice, Camera, _entityRangeSystem)
                {
                    SortMode = SpriteSortMode.BackToFront,
                    SamplerState = SamplerState.PointClamp,
                    BlendState = BlendState.NonPremultiplied
                };
            // Sorted back to front, with point sampling and non-premultiplied blending. It draws
            // through the same Camera that CameraSystem was built with.
            _entityComponentSystem.RegisterSystem(spriteBatchSystem);

            //register animated sprite system
            _entityComponentSystem.RegisterSystem(new AnimatedSpriteSystem());
           

            //can be any component inheriting component that needs gravity, ex.RigidBodyComponent is inherited by PlayerComponent
            _entityComponentSystem.RegisterSystem(new GravitySystem(0.5f, 100.0f, _entityRangeSystem));

            _entityComponentSystem.RegisterSystem(new PlayerMovementSystem(1500, 800, 250));
            _entityComponentSystem.RegisterSystem(new EnemyAISystem(_entityRangeSystem));
            _entityComponentSystem.RegisterSystem(new GrapplingHookSystem(_entityComponentSystem));
            _entityComponentSystem.RegisterSystem(new SolidCollisionSystem(_entityRangeSystem));
            _entityComponentSystem.RegisterSystem(new AnimatedPhysicsSystem(_entityRangeSystem));
            _entityComponentSystem.RegisterSystem(new PhysicsObjectsMovementSystem(_entityRangeSystem));
            _entityComponentSystem.RegisterSystem(new PlayerWeaponAttackSystem(_entityComponentSystem, Camera));
            _entityComponentSystem.RegisterSystem(new HitAreasSystem(_entityRangeSystem));


            _entityComponentSystem.RegisterSystem(new InvulnerableSystem(_entityRangeSystem));
            _entityComponentSystem.RegisterSystem(new RotatingAttacksSystem(_entityComponentSystem));

            _entityComponentSystem.RegisterSystem(new PlayerEnemyCollisionSystem(_entityRangeSystem));
            _entityComponentSystem.RegisterSystem(new ProjectileSystem());
            _entityComponentSystem.RegisterSystem(new ProjectileCreatureCollisionSystem(_entityRangeSystem));
            _entityComponentSystem.RegisterSystem(new ExplosionSystem(_entityRangeSystem));

            _entityComponentSystem.RegisterSystem(new PlayerAnimationSystem());
            _entityComponentSystem.RegisterSystem(new PlayerAmmoSystem());

            _entityComponentSystem.RegisterSystem(new PlayerWeaponSwitchSystem());
            _entityComponentSystem.RegisterSystem(new PlayerBombSystem(Camera));
            _entityComponentSystem.RegisterSystem(new PlayerWeaponPassiveEffectsSystem());

            // tileEdgesSystem, pillarDestructionSystem and decorationDestroyer are kept in locals
            // because each needs a setup call after the map is loaded below.
            TileEdgesSystem tileEdgesSystem = new TileEdgesSystem(_entityFactory, _entityComponentSystem);
            _entityComponentSystem.RegisterSystem(tileEdgesSystem);

            PillarDestructionSystem pillarDestructionSystem = new PillarDestructionSystem(_entityComponentSystem, _entityFactory);
            _entityComponentSystem.RegisterSystem(pillarDestructionSystem);

            if (GameMain.Instance.LightsOn)
            {                
                _entityComponentSystem.RegisterSystem(new LightSystem(_penumbra, _entityRangeSystem, Camera));
            }
            _entityComponentSystem.RegisterSystem(new SpeechBalloonRandomTalkSystem(_entityRangeSystem));

            _entityComponentSystem.RegisterSystem(new ParticleEmitterSystem());
            _entityComponentSystem.RegisterSystem(new ParticlesOnDestructionSystem(_entityRangeSystem, _entityComponentSystem));

            _entityComponentSystem.RegisterSystem(new ItemSystem(_entityRangeSystem, _entityComponentSystem));
            _entityComponentSystem.RegisterSystem(new ChestSystem(_entityRangeSystem, _entityComponentSystem));
            _entityComponentSystem.RegisterSystem(new BombParticleEffectsSystem(_entityRangeSystem, _entityComponentSystem));

            _entityComponentSystem.RegisterSystem(new EntityUpdateAISystem(_entityRangeSystem));
            _entityComponentSystem.RegisterSystem(new BoardSystem(_entityRangeSystem, _entityComponentSystem));
            _entityComponentSystem.RegisterSystem(new ActionTriggerSystem(_entityRangeSystem));

            //level creation and post creation tasks
            
            _entityComponentSystem.RegisterSystem(new ShopSystem(_entityRangeSystem, _entityComponentSystem));
            _entityComponentSystem.RegisterSystem(new ExitPortalSystem(_entityComponentSystem, _entityManager, _penumbra));
            DecorationDestructionSystem decorationDestroyer = new DecorationDestructionSystem(_entityComponentSystem);
            _entityComponentSystem.RegisterSystem(decorationDestroyer);

            LoadMapService loader = new LoadMapService(_entityFactory);
            // Entities are created through _entityFactory only after every system is registered
            // and before the post-load setup calls that follow.
            loader.LoadMap(Session.Instance.CurrentMap.FileName);

            BackgroundService backgroundService = new BackgroundService(_entityComponentSystem);
            backgroundService.CreateBackground(World);

            tileEdgesSystem.InitializeSystem();

            pillarDestructionSystem.SetTextureRegions();
            pillarDestructionSystem.CreateSupports(2);

            decorationDestroyer.Prepare();


            //everything related to what entities are active and how long
            _entityRangeSystem.UpdateEntity = _entityComponentSystem.GetEntity("Player");
            _entityRangeSystem.Start();
            _collisionCheckSystem.Start();

            //Player variables
            _uiSystem.UpdateWeaponsIcons(_entityComponentSystem.GetEntity("Player").GetComponent<PlayerComponent>());
            // Weapons are indexed from 1, as finishLevel reads slots 1 to 3, and slot 1 is shown
            // as the starting weapon.
            _uiSystem.ChangeWeapon(1, _entityComponentSystem.GetEntity("Player").GetComponent<PlayerComponent>().Weapons[1]);
            _uiSystem.CoinsReal = _entityComponentSystem.GetEntity("Player").GetComponent<PlayerComponent>().Money;
            _uiSystem.CoinsVisible = _uiSystem.CoinsReal-1; //at least one second has to pass before animation

            //Update various systems
            _talkSystem.Initialize();
            // The camera follows the same player entity the range system uses.
            _cameraSystem.FollowedEntity = _entityComponentSystem.GetEntity("Player");
            _weaponInfoSystem = new WeaponInfoSystem();

            // Map-specific mechanics are chosen from the session map's SpecialMapMechanics value.
            // They are updated and drawn next to the ECS.
            _mapMechanics = MapMechanicsEnumToObject.GetMechanics(Session.Instance.CurrentMap.SpecialMapMechanics, _entityComponentSystem);
            _mapMechanics.Initialize();



            //Final Update of ui
            _uiSystem.UpdateHP(_entityComponentSystem.GetEntity("Player").GetComponent<PlayerComponent>().HP);

            //Update map information
            _mapInformationSystem.Initialize();

            //menu buttons
            _menuBackground = new Sprite(GameMain.Instance.ContentManager.GetMenuBackground());
            // Menu widgets are laid out as offsets from the screen center, where the background is
            // placed.
            _menuBackground.Position = new Vector2(GameMain.Instance.ScreenWidth / 2, GameMain.Instance.ScreenHeight / 2);
            _returnButton = new TextButton(LanguagePack.Instance["return"], _menuBackground.Position + new Vector2(0, -100));
            _returnToLobbyButton = new TextButton(LanguagePack.Instance["return_to_lobby"], _menuBackground.Position);
            _quitButton = new TextButton(LanguagePack.Instance["quit_the_game"], _menuBackground.Position + new Vector2(0, 100));
            _areYouSure = new TextButton(LanguagePack.Instance["are_you_sure"], _menuBackground.Position + new Vector2(0, -50));
            _yesButton = new TextButton(LanguagePack.Instance["yes"], _menuBackground.Position + new Vector2(-70, 100));
            _noButton = new TextButton(LanguagePack.Instance["no"], _menuBackground.Position + new Vector2(70, 100));
            _gameOver = new TextButton(LanguagePack.Instance["game_over"], _menuBackground.Position + new Vector2(0, -140));
            _gameOver.Color = Color.Red;
            _continueButton = new TextButton(LanguagePack.Instance["continue"], _menuBackground.Position + new Vector2(0, 140));
            // Continue stays inactive until the bag is empty on game over or the level finished
            // window opens.
            _continueButton.IsActive = false;
            _bagIcon = new Sprite(GameMain.Instance.ContentManager.GetBagIcon());
            _bagIcon.Position = _menuBackground.Position + new Vector2(-100, -50);

            _safeIcon = new Sprite(GameMain.Instance.ContentManager.GetSafeIcon());
            _safeIcon.Position = _menuBackground.Position + new Vector2(-100, 50);
            _levelFinished=new TextButton(LanguagePack.Instance["level_finished"], _menuBackground.Position + new Vector2(10, -140));
            _levelFinished.Color = Color.LimeGreen;

            // On the lobby map the return-to-lobby choice is disabled and setup stops here, so no
            // cutscenes exist. On other maps the quit choice is disabled instead.
            if (Session.Instance.CurrentMap.MapType == MapType.Lobby)
            {
                _returnToLobbyButton.IsActive = false;
                return;
            }
            else
            {
                _quitButton.IsActive = false;
            }

            //Cutscenes
            _startCutscene = new Cutscene();
            _startCutscene.Actors.Add(_entityComponentSystem.GetEntity("Player"));
            // The fade alpha is set to 1 before the start cutscene plays. Its actions take 1000 +
            // 1000 + 500 = 2500 ms in all.
            CutsceneSystem.Instance.FadeOut.Alpha = 1;
            _startCutscene.AddAction(new CutsceneActionWait(1000));
            _startCutscene.AddAction(new CutsceneActionFadeIn(1000));
            _startCutscene.AddAction(new CutsceneActionWait(500));

            _startCutscene.Play();



            //end cutscene
            _endCutscene=new Cutscene();
            _endCutscene.Actors.Add(_entityComponentSystem.GetEntity("Player"));
            _endCutscene.AddAction(new CutsceneActionWait(1000));
            _endCutscene.AddAction(new CutsceneActionFadeOut(1000));
            _endCutscene.AddAction(new CutsceneActionWait(500));
            _endCutscene.AddAction(new CutsceneActionRunAction(showLevelFinishedWindow));

        }



        /// <summary>
        /// Handles one frame. Only the off branch updates the ECS and the other world systems, so
        /// every menu and end screen pauses the game while its own input is read.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            switch (_menuState)
            {
                case MenuState.off:

                    //Update various systems
                    _entityComponentSystem.Update(gameTime);
                    _mapMechanics.Update(gameTime);
                    _textInWorldSystem.Update(gameTime);
                    _talkSystem.Update(gameTime);
                    _cutsceneSystem.Update(gameTime);
                    _cameraSystem.Update(gameTime);
                    _mapInformationSystem.Update(gameTime);

                    // Both checks run in the same frame, so pressing Menu and WeaponInfo together
                    // ends in the menu state.
                    // A dead player has no weapon to show.
                    if (inputManager[InputType.WeaponInfo].IsPressed && _entityComponentSystem.GetEntity("Player") != null)
                    {
                        _weaponInfoSystem.SetWeapon(_entityComponentSystem.GetEntity("Player").GetComponent<PlayerComponent>().ActiveWeapon.WeaponEnum);
                        _menuState = MenuState.weapon_info;
                    }
                    if (inputManager[InputType.Menu].IsPressed)
                    {
                        _menuState = MenuState.menu;
                    }

                    // Death is polled here. Once HP is 0 or less, the carried money is copied into
                    // _bagCoinsInt before the entity is destroyed, the death music plays, and the
                    // null check skips this block on later frames.
                    Entity player = _entityComponentSystem.GetEntity("Player");
                    if (player != null)
                    {
                        if (player.GetComponent<PlayerComponent>().HP <= 0)
                        {
                            _bagCoinsInt = player.GetComponent<PlayerComponent>().Money;
                            player.Destroy();
                            SoundManager.PlayMusic(Music.DeathMusic, false);
                            _deathFlag = true;
                        }
                    }

                    if (_deathFlag)
                    {
                        // Example at 16 ms per frame: the game over screen opens after 94 frames,
                        // since 94 × 16 = 1504 ≥ 1500. _deathTimer is then reset so the game over
                        // branch can reuse it.
                        _deathTimer += gameTime.ElapsedGameTime.Milliseconds;
                        if (_deathTimer >= 1500)
                        {
                            _menuState = MenuState.game_over;
                            _deathTimer = 0;
                        }
                    }

                    // Leaving the level needs three things in one frame: the player overlapping
                    // the portal's collision, Action pressed, and the portal's ExitPortalAI
                    // reporting IsOn.
                    Entity exitPortal = _entityComponentSystem.GetEntity("ExitPortal");

                    if (exitPortal != null && player != null)
                    {
                        if (player.GetComponent<CollisionComponent>()
                                .IsColliding(exitPortal.GetComponent<CollisionComponent>()) &&
                            inputManager[InputType.Action].IsPressed && ((ExitPortalAI)exitPortal
                                                                             .GetComponent<EntityUpdateAIComponent>()
                                                                             .UpdateAI).IsOn)
                        {
                            finishLevel();
                        }
                    }
                    break;

                case MenuState.weapon_info:
                    // Either the Menu or the WeaponInfo key closes the weapon info overlay.
                    if (inputManager[InputType.Menu].IsPressed ||inputManager[InputType.WeaponInfo].IsPressed)
                        _menuState = MenuState.off;
                    break;

                case MenuState.menu:
                    _returnButton.Update(gameTime);
                    _returnToLobbyButton.Update(gameTime);
                    _quitButton.Update(gameTime);
                    // Menu closes the pause menu. A click checks each button's hover: return also
                    // closes the menu, while the other two buttons open their confirmation states.
                    if (inputManager[InputType.Menu].IsPressed)
                        _menuState = MenuState.off;
                    if (inputManager.LeftMouseButton.IsPressed)
                    {
                        if (_returnButton.IsMouseOver)
                            _menuState = MenuState.off;
                        if (_returnToLobbyButton.IsMouseOver)
                            _menuState = MenuState.menu_return_to_lobby;
                        if (_quitButton.IsMouseOver)
                            _menuState = MenuState.menu_quit;
                    }
                    break;

                case MenuState.menu_return_to_lobby:
                    // This confirmation shares the are-you-sure, yes and no widgets with
                    // menu_quit. No goes back to the pause menu, and Menu closes everything.
                    _areYouSure.Update(gameTime);
                    _yesButton.Update(gameTime);
                    _noButton.Update(gameTime);
                    if (inputManager[InputType.Menu].IsPressed)
                        _menuState = MenuState.off;
                    if (inputManager.LeftMouseButton.IsPressed)
                    {
                        if (_noButton.IsMouseOver)
                            _menuState = MenuState.menu;
                        if (_yesButton.IsMouseOver)
                        {
                            // Returning to the lobby goes through the death path: the huge hit
                            // drops HP to zero so the next frame runs the normal death and coin
                            // transfer. A player already dead is on that path.
                            _entityComponentSystem.GetEntity("Player")
                                ?.GetComponent<PlayerComponent>()
                                .GetHit(9001, 0);
                            _menuState = MenuState.off;
                        }
                    }
                    break;
                case MenuState.menu_quit:
                    _areYouSure.Update(gameTime);
                    _yesButton.Update(gameTime);
                    _noButton.Update(gameTime);
                    if (inputManager[InputType.Menu].IsPressed)
                        _menuState = MenuState.off;
                    if (inputManager.LeftMouseButton.IsPressed)
                    {
                        if (_noButton.IsMouseOver)
                            _menuState = MenuState.menu;
                        if (_yesButton.IsMouseOver)
                        {
                            // Confirming quit hands control to the state manager for the main
                            // menu. Nothing is saved to PlayerData in this branch.
                            GameMain.Instance.StateManager.DeinitializeAndChangeState(States.main_menu, true);
                        }
                            
                    }
                    break;
                case MenuState.game_over:
                    // Game over: the coin strings are rebuilt every frame from the saved total and
                    // the bag. Once 1000 ms have passed, transferMoney moves coins each frame
                    // until the bag is 0, which activates continue.
                    _gameOver.Update(gameTime);
                    _continueButton.Update(gameTime);
                    buildCoinStrings();
                    _deathTimer += gameTime.ElapsedGameTime.Milliseconds;
                    if (_deathTimer > 1000)
                    {
                        transferMoney();
                    }

                    if (_bagCoinsInt == 0)
                    {
                        _continueButton.IsActive = true;
                    }

                    if (inputManager.LeftMouseButton.IsPressed && _continueButton.IsMouseOver)
                    {
                        // Continue starts a one-map lobby session, reloads the player data stored
                        // under the player's name, and reinitializes this state, so Initialize
                        // runs again on the lobby map.
                        Session.MakeOneMapSession("Lobby");
                        PlayerData.LoadPlayerData(PlayerData.GetString(Data.Name));
                        GameMain.Instance.StateManager.SetStateAndReinitialize(States.game);
                    }
                    break;
                case MenuState.level_finished:
                    _levelFinished.Update(gameTime);
                    _continueButton.Update(gameTime);

                    if (inputManager.LeftMouseButton.IsPressed && _continueButton.IsMouseOver)
                    {
                        // After the end cutscene, continue moves to the world map state without
                        // reinitializing this one.
                        GameMain.Instance.StateManager.SetState(States.world_map);
                    }

                    break;
            }
            if (inputManager[InputType.DevButton].IsPressed)
            {
                Entity test = _entityComponentSystem.GetEntity("Player");
            }
            
        }
            

        /// <summary>
        /// Draws the world inside the Penumbra lighting pass when lights are on, then the UI layers
        /// on top, then at most one overlay chosen by _menuState.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = GameMain.Instance.SpriteBatch;
            //begin drawing penumbra
            if (GameMain.Instance.LightsOn)
            {
                // BeginDraw comes before the ECS and map mechanics draw, and Draw comes after
                // them, so lighting covers world sprites but not the UI drawn later.
                _penumbra.BeginDraw();
            }

            _entityComponentSystem.Draw(gameTime);
            _mapMechanics.Draw(gameTime);

            //end drawing penumbra (DrawableGameComponent.Draw and not _penumbra.Draw)
            if (GameMain.Instance.LightsOn)
            {
                _penumbra.Draw(gameTime);
            }
            

            _uiSystem.Draw(spriteBatch);
            _textInWorldSystem.Draw(spriteBatch);
            _cutsceneSystem.Draw(spriteBatch);
            _talkSystem.Draw(spriteBatch);
            _mapInformationSystem.Draw();
            if (_menuState == MenuState.weapon_info)
                _weaponInfoSystem.Draw(spriteBatch);
            if (_menuState == MenuState.menu)
            {
                _menuBackground.Draw(spriteBatch);
                _returnButton.Draw();
                _returnToLobbyButton.Draw();
                _quitButton.Draw();
            }
            if (_menuState == MenuState.menu_return_to_lobby || _menuState == MenuState.menu_quit)
            {
                _menuBackground.Draw(spriteBatch);
                _areYouSure.Draw();
                _yesButton.Draw();
                _noButton.Draw();
            }

            if (_menuState == MenuState.game_over)
            {
                _menuBackground.Draw(spriteBatch);
                _gameOver.Draw();
                _continueButton.Draw();
                _safeIcon.Draw(spriteBatch);
                _bagIcon.Draw(spriteBatch);

                // Each coin string gets an outline: it is drawn four times in black, offset 3
                // pixels left, right, up and down, then once in color on top. Both strings sit 15
                // right and 12 up from their icon.
                SpriteFont coinsFont = GameMain.Instance.ContentManager.GetInGameFont();
                spriteBatch.DrawString(coinsFont, _bagCoins, _bagIcon.Position + new Vector2(15, -12) + new Vector2(3, 0),
                    Color.Black);
                spriteBatch.DrawString(coinsFont, _bagCoins, _bagIcon.Position + new Vector2(15, -12) + new Vector2(-3, 0),
                    Color.Black);
                spriteBatch.DrawString(coinsFont, _bagCoins, _bagIcon.Position + new Vector2(15, -12) + new Vector2(0, 3),
                    Color.Black);
                spriteBatch.DrawString(coinsFont, _bagCoins, _bagIcon.Position + new Vector2(15, -12) + new Vector2(0, -3),
                    Color.Black);
                spriteBatch.DrawString(coinsFont, _bagCoins, _bagIcon.Position + new Vector2(15, -12), Color.Yellow);

                spriteBatch.DrawString(coinsFont, _safeCoins, _safeIcon.Position + new Vector2(15, -12) + new Vector2(3, 0),
                   Color.Black);
                spriteBatch.DrawString(coinsFont, _safeCoins, _safeIcon.Position + new Vector2(15, -12) + new Vector2(-3, 0),
                    Color.Black);
                spriteBatch.DrawString(coinsFont, _safeCoins, _safeIcon.Position + new Vector2(15, -12) + new Vector2(0, 3),
                    Color.Black);
                spriteBatch.DrawString(coinsFont, _safeCoins, _safeIcon.Position + new Vector2(15, -12) + new Vector2(0, -3),
                    Color.Black);
                spriteBatch.DrawString(coinsFont, _safeCoins, _safeIcon.Position + new Vector2(15, -12), Color.LimeGreen);
            }

            if (_menuState == MenuState.level_finished)
            {
                _menuBackground.Draw(spriteBatch);
                _levelFinished.Draw();
                _continueButton.Draw();

            }
        }

        /// <summary>
        /// Stops the two systems started at the end of Initialize. Nothing else is released here.
        /// </summary>
        public override void Deinitialize()
        {
            _entityRangeSystem.Stop();
            _collisionCheckSystem.Stop();

        }

        /// <summary>
        /// Pads both counters to at least six digits with leading zeros: 42 gives "000042". A
        /// seven-digit value gets no padding, because spaces is then negative and the loop does not
        /// run.
        /// </summary>
        private void buildCoinStrings()
        {
            int coins= PlayerData.GetInt(Data.Coins);
            string s = coins.ToString();
            int spaces = 6 - s.Length;
            string ss = "";
            for (int i = 0; i < spaces; i++)
            {
                ss += "0";
            }
            ss += s;
            _safeCoins = ss;

            s = _bagCoinsInt.ToString();
            spaces = 6 - s.Length;
            ss = "";
            for (int i = 0; i < spaces; i++)
            {
                ss += "0";
            }
            ss += s;
            _bagCoins = ss;
        }

        /// <summary>
        /// Moves part of the bag into the saved coin total in each call, with larger steps while
        /// the bag is large. With 1500: over 1000 takes 100 (1400), over 100 takes 10 (1390), over
        /// 0 takes 1 (1389), so 111 coins move this frame. With 25, only single coins move, and the
        /// coin sound plays when the bag reaches 20, 10 and 0.
        /// </summary>
        private void transferMoney()
        {
            int coins = PlayerData.GetInt(Data.Coins);
            if (_bagCoinsInt > 1000)
            {
                _bagCoinsInt -= 100;
                coins += 100;
            }

            if (_bagCoinsInt > 100)
            {
                _bagCoinsInt -= 10;
                coins += 10;
            }
            if (_bagCoinsInt > 0)
            {
                _bagCoinsInt -= 1;
                coins += 1;
                if (_bagCoinsInt % 10 == 0)
                {
                    SoundManager.PlaySFX(SFX.Coin);
                }
            }
            // Written back on every call, even when the bag is already empty and nothing changed.
            PlayerData.SetInt(Data.Coins, coins);
        }

        /// <summary>
        /// Copies the player's HP, bombs, potions, weapons in slots 1 to 3, money and keys into
        /// PlayerData, then marks the session map finished and plays the end cutscene. The level
        /// finished screen appears only when that cutscene reaches its last action.
        /// </summary>
        private void finishLevel()
        {
            PlayerComponent player = _entityComponentSystem.GetEntity("Player").GetComponent<PlayerComponent>();
            PlayerData.SavedHP = player.HP;
            PlayerData.SavedBombs = player.Bombs;
            PlayerData.SavedPotions = player.Potions;
            PlayerData.SavedWeapon1 = player.Weapons[1].WeaponEnum;
            PlayerData.SavedWeapon2 = player.Weapons[2].WeaponEnum;
            PlayerData.SavedWeapon3 = player.Weapons[3].WeaponEnum;
            PlayerData.SavedMoney = player.Money;
            PlayerData.SavedSilverKeys = player.SilverKeys;
            PlayerData.SavedGoldKeys = player.GoldKeys;
            SoundManager.PlayMusic(Music.Victory,false);
            Session.Instance.MapFinished = true;
            _endCutscene.Play();
        }

        /// <summary>
        /// Called by the end cutscene's last action. It shows the mouse and enables continue, so
        /// the level finished screen can be clicked.
        /// </summary>
        private void showLevelFinishedWindow()
        {
            GameMain.Instance.IsMouseVisible = true;
            _continueButton.IsActive = true;
            _menuState = MenuState.level_finished;
        }
    }
}
