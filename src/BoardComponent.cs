using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
  /// <summary>
  /// Holds the text, colour and cooldown for a readable board. CooldownTimer starts at 5000
  /// milliseconds.
  /// </summary>
  public class BoardComponent : EntityComponent
  {
    public string Text { get; set; }
    public Color Color { get; set; }
    public int CooldownTimer { get; set; }

    public BoardComponent()
    {
      CooldownTimer = 5000;
      Color = Color.White;
      Text = "Empty board";
    }
  }
}
