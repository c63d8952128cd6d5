/*
 * Shows the title screen. Initialize loads the logo and sets the fixed lines of text. Draw places
 * each line centred horizontally at a fixed offset from the screen's middle. When the Action input
 * is pressed, Update starts a one-map session on "Tutorial" and switches to the game state.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    public class StartScreen : State
    {
        private Sprite _logo;
        string _version;
        string _musicUsedInDemo;
        string _musicAuthorAndTitle;
        string _secondMusicAuthorAndTitle;
        string _pressF;
        public StartScreen(States stateEnum) : base(stateEnum) { }

        public override void Initialize()
        {
            _logo = new Sprite(GameMain.Instance.ContentManager.GetLogo());
            // The logo is placed at the horizontal centre, 200 pixels above the vertical centre.
            _logo.Position = new Vector2(GameMain.Instance.ScreenWidth / 2, GameMain.Instance.ScreenHeight / 2 - 200);
            _version = "Shard Hero Demo #1 v.1.0";
            _musicUsedInDemo = "Music used in demo: ";
            _musicAuthorAndTitle = "Sample Artist - Winds Of Stories";
            _secondMusicAuthorAndTitle = "Example Composer - Depressed of Happytown";
            _pressF = "Press F to start";
        }

        public override void Update(GameTime gameTime)
        {
            // Checked once per frame; until Action is pressed the screen just keeps drawing.
            if (GameMain.Instance.InputManager[InputType.Action].IsPressed)
            {
                // The session is built before the state change, so it already exists when the game
                // state takes over.
                Session.MakeOneMapSession("Tutorial");
                GameMain.Instance.StateManager.SetState(States.game);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            _logo.Draw(GameMain.Instance.SpriteBatch);
            // Centring guesses about 8 pixels per character: x = half screen width − (length / 2)
            // × 8. For "Press F to start" (16 characters), 16 / 2 × 8 = 64, so the text starts 64
            // pixels left of centre. Integer division drops half a character on odd lengths.
            GameMain.Instance.SpriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(), _version, new Vector2(GameMain.Instance.ScreenWidth / 2 - _version.Length / 2 * 8,GameMain.Instance.ScreenHeight / 2 - 50),
                                                        Color.White);
            // The text lines sit at −50, 0, +30, +50 and +150 pixels from the vertical centre. The
            // two music credits use AntiqueWhite; the rest use White.
            GameMain.Instance.SpriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(), _musicUsedInDemo, 
                                                        new Vector2(GameMain.Instance.ScreenWidth / 2 - _musicUsedInDemo.Length / 2 * 8, GameMain.Instance.ScreenHeight / 2),
                                                        Color.White);
            GameMain.Instance.SpriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(), _musicAuthorAndTitle,
                                                        new Vector2(GameMain.Instance.ScreenWidth / 2 - _musicAuthorAndTitle.Length / 2 * 8, GameMain.Instance.ScreenHeight / 2 + 30),
                                                        Color.AntiqueWhite);
            GameMain.Instance.SpriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(), _secondMusicAuthorAndTitle,
                                                        new Vector2(GameMain.Instance.ScreenWidth / 2 - _secondMusicAuthorAndTitle.Length / 2 * 8, GameMain.Instance.ScreenHeight / 2 + 50),
                                                        Color.AntiqueWhite);
            GameMain.Instance.SpriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(), _pressF,
                                                        new Vector2(GameMain.Instance.ScreenWidth / 2 - _pressF.Length / 2 * 8, GameMain.Instance.ScreenHeight / 2 + 150),
                                                        Color.White);
        }

        /// <summary>
        /// Nothing is released when leaving this screen.
        /// </summary>
        public override void Deinitialize()
        {
            
        }
    }
}
