/*
 * Component keeping a pillar's sprite, its tile coordinates and its tile type. All are set
 * together in the constructor for later calculations.
 */
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
  public class PillarComponent : EntityComponent
  {
    //needed for calculations
    public Sprite Sprite { get; set; }
    public int X { get; set; }
    public int Y { get; set; }

    public TileEnum TileEnum { get; set; }

    public PillarComponent(Sprite sprite, int x, int y, TileEnum tileEnum)
    {
      Sprite = sprite;
      X = x;
      Y = y;
      TileEnum = tileEnum;
    }
  }
}
