/*
 * Component listing the items a destroyable object holds. The parameterless constructor leaves the
 * list empty.
 */
using MonoGame.Extended.Entities.Components;
using System.Collections.Generic;

namespace talvoVan
{

  public class DestroyableComponent : EntityComponent
  {
    public List<Item> Content { get; set; }

    public DestroyableComponent()
    {
      Content = new List<Item>();
    }

    public DestroyableComponent(Item item)
    {
      Content = new List<Item>();

      // The loop runs exactly once (j goes from 0 to 1), so Content holds a single copy of item.
      for(int i = 1, j = 0; j<i; ++j)
      {
        Content.Add(item);
      }
    }
  }
}
