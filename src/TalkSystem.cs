/*
 * Shows one dialogue line at a time in a bar near the top quarter of the screen. The bar is tinted
 * in the speaker's color, with the speaker's portrait and name. LoadLine builds the bar from a top
 * piece, one middle piece per text line and a bottom piece. Update then reveals the text gradually
 * over the line's ShowTime, keeps the full text up for stayOnScreenTime milliseconds, and hides
 * it. Draw renders bar, portrait, outlined text and name. A new LoadLine replaces whatever line is
 * showing, and the static Instance is set by the constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Sprites;
using System;
using System.Collections.Generic;

namespace talvoVan
{
    public class TalkSystem
    {
        private Line _line;
        private List<Sprite> _background;
        private Sprite _portrait;
        /// <summary>
        /// Prefix of the current line's text uncovered so far; recomputed every Update while the
        /// line is being revealed.
        /// </summary>
        private string _visibleText;

        /// <summary>
        /// Milliseconds the fully revealed line has stayed up; compared with _stayOnScreenTime to
        /// hide it.
        /// </summary>
        private int _stayOnScreenTimer;
        private int _stayOnScreenTime;
        /// <summary>
        /// Set by LoadLine and cleared by the next Update, so Draw skips the frame before Update
        /// has recomputed _visibleText and would otherwise show the previous line's text.
        /// </summary>
        private bool _firstDraw;

        public static TalkSystem Instance { get; set; }
        public bool LineIsVisible { get; set; }

        public TalkSystem(int stayOnScreenTime)
        {
            LineIsVisible = false;

            _stayOnScreenTime = stayOnScreenTime;
            _stayOnScreenTimer = 0;

            Instance = this;
        }

        public void Initialize()
        {
            _visibleText = "";
        }
        public void LoadLine(Line line)
        {
            _line = line;
            LineIsVisible = true;
            // Reset so every newly loaded line gets the full hold time, even if it replaces one
            // still on screen.
            _stayOnScreenTimer = 0;

            _portrait = new Sprite(GameMain.Instance.ContentManager.GetPortrait(_line.Portrait));
            // Portrait sits 270 px left of screen centre and 45 px above the quarter-height line
            // (-300 + 30, -25 - 20).
            _portrait.Position = new Vector2(GameMain.Instance.ScreenWidth / 2, GameMain.Instance.ScreenHeight / 4) - new Vector2(300, 25) + new Vector2(30, -20);
            _firstDraw = true;

            // One middle bar piece per newline-separated line; "a\nb" gives 2 pieces.
            int numberOfLines = line.Text.Split('\n').Length;
            _background = new List<Sprite>();

            Sprite topOfTheBar = new Sprite(GameMain.Instance.ContentManager.GetTalkBarTop());
            // Top piece sits 18 px above the quarter-height line where the first middle piece
            // starts.
            topOfTheBar.Position = new Vector2(GameMain.Instance.ScreenWidth / 2, (GameMain.Instance.ScreenHeight / 4) - 18);
            topOfTheBar.Color = line.Color;
            _background.Add(topOfTheBar);

            int i = 0;
            for (; i < numberOfLines; i++)
            {
                Sprite barMidPart = new Sprite(GameMain.Instance.ContentManager.GetTalkBarMid());
                // Middle piece i is placed i texture heights below the quarter-height line, so the
                // pieces stack without gaps.
                barMidPart.Position = new Vector2(GameMain.Instance.ScreenWidth / 2, (GameMain.Instance.ScreenHeight / 4) + (i * (barMidPart.TextureRegion.Height)));
                barMidPart.Color = line.Color;
                _background.Add(barMidPart);
            }

            // After the loop i equals numberOfLines; stepping back gives the index of the last
            // middle piece, which the bottom piece is placed against.
            i--;

            Sprite bottomOfTheBar = new Sprite(GameMain.Instance.ContentManager.GetTalkBarBottom());
            // Bottom piece goes 20 px below the last middle piece; with 3 lines and mid height h
            // the mids sit at 0, h, 2h and the bottom at 2h + 20.
            bottomOfTheBar.Position = new Vector2(GameMain.Instance.ScreenWidth / 2, (GameMain.Instance.ScreenHeight / 4) + i * (GameMain.Instance.ContentManager.GetTalkBarMid().Height) + 20);
            bottomOfTheBar.Color = line.Color;
            _background.Add(bottomOfTheBar);
        }

        public void Update(GameTime gameTime)
        {
            if (LineIsVisible)
            {
                // The first Update after LoadLine clears the flag; Draw starts showing the line
                // from here on.
                _firstDraw = false;
                if (_line.IsDone)
                {
                    _stayOnScreenTimer += gameTime.ElapsedGameTime.Milliseconds;

                    if (_stayOnScreenTimer >= _stayOnScreenTime)
                    {
                        LineIsVisible = false;
                        // The finished line is replaced by an empty one with the same portrait.
                        // With LineIsVisible now false, neither Update nor Draw reads it until
                        // LoadLine sets a new line.
                        _line = new Line("", 0, _line.Portrait);
                    }
                }
                else
                {
                    _line.ShowTimer += gameTime.ElapsedGameTime.Milliseconds;

                    // Integer count of characters proportional to elapsed time, clamped to the
                    // text length. For 40 characters, ShowTime 2000 and ShowTimer 500, this gives
                    // 500 * 40 / 2000 = 10 characters.
                    var numberOfVisibleCharacters = Math.Min((_line.ShowTimer * _line.Text.Length) / (_line.ShowTime), _line.Text.Length);

                    _visibleText = _line.Text.Substring(0, numberOfVisibleCharacters);

                    // Once ShowTimer reaches ShowTime, the clamp above has already produced the
                    // whole text this frame, so the line is complete when it is marked done.
                    if (_line.ShowTimer >= _line.ShowTime)
                    {
                        _line.IsDone = true;
                    }
                }
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            if (LineIsVisible && !_firstDraw)
            {
                foreach (var item in _background)
                {
                    item.Draw(spriteBatch);
                }

                _portrait.Draw(spriteBatch);

                var position = new Vector2(GameMain.Instance.ScreenWidth / 2, GameMain.Instance.ScreenHeight / 4);
                // Four black copies offset 2 px diagonally, then the white text on top, give an
                // outline. The text anchor is 280 px left of centre and 13 px above the quarter
                // line.
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), _visibleText, position - new Vector2(300, 25) + new Vector2(20, 12) + new Vector2(2, -2), Color.Black);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), _visibleText, position - new Vector2(300, 25) + new Vector2(20, 12) + new Vector2(-2, -2), Color.Black);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), _visibleText, position - new Vector2(300, 25) + new Vector2(20, 12) + new Vector2(2, 2), Color.Black);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), _visibleText, position - new Vector2(300, 25) + new Vector2(20, 12) + new Vector2(-2, 2), Color.Black);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), _visibleText, position - new Vector2(300, 25) + new Vector2(20, 12), Color.White);

                // Name anchor is 240 px left of centre and 45 px above the quarter line, drawn
                // with the same outline in the speaker's color.
                var characterNameOffset = new Vector2(60, -20);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), _line.CharacterName, position - new Vector2(300, 25) + characterNameOffset + new Vector2(2, -2), Color.Black);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), _line.CharacterName, position - new Vector2(300, 25) + characterNameOffset + new Vector2(-2, -2), Color.Black);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), _line.CharacterName, position - new Vector2(300, 25) + characterNameOffset + new Vector2(2, 2), Color.Black);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), _line.CharacterName, position - new Vector2(300, 25) + characterNameOffset + new Vector2(-2, 2), Color.Black);
                spriteBatch.DrawString(GameMain.Instance.ContentManager.GetTalkFont(), _line.CharacterName, position - new Vector2(300, 25) + characterNameOffset, _line.Color);
            }
        }
    }
}
