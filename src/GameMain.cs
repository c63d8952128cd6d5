// Replaces the start class GameMain missing from the first commit: the MonoGame Game that owns
// the managers every state reaches through GameMain.Instance.
using System;
using IniParser;
using IniParser.Model;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace talvoVan
{
    /// <summary>
    /// The game itself: reads Content/config.ini, loads the texture pack, sounds and language,
    /// then runs the current state of the StateManager every frame.
    /// </summary>
    public class GameMain : Game
    {
        private static GameMain _instance;
        private IniData _config;

        public static GameMain Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameMain();
                }
                return _instance;
            }
        }

        public GraphicsDeviceManager GraphicsDeviceManager { get; set; }
        public SpriteBatch SpriteBatch { get; set; }
        public ContentManager ContentManager { get; set; }
        public InputManager InputManager { get; set; }
        public StateManager StateManager { get; set; }
        public Random Random { get; set; }
        public int ScreenWidth { get; set; }
        public int ScreenHeight { get; set; }
        public bool LightsOn { get; set; }

        private GameMain()
        {
            GraphicsDeviceManager = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            Random = new Random();
            LightsOn = true;
            IsMouseVisible = true;

            _config = new FileIniDataParser().ReadFile("Content/config.ini");
            ScreenWidth = int.Parse(_config["Resolution"]["width"]);
            ScreenHeight = int.Parse(_config["Resolution"]["height"]);
            GraphicsDeviceManager.PreferredBackBufferWidth = ScreenWidth;
            GraphicsDeviceManager.PreferredBackBufferHeight = ScreenHeight;
            GraphicsDeviceManager.IsFullScreen = _config["Resolution"]["fullscreen"] == "True";
        }

        /// <summary>
        /// Everything here needs the graphics device; the states need the InputManager before the
        /// StateManager builds them, and the loaded content, sounds and language before Initialize.
        /// </summary>
        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            InputManager = new InputManager();

            // A pack folder without some file falls back to Default file by file (ContentManager).
            ContentManager = new ContentManager();
            ContentManager.LoadContent(_config["TexturePack"]["texturePack"] ?? "Default");

            SoundManager.LoadContent(Content);
            SoundManager.SetSFXVolume(int.Parse(_config["Sound"]["sfxvolume"]));
            SoundManager.SetMusicVolume(int.Parse(_config["Sound"]["musicvolume"]));

            LanguagePack.LoadLanguage(_config["Language"]["language"] ?? "English");

            StateManager = new StateManager();
            setFirstState(Environment.GetCommandLineArgs());
        }

        /// <summary>
        /// The main menu, unless the first argument names a state nothing else switches to:
        /// "map_creator &lt;map&gt;" edits Content/Maps/&lt;map&gt;, "start_screen [character]" and
        /// "thank_you_screen [character]" play as that save (Default when none), "test_state".
        /// </summary>
        private void setFirstState(string[] args)
        {
            States state;
            if (args.Length < 2 || !Enum.TryParse(args[1], out state))
            {
                StateManager.SetState(States.main_menu);
                return;
            }

            if (state == States.map_creator)
            {
                Session.MakeOneMapSession(args[2]);
            }
            if (state == States.start_screen || state == States.thank_you_screen)
            {
                PlayerData.LoadPlayerData(args.Length > 2 ? args[2] : "Default");
            }
            StateManager.SetState(state);
        }

        protected override void Update(GameTime gameTime)
        {
            InputManager.Update(gameTime);
            StateManager.Update(gameTime);
            base.Update(gameTime);
        }

        /// <summary>
        /// The states draw their world through their own sprite batches and their UI on
        /// SpriteBatch without Begin/End; this batch is drawn at End, so the UI lies on top.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            SpriteBatch.Begin();
            StateManager.Draw(gameTime);
            SpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
