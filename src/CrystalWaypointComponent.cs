/*
 * Component holding only a Speed value, which stays zero until something sets it.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;


namespace talvoVan
{
  class CrystalWaypointComponent : EntityComponent
  {
    public int Speed { get; set; }
    public CrystalWaypointComponent()
    {

    }
  }
}
