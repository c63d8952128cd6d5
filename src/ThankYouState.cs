/*
 * Shows an end-of-demo screen. Initialize places a logo and sets five fixed text lines, and Draw
 * centres each line around the middle of the screen. The action input starts a fresh one-map
 * session on the tutorial map and reinitializes the game state. The menu input opens a web page
 * through the system's default handler and exits the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Sprites;
using System.Diagnostics;

namespace talvoVan
{
    public class ThankYouState : State
    {
        private Sprite _logo;
        private string _thankYou;
        private string _stayInTouch;
        private string _twitter;
        private string _gamejolt;
        private string _pressFetc;


        public ThankYouState(States stateEnum) : base(stateEnum)
        {

        }

        public override void Initialize()
        {
            _logo = new Sprite(GameMain.Instance.ContentManager.GetLogo());
            // Centred horizontally, 200 pixels above the vertical middle. Unlike the credits logo,
            // it is not scaled.
            _logo.Position = new Vector2(GameMain.Instance.ScreenWidth / 2, GameMain.Instance.ScreenHeight / 2 - 200);

            _thankYou = "Thank you for playing my demo!";
            _stayInTouch = "Stay in touch for future updates:";
            _twitter = "Twitter: @game_account_example";
            _gamejolt = "games.example/games/game/000000";
            _pressFetc = "Press F to restart or ESC to quit";
        }

        public override void Update(GameTime gameTime)
        {
            // Both checks read IsPressed, which is true only on the first frame of a press, so
            // each action fires once per key press.
            if(GameMain.Instance.InputManager[InputType.Action].IsPressed)
            {
                // Creates the session first. SetStateAndReinitialize then runs the game state's
                // Initialize whether or not it ran before, so that state is not resumed with old
                // data.
                Session.MakeOneMapSession("Tutorial");
                GameMain.Instance.StateManager.SetStateAndReinitialize(States.game);
            }
            if(GameMain.Instance.InputManager[InputType.Menu].IsPressed)
            {
                // UseShellExecute = true makes Process.Start pass the address to the operating
                // system's default handler instead of trying to run it as an executable.
                Process.Start(new ProcessStartInfo("https://forms.example/feedback/") { UseShellExecute = true });
                GameMain.Instance.Exit();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            _logo.Draw(GameMain.Instance.SpriteBatch);

            // Uses the same centring rule as the credits screen: half the width minus (Length / 2)
            // * 8. The lines sit at offsets -50, 0, +30, +60 and +150 from the vertical middle.
            // The first line has 30 characters, so on a 1280-wide screen it starts at 640 - 15 * 8
            // = 520.
            GameMain.Instance.SpriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(),
                _thankYou,
                new Vector2(GameMain.Instance.ScreenWidth / 2 - (_thankYou.Length / 2) * 8, GameMain.Instance.ScreenHeight / 2 - 50),
                Color.White);

            GameMain.Instance.SpriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(),
                _stayInTouch,
                new Vector2(GameMain.Instance.ScreenWidth / 2 - (_stayInTouch.Length / 2) * 8, GameMain.Instance.ScreenHeight / 2 ),
                Color.White);

            // The two contact lines use AntiqueWhite, which sets them apart from the white lines
            // around them.
            GameMain.Instance.SpriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(),
                _twitter,
                new Vector2(GameMain.Instance.ScreenWidth / 2 - (_twitter.Length / 2) * 8, GameMain.Instance.ScreenHeight / 2 + 30),
                Color.AntiqueWhite);

            GameMain.Instance.SpriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(),
                _gamejolt,
                new Vector2(GameMain.Instance.ScreenWidth / 2 - (_gamejolt.Length / 2) * 8, GameMain.Instance.ScreenHeight / 2 + 60),
                Color.AntiqueWhite);

            GameMain.Instance.SpriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(),
                _pressFetc,
                new Vector2(GameMain.Instance.ScreenWidth / 2 - (_pressFetc.Length / 2) * 8, GameMain.Instance.ScreenHeight / 2 + 150),
                Color.White);



        }

        public override void Deinitialize()
        {

        }


    }
}
