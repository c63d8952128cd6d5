/*
 * Cutscene action that plays one sound effect and finishes on the same update. The constructor
 * used decides whether SoundManager receives a position.
 */
using Microsoft.Xna.Framework;

namespace talvoVan
{
  public class CutsceneActionPlaySFX : CutsceneAction
  {
    private SFX _sfx;
    private Vector2 _position;

    //for sounds played by 2d cursor
    private bool _hasPosition;

    public CutsceneActionPlaySFX(SFX sfx, Vector2 position)
    {
      _hasPosition = true;
      _sfx = sfx;
      _position = position;
    }

    /// <summary>
    /// Here _position keeps its default value and is never read, because _hasPosition selects the
    /// PlaySFX overload without a position.
    /// </summary>
    public CutsceneActionPlaySFX(SFX sfx)
    {
      _hasPosition = false;
      _sfx = sfx;
    }

    public override void Update(GameTime gameTime)
    {
      if (IsFinished == false)
      {
        if(_hasPosition == true)
        {
          SoundManager.PlaySFX(_sfx, _position);
        }
        else
        {
          SoundManager.PlaySFX(_sfx);
        }
        
        IsFinished = true;
      }
    }
  }
}
