/*
 * Marker component with no data. Having it on an entity is all it carries.
 */
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
  class SkipInRangeSystemComponent : EntityComponent
  {
    public SkipInRangeSystemComponent()
    {

    }
  }
}
