using Microsoft.Xna.Framework;

namespace talvoVan
{
  /// <summary>
  /// Fades the full-screen black sprite from opaque to clear over _time milliseconds.
  /// </summary>
  public class CutsceneActionFadeIn : CutsceneAction
  {
    private int _time;
    private int _timer;

    public CutsceneActionFadeIn(int time)
    {
      _time = time;
      _timer = 0;
    }

    public override void Update(GameTime gameTime)
    {
      if (IsFinished == false)
      {
        _timer += gameTime.ElapsedGameTime.Milliseconds;

        // Example: with _time 1000 and _timer 250, alpha is 0.75. If _time is 0, the result is
        // not a finite number.
        CutsceneSystem.Instance.FadeOut.Alpha = 1 - (float)_timer / _time;

        if (_timer >= _time)
        {
          IsFinished = true;
        }
      }
    }
  }
}
