/*
 * Cutscene action that hands one dialogue line to TalkSystem on its first update and finishes on
 * any update where TalkSystem reports that no line is visible.
 */
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using Microsoft.Xna.Framework;

namespace talvoVan
{
  class CutsceneActionTalk : CutsceneAction
  {
    private bool _started;
    private Line _line;

   public CutsceneActionTalk(string text, int showTime, LinePortrait portrait)
    {
      _started = false;
      _line = new Line(text, showTime, portrait);
    }

    public override void Update(GameTime gameTime)
    {
      if (!_started)
      {
        _started = true;
        TalkSystem.Instance.LoadLine(_line);
      }

      if (!TalkSystem.Instance.LineIsVisible)
      {
        IsFinished = true;
      }
      base.Update(gameTime);
    }
  }
}
