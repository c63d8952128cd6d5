/*
 * Shows a credits screen. Initialize builds a scaled logo sprite and a fixed list of text lines.
 * Draw paints the logo and then each line in list order. Update goes back to the main menu when
 * the menu input fires. Draw relies on the fields that Initialize sets, so Initialize must run
 * before the first Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Sprites;
using System.Collections.Generic;

namespace talvoVan
{
    class CreditsState : State
    {
        private Sprite _logo;
        private List<string> _text;
        private int _textAreaHeight;

        public CreditsState(States stateEnum) : base(stateEnum)
        {

        }

        public override void Initialize()
        {
            _logo = new Sprite(GameMain.Instance.ContentManager.GetLogo());
            // Scale 0.25 draws the logo at a quarter of its texture size. Position puts it at the
            // horizontal middle of the screen, 100 pixels down.
            _logo.Scale = new Vector2(0.25f);
            _logo.Position = new Vector2(GameMain.Instance.ScreenWidth / 2, 100);

            _textAreaHeight = GameMain.Instance.ScreenHeight - 250;
            _text = new List<string>()
            {
                "Shard Hero Beta",
                "studio-site.example/game/",
                "",
                "Game by  ",
                "Dana Marlow",
                "",
                "Music:",
                "",
                "Winds Of Stories by Rowan Tillery",
                "(Main Menu, level music #1)",
                "",
                "Depressed of Happytown by Ivo Brennick",
                "(King cutscene)",
                "",
                "Magical Theme by Sam Calder",
                "(Level music #2)",
                "",
                "The Dark Woods by Lena Voss",
                "(Level music #3)",
                "",
                "Doomed by Piet Arnholm",
                "(The Mage theme)",
                "",
                "Detailed license informations for music and sound effects",
                "can be found in readme folder."
            };

        }

        public override void Update(GameTime gameTime)
        {
            // IsPressed is true only on the first frame a key goes down (see InputManager.Update),
            // so holding the key switches state once and does not repeat.
            if (GameMain.Instance.InputManager[InputType.Menu].IsPressed)
            {
                GameMain.Instance.StateManager.SetState(States.main_menu);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = GameMain.Instance.SpriteBatch;
            SpriteFont verdana = GameMain.Instance.ContentManager.GetVerdanaFont();

            _logo.Draw(sb);
            // Text starts at y = 190, below the logo, and each line moves down 20 pixels. The 25
            // list entries end at 190 + 24 * 20 = 670.
            int currentY = 190;
            foreach(string line in _text)
            {
                // Centring assumes about 8 pixels per character, and Length / 2 uses integer
                // division. A 13-character line on a 1280-wide screen starts at 640 - 6 * 8 = 592.
                // Empty strings draw nothing but still take up a 20-pixel row.
                sb.DrawString(verdana, line, new Vector2(GameMain.Instance.ScreenWidth / 2 - (line.Length / 2) * 8, currentY), Color.White);
                currentY += 20;
            }
        }

        public override void Deinitialize()
        {

        }

    }
}
