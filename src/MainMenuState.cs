/*
 * Runs the main menu: a live entity-system scene plays behind a set of text-button screens for
 * options, resolution, language, texture packs, character selection, character creation and
 * naming. Initialize builds the scene and creates every widget once, grouping buttons by the Views
 * value they belong to. It then shows the main screen through changeView, which hides the outgoing
 * screen's widgets and shows the incoming one's. Update passes the frame to every widget and, on a
 * left click or the menu input, reacts to whichever buttons report the mouse over them. Options
 * are read from and written back to Content/config.ini, and a new character is written to its own
 * file under Content/Saves before the game state takes over.
 */
using IniParser;
using IniParser.Model;
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Sprites;
using MonoGame.Extended.TextureAtlases;
using Penumbra;
using talvoVan.UI;

namespace talvoVan
{
    /// <summary>
    /// Widgets are never removed from the collections here; screens differ only in which widgets
    /// have IsVisible set. Update tests IsMouseOver on buttons of every view without checking
    /// _currentView, so within this class the visibility set by changeView is what keeps one
    /// screen's buttons apart from another's.
    /// </summary>
    public class MainMenuState : State
    {
        /// <summary>
        /// After Initialize the static factories, EnemyFactory and the other static holders point
        /// at this instance, so entities they create land in the menu scene.
        /// </summary>
        private EntityComponentSystem _entityComponentSystem;
        private EntityManager _entityManager;
        private EntityFactory _entityFactory;
        private MonoGame.Extended.Camera2D _camera;
        private PenumbraComponent _penumbra;
        private EntityRangeSystem _entityRangeSystem;
        private CameraSystem _cameraSystem;
        private CollisionCheckSystem _collisionCheckSystem;
        /// <summary>
        /// Screen centre, computed once in Initialize. Every widget position is an offset from it,
        /// so widgets only move to match a new resolution when Initialize runs again.
        /// </summary>
        private Vector2 _mid;
        private Sprite _logo;
        private TextButton _newGameButton;
        private TextButton _mapEditorButton;
        private TextButton _optionsButton;
        private TextButton _exitButton;
        private TextButton _resolutionButton;
        private TextButton _fullscreenButton;
        private TextButton _languageButton;
        private TextButton _soundEffectVolume;
        private TextButton _soundEffectDecreaseButton;
        private TextButton _soundEffectIncreaseButton;
        private TextButton _soundEffectValue;
        private TextButton _musicVolume;
        private TextButton _musicDecreaseButton;
        private TextButton _musicIncreaseButton;
        private TextButton _musicValue;
        private TextButton _optionsBackButton;
        private TextButton _texturePacksButton;
        private TextButton _1024x768Button;
        private TextButton _1200x900Button;
        private TextButton _1600x1200Button;
        private TextButton _1280x720Button;
        private TextButton _1920x1080Button;
        private TextButton _2560x1440Button;
        private TextButton _1440x900Button;
        private TextButton _1680x1050Button;
        private TextButton _1920x1200Button;
        private TextButton _2560x1600Button;
        private TextButton _resolutionBackButton;
        private TextButton _scrollUpLanguagesButton;
        private TextButton _scrollDownLanguagesButton;
        private TextButton _languageBackButton;
        /// <summary>
        /// One-based key into _languageTextButtons for the page on show. changeView does not reset
        /// it, so reopening the language screen shows the page last scrolled to.
        /// </summary>
        private int _currentLanguagePage;
        /// <summary>
        /// Maps a page number to at most five buttons. loadLanguages builds the keys as 1, 2, 3
        /// without gaps, and key 1 exists even when no language files are found.
        /// </summary>
        private Dictionary<int, List<TextButton>> _languageTextButtons;
        private TextButton _scrollUpTexturePacksButton;
        private TextButton _scrollDownTexturePacksButton;
        private TextButton _texturePacksBackButton;
        private int _currentTexturePacksPage;
        private Dictionary<int, List<TextButton>> _texturePackTextButtons;
        private TextButton _scrollUpCharactersButton;
        private TextButton _scrollDownCharactersButton;
        private TextButton _charactersNewCharacterButton;
        private TextButton _charactersBackButton;
        private int _currentCharacterPage;
        private Dictionary<int, List<TextButton>> _characterButtons;
        private TextButton _maleButton;
        private TextButton _femaleButton;
        private TextButton _R;
        private TextButton _G;
        private TextButton _B;
        private TextButton _hairText;
        private NumberValueButtons _hairType;
        private NumberValueButtons _hairR;
        private NumberValueButtons _hairG;
        private NumberValueButtons _hairB;
        private TextButton _clothes;
        private NumberValueButtons _clothesType;
        private TextButton _topText;
        private NumberValueButtons _topR;
        private NumberValueButtons _topG;
        private NumberValueButtons _topB;
        private TextButton _bottomText;
        private NumberValueButtons _bottomR;
        private NumberValueButtons _bottomG;
        private NumberValueButtons _bottomB;
        private TextButton _bootsText;
        private NumberValueButtons _bootsR;
        private NumberValueButtons _bootsG;
        private NumberValueButtons _bootsB;
        private TextButton _createCharacterBackButton;
        private TextButton _createCharacterAcceptButton;
        private TextButton _skinText;
        private NumberValueButtons _skinR;
        private NumberValueButtons _skinG;
        private NumberValueButtons _skinB;
        /// <summary>
        /// Update, Draw and the visibility switching in changeView reach the creation screen's
        /// value controls only through this list, so a NumberValueButtons left out of it is never
        /// updated, drawn or shown.
        /// </summary>
        private List<NumberValueButtons> _characterCreationNumberValueButtons;
        private Sprite _chest;
        private Sprite _legs;
        private Sprite _head;
        private Sprite _eye;
        private Sprite _hair;
        private Sprite _top;
        private Sprite _bottom;
        private Sprite _boots;
        /// <summary>
        /// Set by selectGender. updateHairstyle and updateOutfit read it to pick the matching body
        /// set, and startNewGame saves it as IsFemale.
        /// </summary>
        private bool _characterIsFemale;
        /// <summary>
        /// Draw order of the character preview. selectGender replaces the whole list, while
        /// updateHairstyle and updateOutfit swap entries in place.
        /// </summary>
        private List<Sprite> _characterPreviewSprites;
        private TextButton _nameYourCharacter;
        private TextButton _newCharacterStartGameButton;
        private TextButton _newCharacterSkipTutorialButton;
        private TextButton _newCharacterBackButton;
        private TextBox _characterNameTextBox;
        private TextButton _creditsButton;

        /// <summary>
        /// changeView indexes this with both the old and the new view, so every Views value that
        /// can become current needs an entry; a missing one throws KeyNotFoundException.
        /// </summary>
        private Dictionary<Views, List<TextButton>> _buttonsDictionary;
        
        /// <summary>
        /// Holds the enum's default value until the first changeView in Initialize. That call hides
        /// the buttons of the default view before switching, so the default must already be a key
        /// of _buttonsDictionary by then.
        /// </summary>
        private Views _currentView;

        /// <summary>
        /// All setup happens in Initialize; the constructor only passes the state value to the base
        /// class.
        /// </summary>
        public MainMenuState(States stateEnum) : base(stateEnum)
        {
        }

        public override void Initialize()
        {
            // Each call to Initialize makes a fresh entity system, manager and factory, so
            // reinitializing replaces the previous scene objects rather than reusing them.
            _entityComponentSystem = new EntityComponentSystem();
            _entityManager = new EntityManager();
            _entityFactory = new EntityFactory(World.Mine, _entityComponentSystem, _entityManager);

            _camera = new MonoGame.Extended.Camera2D(GameMain.Instance.GraphicsDevice);

            // _penumbra is only created when LightsOn is set and otherwise stays null. Draw and
            // the LightSystem registration test the same flag before using it.
            if (GameMain.Instance.LightsOn)
            {
                _penumbra = new PenumbraComponent(GameMain.Instance);
                _penumbra.AmbientColor = new Color(100, 100, 100);
                _penumbra.Initialize();
            }

            // These static fields are global, so from here on the listed factories, SoundManager
            // and the other classes work against this menu's scene and camera.
            AttackFactory.EntityComponentSystem = _entityComponentSystem;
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
            SoundManager.Camera = _camera;

            _cameraSystem = new CameraSystem(_camera);
            // Gravity, solid collision, enemy behaviour, lights, particles and the collision check
            // all receive this same range system. Its UpdateEntity is set and Start is called only
            // later, once the map is loaded.
            _entityRangeSystem = new EntityRangeSystem(_entityComponentSystem, new Size2(1700, 900),
                new Size2(2000, 1200));
            _entityComponentSystem.RegisterSystem(_entityRangeSystem);

            // The entity manager is registered as a system here, as well as being passed to the
            // factory and to EnemyFactory.
            _entityComponentSystem.RegisterSystem(_entityManager);

            _collisionCheckSystem = new CollisionCheckSystem(_entityRangeSystem);

            var spriteBatchSystem = new SpriteBatchSystem(GameMain.Instance.GraphicsDevice, _camera);
            // BackToFront sorts sprites by layer depth before drawing. PointClamp samples texels
            // without filtering or wrapping. NonPremultiplied blends textures whose alpha has not
            // been multiplied into their colour.
            spriteBatchSystem.SortMode = SpriteSortMode.BackToFront;
            spriteBatchSystem.SamplerState = SamplerState.PointClamp;
            spriteBatchSystem.BlendState = BlendState.NonPremultiplied;
            _entityComponentSystem.RegisterSystem(spriteBatchSystem);

            _entityComponentSystem.RegisterSystem(new AnimatedSpriteSystem());
            _entityComponentSystem.RegisterSystem(new GravitySystem(0.5f, 100f, _entityRangeSystem));
            _entityComponentSystem.RegisterSystem(new EnemyAISystem(_entityRangeSystem));
            _entityComponentSystem.RegisterSystem(new GrapplingHookSystem(_entityComponentSystem));
            _entityComponentSystem.RegisterSystem(new SolidCollisionSystem(_entityRangeSystem));
            _entityComponentSystem.RegisterSystem(new AnimatedPhysicsSystem(_entityRangeSystem));
            _entityComponentSystem.RegisterSystem(new PhysicsObjectsMovementSystem(_entityRangeSystem));

            // Kept in a local because InitializeSystem has to be called later, once the map is in
            // place.
            var tileEdgesSystem = new TileEdgesSystem(_entityFactory, _entityComponentSystem);
            _entityComponentSystem.RegisterSystem(tileEdgesSystem);

            // Kept in a local for the SetTextureRegions and CreateSupports calls made after the
            // map has loaded.
            var pillarDestructionSystem = new PillarDestructionSystem(_entityComponentSystem, _entityFactory);
            _entityComponentSystem.RegisterSystem(pillarDestructionSystem);

            if (GameMain.Instance.LightsOn)
            {
                // Only registered when the penumbra component was created above.
                _entityComponentSystem.RegisterSystem(new LightSystem(_penumbra, _entityRangeSystem, _camera));
            }

            _entityComponentSystem.RegisterSystem(new SpeechBalloonRandomTalkSystem(_entityRangeSystem));

            _entityComponentSystem.RegisterSystem(new ParticleEmitterSystem());
            _entityComponentSystem.RegisterSystem(new ParticlesOnDestructionSystem(_entityRangeSystem, _entityComponentSystem));
            _entityComponentSystem.RegisterSystem(new BombParticleEffectsSystem(_entityRangeSystem, _entityComponentSystem));
            _entityComponentSystem.RegisterSystem(new EntityUpdateAISystem(_entityRangeSystem));

            LoadMapService loadMapService = new LoadMapService(_entityFactory);

            // The map comes first. The background, tile edges, pillar supports and the lookup of
            // the dwarf entity below all run after it, so they see the map's entities.
            loadMapService.LoadMap("MainMenu01");
            _entityComponentSystem.CreateEntity("Player", new Vector2(-100, -100));

            BackgroundService backgroundService = new BackgroundService(_entityComponentSystem);
            backgroundService.CreateBackground(World.Mine);

            // Called only after LoadMap and CreateBackground, so whatever these read from the
            // entity system already includes the map.
            tileEdgesSystem.InitializeSystem();
            pillarDestructionSystem.SetTextureRegions();
            pillarDestructionSystem.CreateSupports(2);

            // The name must match an entity created by the map load. Its AI is replaced by
            // MainMenuDwarfAI, and it becomes the range system's UpdateEntity before the range and
            // collision systems are started; Deinitialize stops those two.
            Entity dwarf = _entityComponentSystem.GetEntity("Dwarf enemy 8 30");
            dwarf.GetComponent<EnemyComponent>().AI = new MainMenuDwarfAI(dwarf);
            _entityRangeSystem.UpdateEntity = dwarf;
            _entityRangeSystem.Start();
            _collisionCheckSystem.Start();

            // Reached through the static CameraSystem.Instance, not through the _cameraSystem
            // field.
            CameraSystem.Instance.FollowedEntity = dwarf;

            // For a 1280 x 720 screen this is (640, 360), so the logo below sits at (640, 160).
            _mid = new Vector2(GameMain.Instance.ScreenWidth/2, GameMain.Instance.ScreenHeight/2);

            // Filled by the sections below; Update and Draw walk all four collections every frame.
            _buttonsDictionary = new Dictionary<Views, List<TextButton>>();
            _languageTextButtons = new Dictionary<int, List<TextButton>>();
            _texturePackTextButtons = new Dictionary<int, List<TextButton>>();
            _characterButtons = new Dictionary<int, List<TextButton>>();

            _logo = new Sprite(GameMain.Instance.ContentManager.GetLogo());
            _logo.Position = _mid + new Vector2(0, -200);
            _logo.Scale = new Vector2(0.25f);

            // Main
            _newGameButton = new TextButton(LanguagePack.Instance["start_game"],
                _mid + new Vector2(0, -80));

            _optionsButton = new TextButton(LanguagePack.Instance["options"],
                _mid + new Vector2(10, 0));

            _creditsButton = new TextButton(LanguagePack.Instance["credits"],
                _mid + new Vector2(10, 80));

            _exitButton = new TextButton(LanguagePack.Instance["quit"],
                _mid + new Vector2(10, 160));

            // Update dispatches clicks by testing each named field, not by walking this list. The
            // list only decides which buttons are made visible, updated and drawn with this view.
            _buttonsDictionary.Add(Views.main, new List<TextButton>
            {
                _newGameButton,
                _optionsButton,_creditsButton,_exitButton
            });

            // Options

            _resolutionButton = new TextButton(LanguagePack.Instance["resolution"],
                _mid + new Vector2(0, -210));

            _fullscreenButton = new TextButton(LanguagePack.Instance["fullscreen"],
                _mid + new Vector2(0, -140));

            _languageButton = new TextButton(LanguagePack.Instance["language"],
                _mid + new Vector2(0, -70));

            // Each volume row is a label at x -200, followed by the decrease, value and increase
            // buttons at 150, 200 and 250. The value text starts as "0" and is replaced by
            // loadSoundOptions when the options screen opens. Update reads it back with int.Parse,
            // so it has to stay a plain integer.
            _soundEffectVolume = new TextButton(LanguagePack.Instance["soundeffectvolume"],
                _mid + new Vector2(-200, 0));
            _soundEffectDecreaseButton = new TextButton("<",
                _mid + new Vector2(150, 0));
            _soundEffectValue = new TextButton("0",
                _mid + new Vector2(200, 0));
            _soundEffectIncreaseButton = new TextButton(">",
                _mid + new Vector2(250, 0));

            _musicVolume = new TextButton(LanguagePack.Instance["musicvolume"],
                _mid + new Vector2(-200, 70));
            _musicDecreaseButton = new TextButton("<",
                _mid + new Vector2(150, 70));
            _musicValue = new TextButton("0",
                _mid + new Vector2(200, 70));
            _musicIncreaseButton = new TextButton(">",
                _mid + new Vector2(250, 70));

            _texturePacksButton = new TextButton(LanguagePack.Instance["texture_packs"],
                _mid + new Vector2(0, 140));

            _optionsBackButton = new TextButton(LanguagePack.Instance["back"],
                _mid + new Vector2(0, 210));

            _buttonsDictionary.Add(Views.options, new List<TextButton>
            {
                _resolutionButton, _languageButton,
                _soundEffectVolume,_soundEffectDecreaseButton, _soundEffectValue, _soundEffectIncreaseButton,
                _musicVolume, _musicDecreaseButton, _musicValue, _musicIncreaseButton, _optionsBackButton, 
                _texturePacksButton, _fullscreenButton
            });

            //Resolution
            _1024x768Button = new TextButton("1024 x 768",
                _mid + new Vector2(-280, -250));
            // Resolution buttons form three columns at x -280, 0 and 300, with rows 70 apart
            // starting at y -250. The third column has a fourth row at -40.
            _1200x900Button = new TextButton("1200 x 900",
                _mid + new Vector2(-280, -180));
            _1600x1200Button = new TextButton("1600 x 1200",
                _mid + new Vector2(-280, -110));
            
            _1280x720Button = new TextButton("1280 x 720",
                _mid + new Vector2(0, -250));
            _1920x1080Button = new TextButton("1920 x 1080",
                _mid + new Vector2(0, -180));
            _2560x1440Button = new TextButton("2560 x 1440",
                _mid + new Vector2(0, -110));
            
            _1440x900Button = new TextButton("1440 x 900",
                _mid + new Vector2(300, -250));
            _1680x1050Button = new TextButton("1680 x 1050",
                _mid + new Vector2(300, -180));
            _1920x1200Button = new TextButton("1920 x 1200",
                _mid + new Vector2(300, -110));
            _2560x1600Button = new TextButton("2560 x 1600",
                _mid + new Vector2(300, -40));

            _resolutionBackButton = new TextButton(LanguagePack.Instance["back"],
                _mid + new Vector2(0, 250));

            _buttonsDictionary.Add(Views.resolution, new List<TextButton>
            {
                _1024x768Button, _1200x900Button, _1600x1200Button,
                _1280x720Button, _1920x1080Button, _2560x1440Button,
                _1440x900Button, _1680x1050Button, _1920x1200Button,
                _2560x1600Button,
                _resolutionBackButton
            });

            // Language
            loadLanguages();
            
            // Page 1 is shown first, so scrolling up starts disabled.
            _scrollUpLanguagesButton = 
                new TextButton("/\\", _mid + new Vector2(0, -250));
            _scrollUpLanguagesButton.IsActive = false;
            
            _scrollDownLanguagesButton = 
                new TextButton("\\/", _mid + new Vector2(0, 170));
            // With five languages, loadLanguages ends with a single page, so scrolling down starts
            // disabled. With six, the sixth goes to page 2, Count is 2 and the button stays
            // active.
            if (_languageTextButtons.Count == 1)
            {
                _scrollDownLanguagesButton.IsActive = false;
            }

            _languageBackButton =
                new TextButton(LanguagePack.Instance["back"], 
                    _mid+new Vector2(0, 240));
            
            _buttonsDictionary.Add(Views.language, new List<TextButton>
            {
                _scrollUpLanguagesButton, _scrollDownLanguagesButton,
                _languageBackButton
            });

            // changeView shows the page with this key when the language screen opens.
            _currentLanguagePage = 1;

            // Texture Packs
            loadTexturePacks();
            
            _scrollUpTexturePacksButton = 
                new TextButton("/\\", _mid + new Vector2(0, -250));
            _scrollUpTexturePacksButton.IsActive = false;
            
            _scrollDownTexturePacksButton = 
                new TextButton("\\/", _mid + new Vector2(0, 170));
            // Same page rule as for languages: a single page of up to five packs leaves scrolling
            // down disabled.
            if (_texturePackTextButtons.Count == 1)
            {
                _scrollDownTexturePacksButton.IsActive = false;
            }

            _texturePacksBackButton =
                new TextButton(LanguagePack.Instance["back"], 
                    _mid+new Vector2(0, 240));
            
            _buttonsDictionary.Add(Views.texture_pack, new List<TextButton>
            {
                _scrollUpTexturePacksButton, _scrollDownTexturePacksButton,
                _texturePacksBackButton
            });

            _currentTexturePacksPage = 1;

            // Characters

            loadCharacters();

            _scrollUpCharactersButton =
                new TextButton("/\\", _mid + new Vector2(0, -250));
            _scrollUpCharactersButton.IsActive = false;

            _scrollDownCharactersButton =
                new TextButton("\\/", _mid + new Vector2(0, 170));
            // With no save files, or up to five, there is one page and scrolling down is disabled.
            if (_characterButtons.Count == 1)
            {
                _scrollDownCharactersButton.IsActive = false;
            }

            _charactersNewCharacterButton = new TextButton(LanguagePack.Instance["new_character"],
                _mid + new Vector2(0, 240));

            _charactersBackButton =
                new TextButton(LanguagePack.Instance["back"],
                    _mid + new Vector2(0, 310));

            _buttonsDictionary.Add(Views.select_character, new List<TextButton>
            {
                _scrollUpCharactersButton, _scrollDownCharactersButton,
                _charactersNewCharacterButton, _charactersBackButton,
            });

            _currentCharacterPage = 1;

            // New Character

            _maleButton = new TextButton(LanguagePack.Instance["male"],
                _mid + new Vector2(-300, -300));
            // Both gender buttons are coloured orange. Choosing one rebuilds the preview through
            // selectGender, but neither button is recoloured in this class.
            _maleButton.Color = Color.Orange;
            _femaleButton = new TextButton(LanguagePack.Instance["female"],
                _mid + new Vector2(-100, -300));
            _femaleButton.Color = Color.Orange;

            // The x offsets 70, 250 and 430 line up with the three colour columns of
            // NumberValueButtons placed below.
            _R = new TextButton("R",
                _mid + new Vector2(70, -160));
            _R.Color = Color.Red;
            _G = new TextButton("G",
                _mid + new Vector2(250, -160));
            _G.Color = Color.Green;
            _B = new TextButton("B",
                _mid + new Vector2(430, -160));
            _B.Color = Color.Blue;

            _hairText = new TextButton(LanguagePack.Instance["hair"],
                _mid + new Vector2(-300, -90));
            _hairText.Color = Color.LawnGreen;
            _hairType = new NumberValueButtons(1, 5, 1,
                _mid + new Vector2(-100, -90), 1);
            // updateHairstyle reads _hairType.Value when it runs, so the hairstyle texture follows
            // the current value.
            _hairType.OnChange = updateHairstyle;
            // All three hair channels share updateHairColor, which rebuilds the colour from all
            // three values, so a change to any one refreshes the whole tint. Top, bottom, boots
            // and skin follow the same pattern with their own update methods.
            _hairR = new NumberValueButtons(0, 255, 80,
                _mid + new Vector2(70, -90), 5);
            _hairR.OnChange = updateHairColor;
            _hairG = new NumberValueButtons(0, 255, 50,
                _mid + new Vector2(250, -90), 5);
            _hairG.OnChange = updateHairColor;
            _hairB = new NumberValueButtons(0, 255, 50,
                _mid + new Vector2(430, -90), 5);
            _hairB.OnChange = updateHairColor;

            _clothes = new TextButton(LanguagePack.Instance["clothes"],
                _mid + new Vector2(-300, -20));
            _clothes.Color = Color.LawnGreen;
            _clothesType = new NumberValueButtons(1, 5, 1,
                _mid + new Vector2(-100, -20), 1);
            // updateOutfit rebuilds the top, bottom and boots sprites for the outfit chosen here
            // and keeps their current colours.
            _clothesType.OnChange = updateOutfit;

            _topText = new TextButton(LanguagePack.Instance["top"],
                _mid + new Vector2(-300, 50));
            _topText.Color = Color.LawnGreen;
            _topR = new NumberValueButtons(0, 255, 200,
                _mid + new Vector2(70, 50), 5);
            _topR.OnChange = updateTopColor;
            _topG = new NumberValueButtons(0, 255, 50,
                _mid + new Vector2(250, 50), 5);
            _topG.OnChange = updateTopColor;
            _topB = new NumberValueButtons(0, 255, 50,
                _mid + new Vector2(430, 50), 5);
            _topB.OnChange = updateTopColor;

            _bottomText = new TextButton(LanguagePack.Instance["bottom"],
                _mid + new Vector2(-300, 120));
            _bottomText.Color = Color.LawnGreen;
            _bottomR = new NumberValueButtons(0, 255, 90,
                _mid + new Vector2(70, 120), 5);
            _bottomR.OnChange = updateBottomColor;
            _bottomG = new NumberValueButtons(0, 255, 230,
                _mid + new Vector2(250, 120), 5);
            _bottomG.OnChange = updateBottomColor;
            _bottomB = new NumberValueButtons(0, 255, 250,
                _mid + new Vector2(430, 120), 5);
            _bottomB.OnChange = updateBottomColor;

            _bootsText = new TextButton(LanguagePack.Instance["boots"],
                _mid + new Vector2(-300, 190));
            _bootsText.Color = Color.LawnGreen;
            _bootsR = new NumberValueButtons(0, 255, 175,
                _mid + new Vector2(70, 190), 5);
            _bootsR.OnChange = updateBootsColor;
            _bootsG = new NumberValueButtons(0, 255, 250,
                _mid + new Vector2(250, 190), 5);
            _bootsG.OnChange = updateBootsColor;
            _bootsB = new NumberValueButtons(0, 255, 125,
                _mid + new Vector2(430, 190), 5);
            _bootsB.OnChange = updateBootsColor;

            _skinText = new TextButton(LanguagePack.Instance["skin"],
                _mid + new Vector2(-300, 260));
            _skinText.Color = Color.LawnGreen;
            _skinR = new NumberValueButtons(0, 255, 250,
                _mid + new Vector2(70, 260), 5);
            _skinR.OnChange = updateSkinColor;
            _skinG = new NumberValueButtons(0, 255, 190,
                _mid + new Vector2(250, 260), 5);
            _skinG.OnChange = updateSkinColor;
            _skinB = new NumberValueButtons(0, 255, 135,
                _mid + new Vector2(430, 260), 5);
            _skinB.OnChange = updateSkinColor;



            _createCharacterAcceptButton = new TextButton(LanguagePack.Instance["accept"],
                _mid + new Vector2(250, 350));
            _createCharacterBackButton = new TextButton(LanguagePack.Instance["back"],
                _mid + new Vector2(-250, 350));

            // Only the labels and the gender, accept and back buttons are in this list; the value
            // controls go into _characterCreationNumberValueButtons.
            _buttonsDictionary.Add(Views.new_character, new List<TextButton>
            {
                _maleButton, _femaleButton, _R, _G, _B,
                _hairText, _clothes,
                _topText, _bottomText, _bootsText,
                _createCharacterAcceptButton, _createCharacterBackButton, _skinText
            });

            // The order here only affects the order in which the controls are updated and drawn.
            _characterCreationNumberValueButtons = new List<NumberValueButtons>
            {
                _hairType, _clothesType,
                _hairR, _hairB, _hairG, _topR, _topG, _topB, _bottomR, _bottomG, _bottomB,
                _bootsR, _bootsG, _bootsB,
                _skinR, _skinG, _skinB
            };

            // Must come after every NumberValueButtons above exists, since selectGender reads
            // their values to tint the preview. It also fills _characterPreviewSprites, which the
            // loop then hides until the creation screen opens.
            selectGender(false);
            foreach (Sprite spr in _characterPreviewSprites)
            {
                spr.IsVisible = false;
            }

            // Name your character

            _nameYourCharacter = new TextButton(LanguagePack.Instance["name_your_character"],
                _mid + new Vector2(0, -70));

            _newCharacterStartGameButton = new TextButton(LanguagePack.Instance["start_game"],
                _mid + new Vector2(0, 140));
            _newCharacterStartGameButton.Color = Color.GreenYellow;
            _newCharacterSkipTutorialButton = new TextButton(LanguagePack.Instance["start_game_skip_tutorial"],
                _mid + new Vector2(0, 210));

            _newCharacterBackButton = new TextButton(LanguagePack.Instance["back"],
                _mid + new Vector2(0, 300));

            // Hidden until changeView opens the naming screen, yet updated and drawn every frame.
            _characterNameTextBox = new TextBox(_mid + new Vector2(-200, -15));
            _characterNameTextBox.IsVisible = false;

            // Update never checks _nameYourCharacter for clicks, so it only shows its text.
            _buttonsDictionary.Add(Views.name_character, new List<TextButton>
            {
                _nameYourCharacter, _newCharacterStartGameButton, _newCharacterSkipTutorialButton, _newCharacterBackButton
            });

            // Start
            foreach (KeyValuePair<Views, List<TextButton>> keyPair in _buttonsDictionary)
            {
                // Every grouped button is hidden first so that only the view chosen next becomes
                // visible.
                foreach (var button in keyPair.Value)
                {
                    button.IsVisible = false;
                }
            }

            foreach (var numberValueButton in _characterCreationNumberValueButtons)
            {
                foreach (var button in numberValueButton.Buttons)
                {
                    button.IsVisible = false;
                }
            }

            // _currentView still holds its default here. changeView hides that view's already
            // hidden buttons, then shows the main screen and the logo.
            changeView(Views.main);

            SoundManager.PlayMusic(Music.MineWorld_General, true);
        }

        public override void Update(GameTime gameTime)
        {
            // The background scene advances first, then the camera, then the widgets.
            _entityComponentSystem.Update(gameTime);
            _cameraSystem.Update(gameTime);

            // Every widget of every view is updated each frame, whether visible or not.
            foreach (KeyValuePair<Views, List<TextButton>> keyPair in _buttonsDictionary)
            {
                foreach (var button in keyPair.Value)
                {
                    button.Update(gameTime);
                }
            }

            foreach (KeyValuePair<int, List<TextButton>> keyPair in _languageTextButtons)
            {
                foreach (var button in keyPair.Value)
                {
                    button.Update(gameTime);
                }
            }
            foreach (KeyValuePair<int, List<TextButton>> keyPair in _texturePackTextButtons)
            {
                foreach (var button in keyPair.Value)
                {
                    button.Update(gameTime);
                }
            }

            foreach (KeyValuePair<int, List<TextButton>> keyPair in _characterButtons)
            {
                foreach (var button in keyPair.Value)
                {
                    button.Update(gameTime);
                }
            }

            foreach (NumberValueButtons button in _characterCreationNumberValueButtons)
            {
                button.Update(gameTime);
            }

            _characterNameTextBox.Update(gameTime);

            // The checks below are separate ifs run in source order within one frame, so a view
            // switch made by an earlier check is already in effect for the later ones.
            if (GameMain.Instance.InputManager.LeftMouseButton.IsPressed)
            {
                if (_exitButton.IsMouseOver)
                {
                    GameMain.Instance.Exit();
                }
                if (_optionsButton.IsMouseOver)
                {
                    changeView(Views.options);
                    // The values are loaded after the view switch, each time the options screen is
                    // entered, so the screen shows what config.ini holds.
                    loadSoundOptions();
                }
                if (_newGameButton.IsMouseOver)
                {
                    changeView(Views.select_character);
                }
                if (_creditsButton.IsMouseOver)
                {
                    // Leaves the menu for the credits state.
                    GameMain.Instance.StateManager.SetStateAndReinitialize(States.credits);
                }
                if (_optionsBackButton.IsMouseOver)
                {
                    changeView(Views.main);
                    // Leaving options for the main screen writes the current volume texts and the
                    // fullscreen flag to config.ini.
                    saveSoundOptions();
                }
                if (_musicDecreaseButton.IsMouseOver)
                {
                    // Between loads the volume lives only in the button text. With "3" shown, a
                    // click parses 3, sets the music volume to 2 and shows "2"; reaching 0
                    // disables this button.
                    int value = int.Parse(_musicValue.Text);
                    value--;
                    SoundManager.SetMusicVolume(value);
                    _musicValue.Text = value.ToString();
                    // The buttons only flip at the ends here; their starting state comes from the
                    // loaded value (loadSoundOptions).
                    if (value == 0)
                    {
                        _musicDecreaseButton.IsActive = false;
                    }
                    _musicIncreaseButton.IsActive = true;
                }
                if (_musicIncreaseButton.IsMouseOver)
                {
                    int value = int.Parse(_musicValue.Text);
                    value++;
                    SoundManager.SetMusicVolume(value);
                    _musicValue.Text = value.ToString();
                    // Mirrors the decrease branch: "9" becomes 10, which disables this button and
                    // re-enables decrease.
                    if (value == 10)
                    {
                        _musicIncreaseButton.IsActive = false;
                    }
                    _musicDecreaseButton.IsActive = true;
                }

                if (_soundEffectDecreaseButton.IsMouseOver)
                {
                    int value = int.Parse(_soundEffectValue.Text);
                    value--;
                    SoundManager.SetSFXVolume(value);
                    _soundEffectValue.Text = value.ToString();
                    if (value == 0)
                    {
                        _soundEffectDecreaseButton.IsActive = false;
                    }
                    _soundEffectIncreaseButton.IsActive = true;

                    // A sample effect is played at the new level so the change can be heard.
                    SoundManager.PlaySFX(SFX.Male_hit);
                }
                if (_soundEffectIncreaseButton.IsMouseOver)
                {
                    int value = int.Parse(_soundEffectValue.Text);
                    value++;
                    SoundManager.SetSFXVolume(value);
                    _soundEffectValue.Text = value.ToString();
                    if (value == 10)
                    {
                        _soundEffectIncreaseButton.IsActive = false;
                    }
                    _soundEffectDecreaseButton.IsActive = true;

                    SoundManager.PlaySFX(SFX.Male_hit);
                }

                if (_resolutionButton.IsMouseOver)
                {
                    changeView(Views.resolution);
                    // Every way out of the options screen to another screen saves the sound
                    // settings first.
                    saveSoundOptions();
                }
                // Each resolution button hands its fixed width and height to setResolution.
                if (_1024x768Button.IsMouseOver)
                {
                    setResolution(1024,768);
                }
                if (_1200x900Button.IsMouseOver)
                {
                    setResolution(1200, 900);
                }
                if (_1600x1200Button.IsMouseOver)
                {
                    setResolution(1600, 1200);
                }

                if (_1280x720Button.IsMouseOver)
                {
                    setResolution(1280,720);
                }
                if (_1920x1080Button.IsMouseOver)
                {
                    setResolution(1920, 1080);
                }
                if (_2560x1440Button.IsMouseOver)
                {
                    setResolution(2560, 1440);
                }

                if (_1440x900Button.IsMouseOver)
                {
                    setResolution(1440, 900);
                }
                if (_1680x1050Button.IsMouseOver)
                {
                    setResolution(1680, 1050);
                }
                if (_1920x1200Button.IsMouseOver)
                {
                    setResolution(1920, 1200);
                }
                if (_2560x1600Button.IsMouseOver)
                {
                    setResolution(2560, 1600);
                }


                if (_resolutionBackButton.IsMouseOver)
                {
                    changeView(Views.options);
                }
                // The toggle applies at once but reaches config.ini only through saveSoundOptions,
                // which reads IsFullScreen when the options screen is left. The label gets " [X]"
                // when full screen is turned on and " [ ]" when it is turned off.
                if (_fullscreenButton.IsMouseOver)
                {
                    GraphicsDeviceManager graphicsDeviceManager = GameMain.Instance.GraphicsDeviceManager;
                    // GameMain.Instance.GraphicsDeviceManager here is the same object as the local
                    // above.
                    if (GameMain.Instance.GraphicsDeviceManager.IsFullScreen)
                    {
                        _fullscreenButton.Text = LanguagePack.Instance["fullscreen"] + " [ ]";
                        graphicsDeviceManager.IsFullScreen = false;
                        graphicsDeviceManager.ApplyChanges();
                    }
                    else
                    {
                        _fullscreenButton.Text = LanguagePack.Instance["fullscreen"] + " [X]";
                        graphicsDeviceManager.IsFullScreen = true;
                        graphicsDeviceManager.ApplyChanges();
                    }
                }
                if (_languageButton.IsMouseOver)
                {
                    changeView(Views.language);
                    saveSoundOptions();
                }
                if (_languageBackButton.IsMouseOver)
                {
                    changeView(Views.options);
                    // Coming back to options reloads the values from config.ini; the language
                    // screen itself never changes them.
                    loadSoundOptions();
                }
                // Scrolling swaps pages by hiding the current page's buttons and showing the
                // neighbouring page's. Reaching page 1 disables this button, and scrolling down is
                // re-enabled.
                if (_scrollUpLanguagesButton.IsMouseOver)
                {
                    foreach (TextButton button in _languageTextButtons[_currentLanguagePage])
                    {
                        button.IsVisible = false;
                    }
                    _currentLanguagePage--;
                    foreach (TextButton button in _languageTextButtons[_currentLanguagePage])
                    {
                        button.IsVisible = true;
                    }
                    if (_currentLanguagePage == 1)
                    {
                        _scrollUpLanguagesButton.IsActive = false;
                    }
                    _scrollDownLanguagesButton.IsActive = true;
                }
                // With twelve languages the pages hold 5, 5 and 2, so Count is 3 and stepping from
                // page 2 to 3 disables this button.
                if (_scrollDownLanguagesButton.IsMouseOver)
                {
                    foreach (TextButton button in _languageTextButtons[_currentLanguagePage])
                    {
                        button.IsVisible = false;
                    }
                    _currentLanguagePage++;
                    foreach (TextButton button in _languageTextButtons[_currentLanguagePage])
                    {
                        button.IsVisible = true;
                    }
                    if (_currentLanguagePage == _languageTextButtons.Count)
                    {
                        _scrollDownLanguagesButton.IsActive = false;
                    }
                    _scrollUpLanguagesButton.IsActive = true;
                }
                // Runs on every click in every view, testing only buttons on the current page. The
                // page key always exists because page 1 is never removed. The button text is the
                // file name taken by loadLanguages.
                foreach (var button in _languageTextButtons[_currentLanguagePage])
                {
                    if (button.IsMouseOver)
                    {
                        changeLanguage(button.Text);
                    }
                }

                if (_texturePacksButton.IsMouseOver)
                {
                    changeView(Views.texture_pack);
                    saveSoundOptions();
                }
                if (_texturePacksBackButton.IsMouseOver)
                {
                    changeView(Views.options);
                    loadSoundOptions();
                }
                // Same page swapping as the language list, applied to _texturePackTextButtons.
                if (_scrollUpTexturePacksButton.IsMouseOver)
                {
                    foreach (TextButton button in _texturePackTextButtons[_currentTexturePacksPage])
                    {
                        button.IsVisible = false;
                    }
                    _currentTexturePacksPage--;
                    foreach (TextButton button in _texturePackTextButtons[_currentTexturePacksPage])
                    {
                        button.IsVisible = true;
                    }
                    if (_currentTexturePacksPage == 1)
                    {
                        _scrollUpTexturePacksButton.IsActive = false;
                    }
                    _scrollDownTexturePacksButton.IsActive = true;
                }
                if (_scrollDownTexturePacksButton.IsMouseOver)
                {
                    foreach (TextButton button in _texturePackTextButtons[_currentTexturePacksPage])
                    {
                        button.IsVisible = false;
                    }
                    _currentTexturePacksPage++;
                    foreach (TextButton button in _texturePackTextButtons[_currentTexturePacksPage])
                    {
                        button.IsVisible = true;
                    }
                    if (_currentTexturePacksPage == _texturePackTextButtons.Count)
                    {
                        _scrollDownTexturePacksButton.IsActive = false;
                    }
                    _scrollUpTexturePacksButton.IsActive = true;
                }
                // The button text is the folder name taken by loadTexturePacks, passed on as the
                // pack to load.
                foreach (var button in _texturePackTextButtons[_currentTexturePacksPage])
                {
                    if (button.IsMouseOver)
                    {
                        changeTexturePack(button.Text);
                    }
                }

                if (_charactersBackButton.IsMouseOver)
                {
                    changeView(Views.main);
                }
                if (_charactersNewCharacterButton.IsMouseOver)
                {
                    changeView(Views.new_character);
                }
                // Same page swapping as the language list, applied to _characterButtons.
                if (_scrollUpCharactersButton.IsMouseOver)
                {
                    foreach (TextButton button in _characterButtons[_currentCharacterPage])
                    {
                        button.IsVisible = false;
                    }
                    _currentCharacterPage--;
                    foreach (TextButton button in _characterButtons[_currentCharacterPage])
                    {
                        button.IsVisible = true;
                    }
                    if (_currentCharacterPage == 1)
                    {
                        _scrollUpCharactersButton.IsActive = false;
                    }
                    _scrollDownCharactersButton.IsActive = true;
                }
                if (_scrollDownCharactersButton.IsMouseOver)
                {
                    foreach (TextButton button in _characterButtons[_currentCharacterPage])
                    {
                        button.IsVisible = false;
                    }
                    _currentCharacterPage++;
                    foreach (TextButton button in _characterButtons[_currentCharacterPage])
                    {
                        button.IsVisible = true;
                    }
                    if (_currentCharacterPage == _characterButtons.Count)
                    {
                        _scrollDownCharactersButton.IsActive = false;
                    }
                    _scrollUpCharactersButton.IsActive = true;
                }
                // A saved character's button text is its save file name without extension, which
                // startGame loads.
                foreach (var button in _characterButtons[_currentCharacterPage])
                {
                    if (button.IsMouseOver)
                    {
                        startGame(button.Text);
                    }
                }
                // Switching gender rebuilds every preview sprite through selectGender, keeping the
                // current colour, hairstyle and outfit values.
                if (_maleButton.IsMouseOver)
                {
                    selectGender(false);
                }
                if (_femaleButton.IsMouseOver)
                {
                    selectGender(true);
                }

                if (_createCharacterBackButton.IsMouseOver)
                {
                    changeView(Views.select_character);
                }
                if (_createCharacterAcceptButton.IsMouseOver)
                {
                    // Accept only moves to the naming screen; nothing is saved until one of the
                    // start buttons there is clicked.
                    changeView(Views.name_character);
                }

                if (_newCharacterStartGameButton.IsMouseOver)
                {
                    // The typed name is compared with every saved character on every page. string
                    // == is ordinal and case-sensitive, so "Ann" and "ann" count as different
                    // names. An empty name or a name already listed does nothing.
                    bool isNameTaken = false;
                    foreach (KeyValuePair<int, List<TextButton>> textButtons in _characterButtons)
                    {
                        foreach (TextButton button in textButtons.Value)
                        {
                            if (button.Text == _characterNameTextBox.Text)
                            {
                                isNameTaken = true;
                            }
                        }
                    }

                    if (_characterNameTextBox.Text.Length > 0 && !isNameTaken)
                    {
                        startNewGame(false);
                    }
                }
                // Same checks as the start button, but startNewGame is told to skip the tutorial
                // map.
                if (_newCharacterSkipTutorialButton.IsMouseOver)
                {
                    bool isNameTaken = false;
                    foreach (KeyValuePair<int, List<TextButton>> textButtons in _characterButtons)
                    {
                        foreach (TextButton button in textButtons.Value)
                        {
                            if (button.Text == _characterNameTextBox.Text)
                            {
                                isNameTaken = true;
                            }
                        }
                    }

                    if (_characterNameTextBox.Text.Length > 0 && !isNameTaken)
                    {
                        startNewGame(true);
                    }
                }
                if (_newCharacterBackButton.IsMouseOver)
                {
                    changeView(Views.new_character);
                }
            }

            // The menu input steps back one screen, matching the back buttons: leaving options
            // saves and returning to options reloads. The main screen has no case, so nothing
            // happens there.
            if (GameMain.Instance.InputManager[InputType.Menu].IsPressed)
            {
                switch (_currentView)
                {
                    case Views.options:
                        changeView(Views.main);
                        saveSoundOptions();
                        break;
                    case Views.resolution:
                        changeView(Views.options);
                        loadSoundOptions();
                        break;
                    case Views.language:
                        changeView(Views.options);
                        loadSoundOptions();
                        break;
                    case Views.texture_pack:
                        changeView(Views.options);
                        loadSoundOptions();
                        break;
                    case Views.select_character:
                        changeView(Views.main);
                        break;
                    case Views.new_character:
                        changeView(Views.select_character);
                        break;
                    case Views.name_character:
                        changeView(Views.new_character);
                        break;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // The penumbra component starts capturing before the scene is drawn and applies its
            // lighting afterwards. The logo, buttons, preview and text box are drawn after
            // penumbra.Draw.
            if (GameMain.Instance.LightsOn)
            {
                _penumbra.BeginDraw();
            }

            _entityComponentSystem.Draw(gameTime);

            if (GameMain.Instance.LightsOn)
            {
                _penumbra.Draw(gameTime);
            }

            SpriteBatch batch = GameMain.Instance.SpriteBatch;

            _logo.Draw(batch);
            
            // Hidden widgets are walked too; whether they appear rests on their IsVisible.
            foreach (KeyValuePair<Views, List<TextButton>> keyPair in _buttonsDictionary)
            {
                foreach (var button in keyPair.Value)
                {
                    button.Draw();
                }
            }

            foreach (KeyValuePair<int, List<TextButton>> keyPair in _languageTextButtons)
            {
                foreach (var button in keyPair.Value)
                {
                    button.Draw();
                }
            }

            foreach (KeyValuePair<int, List<TextButton>> keyPair in _texturePackTextButtons)
            {
                foreach (var button in keyPair.Value)
                {
                    button.Draw();
                }
            }

            foreach (KeyValuePair<int, List<TextButton>> keyPair in _characterButtons)
            {
                foreach (var button in keyPair.Value)
                {
                    button.Draw();
                }
            }

            foreach (NumberValueButtons button in _characterCreationNumberValueButtons)
            {
                button.Draw();
            }

            // Preview sprites are drawn in list order, from legs up to hair. The update methods
            // remove and re-add sprites, keeping the hair at the end of the list, so it is drawn
            // last.
            foreach (Sprite spr in _characterPreviewSprites)
            {
                spr.Draw(batch);
            }

            _characterNameTextBox.Draw();
        }

        /// <summary>
        /// Stops the two systems started at the end of Initialize; nothing else is released here.
        /// </summary>
        public override void Deinitialize()
        {
            _entityRangeSystem.Stop();
            _collisionCheckSystem.Stop();
        }

        /// <summary>
        /// Switches screens in two halves. First the outgoing view's logo, paged buttons, text box
        /// or value controls and preview sprites are hidden, along with its dictionary buttons.
        /// Then _currentView is set and the same kinds of widgets are shown for the incoming view,
        /// with paged views showing only their current page. Calling it with the view already
        /// current hides and re-shows the same widgets.
        /// </summary>
        private void changeView(Views newView)
        {
            // The logo belongs only to the main screen. This switch and the one after it both read
            // the outgoing view.
            switch (_currentView)
            {
                case Views.main:
                    _logo.IsVisible = false;
                    break;
            }

            switch (_currentView)
            {
                // Every page is hidden, not just the current one.
                case Views.language:
                    foreach (KeyValuePair<int, List<TextButton>> keyPair in _languageTextButtons)
                    {
                        foreach (var button in keyPair.Value)
                        {
                            button.IsVisible = false;
                        }
                    }
                    break;
                case Views.texture_pack:
                    foreach (KeyValuePair<int, List<TextButton>> keyPair in _texturePackTextButtons)
                    {
                        foreach (var button in keyPair.Value)
                        {
                            button.IsVisible = false;
                        }
                    }
                    break;
                case Views.select_character:
                    foreach (KeyValuePair<int, List<TextButton>> keyPair in _characterButtons)
                    {
                        foreach (var button in keyPair.Value)
                        {
                            button.IsVisible = false;
                        }
                    }
                    break;
                case Views.name_character:
                    _characterNameTextBox.IsVisible = false;
                    break;
                case Views.new_character:
                    foreach (var numberValueButton in _characterCreationNumberValueButtons)
                    {
                        foreach (var button in numberValueButton.Buttons)
                        {
                            button.IsVisible = false;
                        }
                    }
                    foreach (Sprite spr in _characterPreviewSprites)
                    {
                        spr.IsVisible = false;
                    }
                    break;
            }

            // Indexed with the old view, before _currentView changes.
            foreach (var button in _buttonsDictionary[_currentView])
            {
                button.IsVisible = false;
            }

            _currentView = newView;

            switch (_currentView)
            {
                case Views.main:
                    _logo.IsVisible = true;
                    break;
            }

            // Incoming paged views show only the page remembered in their page field.
            switch (_currentView)
            {
                case Views.language:
                    foreach (var button in _languageTextButtons[_currentLanguagePage])
                    {
                        button.IsVisible = true;
                    }
                    break;
                case Views.texture_pack:
                    foreach (var button in _texturePackTextButtons[_currentTexturePacksPage])
                    {
                        button.IsVisible = true;
                    }
                    break;
                case Views.select_character:
                    foreach (var button in _characterButtons[_currentCharacterPage])
                    {
                        button.IsVisible = true;
                    }
                    break;
                case Views.new_character:
                    foreach (var numberValueButton in _characterCreationNumberValueButtons)
                    {
                        foreach (var button in numberValueButton.Buttons)
                        {
                            button.IsVisible = true;
                        }
                    }
                    foreach (Sprite spr in _characterPreviewSprites)
                    {
                        spr.IsVisible = true;
                    }
                    break;
                case Views.name_character:
                    _characterNameTextBox.IsVisible = true;
                    break;
            }

            foreach (var button in _buttonsDictionary[_currentView])
            {
                button.IsVisible = true;
            }
        }

        /// <summary>
        /// Reads config.ini fresh on every call and expects Sound and Resolution sections. The
        /// volume texts are copied unparsed, and the end buttons are disabled by string comparison:
        /// "0" disables decrease and "10" disables increase. The fullscreen label is marked when
        /// the stored value is "True", the text written by saveSoundOptions.
        /// </summary>
        private void loadSoundOptions()
        {
            var parser = new FileIniDataParser();
            IniData ini = parser.ReadFile("Content/config.ini");
            string sfx = ini["Sound"]["sfxvolume"];
            string music = ini["Sound"]["musicvolume"];
            if (ini["Resolution"]["fullscreen"] == "True")
            {
                _fullscreenButton.Text = LanguagePack.Instance["fullscreen"] + " [X]";
            }
            else
            {
                _fullscreenButton.Text = LanguagePack.Instance["fullscreen"] + " [ ]";
            }

            _soundEffectValue.Text = sfx;
            _musicValue.Text = music;
            _soundEffectDecreaseButton.IsActive = sfx != "0";
            _soundEffectIncreaseButton.IsActive = sfx != "10";
            _musicDecreaseButton.IsActive = music != "0";
            _musicIncreaseButton.IsActive = music != "10";
        }

        /// <summary>
        /// Reads the whole file, changes three keys and writes it back, so other sections such as
        /// language, texture pack and resolution size keep their values.
        /// </summary>
        private void saveSoundOptions()
        {
            var parser = new FileIniDataParser();
            IniData ini = parser.ReadFile("Content/config.ini");
            ini["Sound"]["sfxvolume"] = _soundEffectValue.Text;
            ini["Sound"]["musicvolume"] = _musicValue.Text;
            // bool.ToString writes "True" or "False", which loadSoundOptions compares against
            // "True".
            ini["Resolution"]["fullscreen"] = GameMain.Instance.GraphicsDeviceManager.IsFullScreen.ToString();
            parser.WriteFile("Content/config.ini", ini);
        }

        /// <summary>
        /// Changes the screen size and back buffer and applies them, then saves width and height to
        /// config.ini. Finally it has the state manager reinitialize the main menu state and puts
        /// this instance back on the options screen with fresh sound values.
        /// </summary>
        private void setResolution(int width, int height)
        {
            GameMain.Instance.ScreenWidth = width;
            GameMain.Instance.ScreenHeight = height;
            GameMain.Instance.GraphicsDeviceManager.PreferredBackBufferWidth = width;
            GameMain.Instance.GraphicsDeviceManager.PreferredBackBufferHeight = height;
            // ApplyChanges is what makes the preferred back buffer size take effect.
            GameMain.Instance.GraphicsDeviceManager.ApplyChanges();

            var parser = new FileIniDataParser();
            IniData ini = parser.ReadFile("Content/config.ini");
            ini["Resolution"]["width"] = width.ToString();
            ini["Resolution"]["height"] = height.ToString();
            parser.WriteFile("Content/config.ini", ini);

            GameMain.Instance.StateManager.SetStateAndReinitialize(States.main_menu);
            changeView(Views.options);
            loadSoundOptions();
        }
        
        /// <summary>
        /// Every file in Content/Languages becomes an entry, whatever its extension, in the order
        /// Directory.GetFiles returns them.
        /// </summary>
        private void loadLanguages()
        {
            List<string> languages = new List<String>();
            foreach (string language in Directory.GetFiles("Content/Languages"))
            {
                // The file name without its extension: "Content/Languages/English.json" yields
                // "English".
                languages.Add(Path.GetFileNameWithoutExtension(language));
            }

            // key is the page being filled and index is the one-based row on it.
            int key = 1;
            int index = 1;

            _languageTextButtons.Add(key, new List<TextButton>());

            foreach (var languageText in languages)
            {
                var language = new TextButton(languageText, _mid + new Vector2(0, (-180 + 70 * (index - 1))));
                language.IsVisible = false;
                _languageTextButtons[key].Add(language);

                index++;
                
                // Pages hold five entries each: rows 1 to 5 sit at y offsets -180, -110, -40, 30
                // and 100 from the centre. After the fifth entry a new page is opened right away;
                // one left empty at the end is removed below, so the scroll-down button never
                // reaches a blank page.
                if (index == 6)
                {
                    key++;
                    _languageTextButtons.Add(key, new List<TextButton>());
                    index = 1;
                }
            }
            // The key > 1 condition keeps page 1 even when no files were found, so Update and
            // changeView can always index page 1.
            if (key > 1 && _languageTextButtons[key].Count == 0)
                _languageTextButtons.Remove(key);
        }

        /// <summary>
        /// Only folders are listed; files lying directly in Content/TexturePacks are ignored.
        /// </summary>
        private void loadTexturePacks()
        {
            List<string> texturePacks = new List<String>();
            foreach (string texturePack in Directory.GetDirectories("Content/TexturePacks"))
            {
                // GetDirectories returns folder paths without a trailing separator, so the last
                // part is the pack's folder name, which is written to the config and handed to
                // ContentManager.LoadContent.
                texturePacks.Add(Path.GetFileName(texturePack));
            }

            // Paging works as in loadLanguages: five rows per page, an empty trailing page
            // removed, and page 1 always kept.
            int key = 1;
            int index = 1;

            _texturePackTextButtons.Add(key, new List<TextButton>());

            foreach (var texturePackText in texturePacks)
            {
                var texturePack = new TextButton(texturePackText, _mid + new Vector2(0, (-180 + 70 * (index - 1))));
                texturePack.IsVisible = false;
                _texturePackTextButtons[key].Add(texturePack);

                index++;

                if (index == 6)
                {
                    key++;
                    _texturePackTextButtons.Add(key, new List<TextButton>());
                    index = 1;
                }
            }
            if (key > 1 && _texturePackTextButtons[key].Count == 0)
                _texturePackTextButtons.Remove(key);
        }

        private void loadCharacters()
        {
            List<string> characters = new List<String>();
            // CreateDirectory does nothing when the folder exists and creates it otherwise, so
            // GetFiles does not throw DirectoryNotFoundException on a first run.
            Directory.CreateDirectory("Content/Saves");
            foreach (string character in Directory.GetFiles("Content/Saves"))
            {
                // The stem is the character name. startNewGame writes the name plus ".ini" here,
                // so a file "Ann.ini" is listed as "Ann".
                characters.Add(Path.GetFileNameWithoutExtension(character));
            }

            int key = 1;
            int index = 1;

            _characterButtons.Add(key, new List<TextButton>());
            

            foreach (var characterText in characters)
            {
                var name = new TextButton(characterText, _mid + new Vector2(0, (-180 + 70 * (index - 1))));
                name.IsVisible = false;
                _characterButtons[key].Add(name);

                index++;

                if (index == 6)
                {
                    key++;
                    _characterButtons.Add(key, new List<TextButton>());
                    index = 1;
                }
            }
            if (key > 1 && _characterButtons[key].Count == 0)
                _characterButtons.Remove(key);
        }

        /// <summary>
        /// The choice is saved before LanguagePack loads it. Buttons built in Initialize read their
        /// text from LanguagePack when created, so they only show the new language once the state
        /// is reinitialized.
        /// </summary>
        private void changeLanguage(string language)
        {
            var parser = new FileIniDataParser();
            IniData ini = parser.ReadFile("Content/config.ini");
            ini["Language"]["language"] = language;
            parser.WriteFile("Content/config.ini", ini);
            LanguagePack.LoadLanguage(language);

            GameMain.Instance.StateManager.SetStateAndReinitialize(States.main_menu);
            changeView(Views.options);
            loadSoundOptions();
        }

        /// <summary>
        /// Replaces GameMain's content manager with a new one that loads the chosen pack. The logo
        /// and preview textures were fetched from the previous one, and the state is reinitialized
        /// afterwards.
        /// </summary>
        private void changeTexturePack(string texturePack)
        {
            var parser = new FileIniDataParser();
            IniData ini = parser.ReadFile("Content/config.ini");
            ini["TexturePack"]["texturePack"] = texturePack;
            parser.WriteFile("Content/config.ini", ini);
            GameMain.Instance.ContentManager = new ContentManager();
            GameMain.Instance.ContentManager.LoadContent(texturePack);

            GameMain.Instance.StateManager.SetStateAndReinitialize(States.main_menu);
            changeView(Views.options);
            loadSoundOptions();
        }

        /// <summary>
        /// Rebuilds all eight preview sprites for the chosen body set, taking colours, outfit and
        /// hairstyle from the current control values. Body atlases are used as 0 chest, 1 legs, 2
        /// head and 3 eye; outfit atlases as 0 top, 1 boots and 2 bottom. Every sprite gets the
        /// same position and 0.75 scale, so they stack as layers.
        /// </summary>
        private void selectGender(bool isFemale)
        {
            ContentManager content = GameMain.Instance.ContentManager;
            _characterIsFemale = isFemale;

            List<TextureAtlas> atlases;

            if (isFemale)
            {
                atlases = content.GetFemalePlayerBody();
            }
            else
            {
                atlases = content.GetMalePlayerBody();
            }

            Color skinColor = new Color(
                _skinR.Value,
                _skinG.Value,
                _skinB.Value
                );

            _chest = new Sprite(atlases[0].Texture);
            _chest.TextureRegion = atlases[0][0];
            _chest.Position = _mid - new Vector2(210, 200);
            _chest.Scale = new Vector2(0.75f);
            _chest.Color = skinColor;

            _legs = new Sprite(atlases[1].Texture);
            _legs.TextureRegion = atlases[1][0];
            _legs.Position = _mid - new Vector2(210, 200);
            _legs.Scale = new Vector2(0.75f);
            _legs.Color = skinColor;

            // Head and eye keep their whole texture because no TextureRegion is set; chest and
            // legs take the first region of their atlas.
            _head = new Sprite(atlases[2].Texture);
            _head.Position = _mid - new Vector2(210, 200);
            _head.Scale = new Vector2(0.75f);
            _head.Color = skinColor;

            _eye = new Sprite(atlases[3].Texture);
            _eye.Position = _mid - new Vector2(210, 200);
            // The eye gets no tint, and updateSkinColor leaves it alone too.
            _eye.Scale = new Vector2(0.75f);

            List<TextureAtlas> outfitAtlases;
            
            if (isFemale)
            {
                outfitAtlases = content.GetFemaleOutfit(_clothesType.Value);
            }
            else
            {
                outfitAtlases = content.GetMaleOutfit(_clothesType.Value);
            }

            // Outfit atlas 0 supplies the top; bottom and boots take indexes 2 and 1 below.
            _top = new Sprite(outfitAtlases[0].Texture);
            _top.TextureRegion = outfitAtlases[0][0];
            _top.Position = _mid - new Vector2(210, 200);
            _top.Scale = new Vector2(0.75f);
            _top.Color = new Color(_topR.Value, _topG.Value, _topB.Value);

            _bottom = new Sprite(outfitAtlases[2].Texture);
            _bottom.TextureRegion = outfitAtlases[2][0];
            _bottom.Position = _mid - new Vector2(210, 200);
            _bottom.Scale = new Vector2(0.75f);
            _bottom.Color = new Color(_bottomR.Value, _bottomG.Value, _bottomB.Value);

            _boots = new Sprite(outfitAtlases[1].Texture);
            _boots.TextureRegion = outfitAtlases[1][0];
            _boots.Position = _mid - new Vector2(210, 200);
            _boots.Scale = new Vector2(0.75f);
            _boots.Color = new Color(_bootsR.Value, _bootsG.Value, _bootsB.Value);

            Texture2D hairstyleTexture;
            if (isFemale)
            {
                hairstyleTexture = content.GetFemaleHairstyle(_hairType.Value);
            }
            else
            {
                hairstyleTexture = content.GetMaleHairstyle(_hairType.Value);
            }

            _hair = new Sprite(hairstyleTexture);
            _hair.Position = _mid - new Vector2(210, 200); ;
            _hair.Scale = new Vector2(0.75f);
            _hair.Color = new Color(_hairR.Value, _hairG.Value, _hairB.Value);

            // The list runs from body to clothing to hair, and Draw follows this order; the
            // sprites it held before are dropped.
            _characterPreviewSprites = new List<Sprite> {_legs, _chest, _head, _eye,
                _bottom, _boots, _top, _hair};
        }

        /// <summary>
        /// Swaps only the hair sprite: the old one is removed by reference and the new one, tinted
        /// with the current hair values, is appended.
        /// </summary>
        private void updateHairstyle()
        {
            ContentManager content = GameMain.Instance.ContentManager;
            _characterPreviewSprites.Remove(_hair);
            Texture2D hairstyleTexture;
            if (_characterIsFemale)
            {
                hairstyleTexture = content.GetFemaleHairstyle(_hairType.Value);
            }
            else
            {
                hairstyleTexture = content.GetMaleHairstyle(_hairType.Value);
            }

            // Unlike selectGender, only the hair is rebuilt; the other sprites keep their
            // textures.
            _hair = new Sprite(hairstyleTexture);
            _hair.Position = _mid - new Vector2(210, 200);
            _hair.Color = new Color(_hairR.Value, _hairG.Value, _hairB.Value);
            _hair.Scale = new Vector2(0.75f);
            _characterPreviewSprites.Add(_hair);
        }

        /// <summary>
        /// Recolours the existing sprite without reloading any texture.
        /// </summary>
        private void updateHairColor()
        {
            _hair.Color = new Color(_hairR.Value, _hairG.Value, _hairB.Value);
        }

        private void updateTopColor()
        {
            _top.Color = new Color(_topR.Value, _topG.Value, _topB.Value);
        }

        private void updateBottomColor()
        {
            _bottom.Color = new Color(_bottomR.Value, _bottomG.Value, _bottomB.Value);
        }
        private void updateBootsColor()
        {
            _boots.Color = new Color(_bootsR.Value, _bootsG.Value, _bootsB.Value);
        }
        /// <summary>
        /// The skin tint goes to chest, legs and head, the three body sprites that selectGender
        /// tints.
        /// </summary>
        private void updateSkinColor()
        {
            Color skinColor = new Color(
                _skinR.Value,
                _skinG.Value,
                _skinB.Value
            );

            _chest.Color = skinColor;
            _legs.Color = skinColor;
            _head.Color = skinColor;
        }

        /// <summary>
        /// Rebuilds the three clothing sprites. They go back in just before the hair, so the hair
        /// is still drawn on top.
        /// </summary>
        private void updateOutfit()
        {
            ContentManager content = GameMain.Instance.ContentManager;
            // Removed by reference, so the list shrinks to legs, chest, head, eye and hair.
            _characterPreviewSprites.Remove(_top);
            _characterPreviewSprites.Remove(_bottom);
            _characterPreviewSprites.Remove(_boots);
            
            List<TextureAtlas> atlases;

            if (_characterIsFemale)
            {
                atlases = content.GetFemaleOutfit(_clothesType.Value);
            }
            else
            {
                atlases = content.GetMaleOutfit(_clothesType.Value);
            }

            _top = new Sprite(atlases[0].Texture);
            _top.TextureRegion = atlases[0][0];
            _top.Position = _mid - new Vector2(210, 200);
            _top.Color = new Color(_topR.Value, _topG.Value, _topB.Value);

            _bottom = new Sprite(atlases[2].Texture);
            _bottom.TextureRegion = atlases[2][0];
            _bottom.Position = _mid - new Vector2(210, 200);
            _bottom.Color = new Color(_bottomR.Value, _bottomG.Value, _bottomB.Value);

            _boots = new Sprite(atlases[1].Texture);
            _boots.TextureRegion = atlases[1][0];
            _boots.Position = _mid - new Vector2(210, 200);
            _boots.Color = new Color(_bootsR.Value, _bootsG.Value, _bootsB.Value);

            _bottom.Scale = new Vector2(0.75f);
            _boots.Scale = new Vector2(0.75f);
            _top.Scale = new Vector2(0.75f);

            // With that five-entry list IndexOf(_hair) is 4, and inserting there gives legs,
            // chest, head, eye, bottom, boots, top, hair, the same order selectGender builds.
            _characterPreviewSprites.InsertRange(_characterPreviewSprites.IndexOf(_hair), new List<Sprite> { _bottom, _boots, _top });

        }

        /// <summary>
        /// Loads the named save, starts a one-map session on "Lobby" and hands over to the game
        /// state through DeinitializeAndChangeState.
        /// </summary>
        private void startGame(string character)
        {
            PlayerData.LoadPlayerData(character);
            Session.MakeOneMapSession("Lobby");
            GameMain.Instance.StateManager.DeinitializeAndChangeState(States.game, true);
        }

        /// <summary>
        /// Builds a new IniData instead of reading an existing file, so the save holds only the
        /// Data section written here: the look from the creation controls as decimal strings, plus
        /// a fixed starting stock.
        /// </summary>
        private void startNewGame(bool skipTutorial)
        {
            var parser = new FileIniDataParser();
            IniData ini = new IniData();
            // The name is stored in the Data section as well as forming the file name below.
            ini["Data"]["Name"] = _characterNameTextBox.Text;
            ini["Data"]["IsFemale"] = _characterIsFemale.ToString();
            ini["Data"]["Outfit"] = _clothesType.Value.ToString();
            ini["Data"]["Hairstyle"] = _hairType.Value.ToString();

            ini["Data"]["HairR"] = _hairR.Value.ToString();
            ini["Data"]["HairG"] = _hairG.Value.ToString();
            ini["Data"]["HairB"] = _hairB.Value.ToString();

            ini["Data"]["TopR"] = _topR.Value.ToString();
            ini["Data"]["TopG"] = _topG.Value.ToString();
            ini["Data"]["TopB"] = _topB.Value.ToString();
            ini["Data"]["BottomR"] = _bottomR.Value.ToString();
            ini["Data"]["BottomG"] = _bottomG.Value.ToString();
            ini["Data"]["BottomB"] = _bottomB.Value.ToString();
            ini["Data"]["BootsR"] = _bootsR.Value.ToString();
            ini["Data"]["BootsG"] = _bootsG.Value.ToString();
            ini["Data"]["BootsB"] = _bootsB.Value.ToString();
            ini["Data"]["SkinR"] = _skinR.Value.ToString();
            ini["Data"]["SkinG"] = _skinG.Value.ToString();
            ini["Data"]["SkinB"] = _skinB.Value.ToString();

            // Starting coins and item counts are fixed strings, the same for every new character.
            ini["Data"]["Coins"] = "1000";
            ini["Data"]["ShopPotions"] = "0";
            ini["Data"]["BossPotions"] = "1";
            ini["Data"]["ShopBombs"] = "0";
            ini["Data"]["BossBombs"] = "1";
            ini["Data"]["ShopSilverKeys"] = "0";
            ini["Data"]["BossSilverKeys"] = "3";
            ini["Data"]["ShopGoldKeys"] = "0";
            ini["Data"]["BossGoldKeys"] = "1";
            // The file stem is the typed name, matching what loadCharacters lists and what the
            // duplicate check in Update compared against.
            parser.WriteFile("Content/Saves/" + _characterNameTextBox.Text + ".ini", ini);


            // Skipping the tutorial reuses startGame, which loads the save with this name and
            // starts on "Lobby". Otherwise the save is loaded here and the session starts on
            // "Tutorial".
            if (skipTutorial)
            {
                startGame(_characterNameTextBox.Text);
                return;
            }
            PlayerData.LoadPlayerData(_characterNameTextBox.Text);
            Session.MakeOneMapSession("Tutorial");
            GameMain.Instance.StateManager.DeinitializeAndChangeState(States.game, true);
        }
    }
}
