/*
 * Draws a weapon information panel centred on the screen. SetWeapon hands the panel to
 * WeaponInfoService, then picks the text color from Level and places the two ability images. Draw
 * relies on the images, texts and color that step leaves, so SetWeapon must run first. Draw shows
 * the background, the images, the outlined name, the ability headings, the quote and both
 * descriptions. Text is roughly centred on each anchor with per-character width estimates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    public class WeaponInfoSystem
    {
        public Sprite PrimaryImage { get; set; }
        public Sprite SecondaryImage { get; set; }
        public string WeaponName { get; set; }
        public string Quote { get; set; }
        public string PrimaryDescription { get; set; }
        public string SecondaryDescription { get; set; }
        /// <summary>
        /// Chooses whether the lower ability's heading reads "passive" or "secondary".
        /// </summary>
        public bool PassiveInsteadOfSecondary { get; set; }
        public int Level { get; set; }
        /// <summary>
        /// Shift added to the quote's anchor, letting a long quote be moved from its default spot
        /// 175 px above centre.
        /// </summary>
        public Vector2 QuoteOffset { get; set; }

        private Sprite _background;
        private Vector2 _screenMid;
        /// <summary>
        /// Set from Level in SetWeapon; a Level outside 1 to 5 keeps the earlier value, which on a
        /// fresh instance is default transparent black.
        /// </summary>
        private Color _textColor;

        public WeaponInfoSystem()
        {
            _background = new Sprite(GameMain.Instance.ContentManager.GetWeaponInfoBackground());
            // Screen centre from integer division of the screen size; every element is positioned
            // relative to it.
            _screenMid = new Vector2(GameMain.Instance.ScreenWidth / 2, GameMain.Instance.ScreenHeight / 2);
            _background.Position = _screenMid;
        }
        public void SetWeapon(WeaponEnum weapon)
        {
            WeaponInfoService.SetWeapon(this, weapon);

            switch (Level)
            {
                case 1:
                    _textColor = Color.Orange;
                    break;
                case 2:
                    _textColor = Color.Lime;
                    break;
                case 3:
                    _textColor = Color.DeepPink;
                    break;
                case 4:
                    _textColor = Color.Red;
                    break;
                case 5:
                    _textColor = new Color(100, 100, 250);
                    break;
            }


            // Primary image sits 250 px left of and 30 px above centre; the secondary is at the
            // same x, 150 px below centre.
            PrimaryImage.Position = _screenMid + new Vector2(-250, -30);
            SecondaryImage.Position= _screenMid + new Vector2(-250, 150);
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            _background.Draw(spriteBatch);
            PrimaryImage.Draw(spriteBatch);
            SecondaryImage.Draw(spriteBatch); 
            
            // Width is estimated at 25 px per character and used, halved, as the draw origin so
            // the name is roughly centred. An 8-character name gives origin x 100 and origin y
            // 25/2 + 10 = 22, before the 1.3 scale.
            int lenght = 25 * WeaponName.Length;
            int height = 25;
            // Four black copies shifted 3 px left, right, up and down, then the colored name on
            // top, make the outline.
            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), WeaponName, _screenMid + new Vector2(3, -230), Color.Black, 0, new Vector2(lenght / 2, height / 2 + 10), new Vector2(1.3f), SpriteEffects.None, 1);
            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), WeaponName, _screenMid + new Vector2(-3, -230), Color.Black, 0, new Vector2(lenght / 2, height / 2 + 10), new Vector2(1.3f), SpriteEffects.None, 1);
            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), WeaponName, _screenMid + new Vector2(0, -227), Color.Black, 0, new Vector2(lenght / 2, height / 2 + 10), new Vector2(1.3f), SpriteEffects.None, 1);
            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), WeaponName, _screenMid + new Vector2(0, -233), Color.Black, 0, new Vector2(lenght / 2, height / 2 + 10), new Vector2(1.3f), SpriteEffects.None, 1);
            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetMenuFont(), WeaponName, _screenMid + new Vector2(0, -230), _textColor, 0, new Vector2(lenght / 2, height / 2 + 10), new Vector2(1.3f), SpriteEffects.None, 1);


            DrawTextWithShadow(LanguagePack.Instance["primary"], _screenMid + new Vector2(-240, -105), _textColor, new Vector2(1.25f), spriteBatch);

            if (PassiveInsteadOfSecondary)
            {
                DrawTextWithShadow(LanguagePack.Instance["passive"], _screenMid + new Vector2(-240, 75), _textColor, new Vector2(1.25f), spriteBatch);
            }
            else
            {
                // The "secondary" heading is anchored 10 px further right than the "passive"
                // heading.
                DrawTextWithShadow(LanguagePack.Instance["secondary"], _screenMid + new Vector2(-230, 75), _textColor, new Vector2(1.25f), spriteBatch);
            }


            DrawTextWithShadow(Quote, _screenMid + new Vector2(0, -175) + QuoteOffset, _textColor, new Vector2(1.35f), spriteBatch);
            DrawTextWithShadow(PrimaryDescription, _screenMid + new Vector2(30, -30), _textColor, new Vector2(1.05f), spriteBatch);
            DrawTextWithShadow(SecondaryDescription, _screenMid + new Vector2(30, 150), _textColor, new Vector2(1.05f), spriteBatch);
        }

        /// <summary>
        /// Centres text on its position with an estimated width of 9 px per character and an origin
        /// of (width / 2, 6); 20 characters give origin (90, 6). It draws four black copies 3 px
        /// out along each axis, then the colored text on top.
        /// </summary>
        private void DrawTextWithShadow(string text, Vector2 position, Color color, Vector2 scale, SpriteBatch spriteBatch)
        {
            int lenght = 9 * text.Length;
            int height = 12;
            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), text, position + new Vector2(3, 0), Color.Black, 0, new Vector2(lenght / 2, height / 2), scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), text, position + new Vector2(-3, 0), Color.Black, 0, new Vector2(lenght / 2, height / 2), scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), text, position + new Vector2(0, -3), Color.Black, 0, new Vector2(lenght / 2, height / 2), scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), text, position + new Vector2(0, 3), Color.Black, 0, new Vector2(lenght / 2, height / 2), scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), text, position, color, 0, new Vector2(lenght / 2, height / 2), scale, SpriteEffects.None, 1);
        }
    }
}
