using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
  /// <summary>
  /// Holds the timing state for a speech balloon emote.
  /// </summary>
  public class SpeechBalloonFixedEmoteComponent : EntityComponent
  {
    public Sprite Emote { get; set; }
    public bool IsAboveHalf { get; set; }
    public bool IsInHalf { get; set; }
    public bool Reset { get; set; }
    public int HalfTimer { get; set; }

    public SpeechBalloonFixedEmoteComponent(Sprite emote)
    {
      Emote = emote;
      IsAboveHalf = true; //to get ready to the emotion which is below half, we know the mask is above rn
      IsInHalf = false;
      Reset = true;
      HalfTimer = 0;
    }
  }
}
