/*
 * Chest state: a list of items that starts empty, a flag for whether the chest is opened (starts
 * false) and a gold flag set by the constructor.
 */
using MonoGame.Extended.Entities.Components;
using System.Collections.Generic;

namespace talvoVan
{
  class ChestComponent : EntityComponent
  {
    private List<Item> _content;

    /// <summary>
    /// There is no setter, but callers get the list itself, so they can add or remove items through
    /// it.
    /// </summary>
    public List<Item> Content
    {
      get { return _content; }
    }

    public bool IsOpened { get; set; }
    public bool IsGold { get; set; }

    public ChestComponent(bool isGold)
    {
      _content = new List<Item>();
      IsOpened = false;
      IsGold = isGold;
    }
  }
}
