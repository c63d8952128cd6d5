/*
 * Shared cutscene runner that plays one Cutscene at a time and draws the letterbox bars and a
 * full-screen black FadeOut sprite, which cutscene actions fade. After Cutscene is assigned, the
 * next Update slides the bars in and hides the mouse. Each later Update advances the cutscene
 * until it reports finished; it is then cleared, the mouse comes back and the bars slide out. The
 * bars move by changing their vertical scale, not their position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
  public class CutsceneSystem
  {
    public static CutsceneSystem Instance { get; set; }
    public Cutscene Cutscene { get;  set; }
    public bool IsCutscenePlayed { get; set; }

    private Sprite _bars; 
    private bool _hidden;
    private bool _showing;
    private bool _hiding;

    public Sprite FadeOut { get; set; }

    public CutsceneSystem()
    {
      _hidden = true;
      _showing = false;
      _hiding = false;
      // The most recently constructed instance becomes Instance, which cutscene actions use to
      // reach FadeOut and the current state.
      Instance = this;

      _bars = new Sprite(GameMain.Instance.ContentManager.GetCutsceneBars());
      // This scale is the hidden state of the bars. Showing shrinks the Y scale to
      // ScreenHeight/30, and hiding grows it back to ScreenHeight/15.
      _bars.Scale = new Vector2(GameMain.Instance.ScreenWidth / 30, GameMain.Instance.ScreenHeight / 15);
      _bars.IsVisible = false;
      _bars.Position = new Vector2( GameMain.Instance.ScreenWidth /2, GameMain.Instance.ScreenHeight / 2 );

      FadeOut = new Sprite(GameMain.Instance.ContentManager.GetBlackSquare());
      FadeOut.Scale = new Vector2(GameMain.Instance.ScreenWidth , GameMain.Instance.ScreenHeight );
      FadeOut.Position = new Vector2(GameMain.Instance.ScreenWidth / 2, GameMain.Instance.ScreenHeight / 2);
      FadeOut.Alpha = 0;
    }

    public void Update(GameTime gameTime)
    {
      if (_showing)
      {
        // The Y scale shrinks by 25 per second. For example, with ScreenHeight 720 it goes from 48
        // to 24, which takes about 0.96 seconds.
        _bars.Scale = _bars.Scale + new Vector2(0,-25f * gameTime.ElapsedGameTime.Milliseconds/1000f);

        if(_bars.Scale.Y <= GameMain.Instance.ScreenHeight / 30)
        {
          _showing = false;
        }
      }

      if (_hiding)
      {
        _bars.Scale = _bars.Scale + new Vector2(0, 25f * gameTime.ElapsedGameTime.Milliseconds / 1000f);


        // Reaching the full scale completes hiding, and the bars are made invisible until the next
        // cutscene.
        if (_bars.Scale.Y >= GameMain.Instance.ScreenHeight / 15)
        {
          _hiding = false;
          _hidden = true;
          _bars.IsVisible = false;
        }
      }

      if(Cutscene != null)
      {
        // When a new cutscene appears, the bars start showing, from where they are if they were
        // still hiding, and the mouse is hidden.
        if (_hidden || _hiding)
        {
          _showing = true;
          _hiding = false;
          GameMain.Instance.IsMouseVisible = false;
          _hidden = false;
          _bars.IsVisible = true;
        }

        // A finished cutscene is cleared before any update. The early return skips the rest of
        // this frame, and the bars start hiding on the next Update.
        if (Cutscene.IsFinished)
        {
          Cutscene = null;
          _hiding = true;
          GameMain.Instance.IsMouseVisible = true;
          return;
        }
        Cutscene.Update(gameTime);
      }
    }

    public void Draw(SpriteBatch spriteBatch)
    {
      _bars.Draw(spriteBatch);
      FadeOut.Draw(spriteBatch); 
    }
  }
}
