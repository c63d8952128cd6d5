/*
 * Cutscene action that calls a supplied delegate on its first update and then finishes, so any
 * code can run as one step of a cutscene.
 */
using Microsoft.Xna.Framework;
using System;

namespace talvoVan
{
  public class CutsceneActionRunAction : CutsceneAction
  {
    private Action _action;

    public CutsceneActionRunAction(Action action)
    {
      _action += action;
    }

    public override void Update(GameTime gameTime)
    {
      if(IsFinished == false)
      {
        _action();
        IsFinished = true;
      }
    }
  }
}
