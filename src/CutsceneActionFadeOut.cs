/*
 * Two cutscene actions darken the screen by raising the alpha of CutsceneSystem's shared FadeOut
 * sprite. One does it gradually over a set number of milliseconds; the other does it at once.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
  class CutsceneActionFadeOut : CutsceneAction
  {
    private int _time;
    private int _timer;

    public CutsceneActionFadeOut(int time)
    {
      _time = time;
      _timer = 0;
    }

    public override void Update(GameTime gameTime)
    {
      if (IsFinished == false)
      {
        _timer += gameTime.ElapsedGameTime.Milliseconds;

        // Alpha grows linearly with elapsed time. For example, with _time 1000 and _timer 250 it
        // is 0.25, and with _timer 1000 it is 1.
        CutsceneSystem.Instance.FadeOut.Alpha = (float)_timer/_time;

        if (_timer >= _time)
        {
          IsFinished = true;
        }
      }
    }
  }


  /// <summary>
  /// Covers the screen in black at once and finishes on that update.
  /// </summary>
  public class CutsceneActionInstantFadeOut : CutsceneAction
  {
    public CutsceneActionInstantFadeOut()
    {

    }

    public override void Update(GameTime gameTime)
    {
      if(IsFinished == false)
      {
        CutsceneSystem.Instance.FadeOut.Alpha = 1;
        IsFinished = true;
      }

      base.Update(gameTime);
    }
  }
}
