/*
 * Component linking an entity to a parent entity given at construction.
 */
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
  public class RoofSupportComponent : EntityComponent
  {
    public Entity Parent { get; set; }
    public RoofSupportComponent( Entity parent)
    {
      Parent = parent;
    }
  }
}
