/*
 * Component storing a decoration's tile coordinates and the SolidComponent it depends on.
 * DecorationDestructionSystem.Prepare fills in that SolidComponent.
 */
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
  class DecorationComponent : EntityComponent
  {
    public SolidComponent Solid { get; set; }
    public int X { get; set; }
    public int Y { get; set; }
    public DecorationComponent(int x, int y)
    {
      X = x;
      Y = y;
    }
  }
}
