/*
 * Cutscene action that starts a music track through SoundManager once, with the given loop flag,
 * and finishes on that same update.
 */
using Microsoft.Xna.Framework;

namespace talvoVan
{
  public class CutsceneActionPlayMusic : CutsceneAction
  {
    Music _music;
    bool _loop;

    public CutsceneActionPlayMusic(Music music, bool loop)
    {
      _music = music;
      _loop = loop;
    }

    public override void Update(GameTime gameTime)
    {
      if(IsFinished == false)
      {
        SoundManager.PlayMusic(_music, _loop);
        IsFinished = true;
      }
    }
  }
}
