/*
 * Keeps lists of every attached decoration and solid component and removes decorations whose
 * supporting solid goes away. Prepare must run once the tile and decoration entities exist: it
 * links each decoration to the solid of the tile one row lower, looked up by entity name. When a
 * solid is detached, each decoration linked to it is dropped from the list and its entity is
 * destroyed.
 */
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using System.Collections.Generic;

namespace talvoVan
{
  class DecorationDestructionSystem : ComponentSystem
  {
    List<DecorationComponent> _decorations;
    List<SolidComponent> _solids;

    EntityComponentSystem _entityComponentSystem;

    public DecorationDestructionSystem(EntityComponentSystem entityComponentSystem)
    {
      _decorations = new List<DecorationComponent>();
      _solids = new List<SolidComponent>(); 
      _entityComponentSystem = entityComponentSystem;
    }

    protected override void OnComponentAttached(EntityComponent component)
    {
      if(component is SolidComponent)
      {
        _solids.Add(component as SolidComponent);
      }
      else if(component is DecorationComponent)
      {
        _decorations.Add(component as DecorationComponent);
      }
      base.OnComponentAttached(component);
    }
    protected override void OnComponentDetached(EntityComponent component)
    {
      if (component is SolidComponent)
      {
        // Matches are collected first and removed in a second loop, because removing from
        // _decorations inside its own foreach would throw.
        var todelete = new List<DecorationComponent>();

        foreach(var decoration in _decorations)
        {
          if(decoration.Solid == component)
          {
            todelete.Add(decoration);
          }
        }

        foreach(var decoration in todelete)
        {
          _decorations.Remove(decoration);
          decoration.Entity.Destroy();
        }

        _solids.Remove(component as SolidComponent);
      }

      base.OnComponentDetached(component);
    }

    public void Prepare()
    {
      foreach(var deco in _decorations)
      {
        // For example, a decoration at X 4, Y 7 looks up the entity named "tile:X 4 Y 8".
        var solidEntity = _entityComponentSystem.GetEntity("tile:X " + deco.X + " Y " + (deco.Y + 1));

        // If no such entity exists, Solid stays null and the decoration is never destroyed by this
        // system.
        if(solidEntity!=null)
        {
          deco.Solid = solidEntity.GetComponent<SolidComponent>();
        }
      }
    }
  }
}
