/*
 * Enemy component for hittable objects that adds their tile type. It passes NPC.HittableObject,
 * the hp and the destroy flag to the base, along with fixed values for the rest.
 */
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
  class HittableObjectComponent : EnemyComponent
  {
    public talvoVan.TileEnum ObjectTileEnum { get; set; }
    public HittableObjectComponent(talvoVan.TileEnum objectTileEnum, int hp, bool destroyOnZeroHP = true) :  base(NPC.HittableObject, hp, null, 0, 0, 9000, destroyOnZeroHP)
    {
      ObjectTileEnum = objectTileEnum;
    }
  }
}
