/*
 * Component holding the action to run when an entity is triggered. Trigger sets Activated before
 * calling that action.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using System;

namespace talvoVan
{
  public class TriggerComponent : EntityComponent
  {
    public Action TriggerFunction { get; set; }
    public bool Activated { get; set; }

    public TriggerComponent()
    {
      Activated = false;
    }

    public void Trigger()
    {
      Activated = true;
      if (TriggerFunction != null)
      {
        TriggerFunction();
      }
      else
      {
        // Without an action, a red notice naming the entity appears in the world at the entity's
        // position instead.
        TextInWorldSystem.Instance.AddText(new TextInWorldObject(this.Entity.Name + " is not implemented", this.Entity.Position, Color.Red, 8000));
      }
    }
  }
}
