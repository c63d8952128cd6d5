/*
 * Cutscene action that only counts elapsed milliseconds and finishes once the total reaches the
 * given time. A time of zero finishes on the first update.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
  public class CutsceneActionWait : CutsceneAction
  {
    public int _time;
    public int _timer;

    public CutsceneActionWait(int time)
    {
      _time = time;
      _timer = 0;
    }

    public override void Update(GameTime gameTime)
    {
      _timer += gameTime.ElapsedGameTime.Milliseconds;

      if(_timer >= _time)
      {
        IsFinished = true;
      }
    }
  }
}
