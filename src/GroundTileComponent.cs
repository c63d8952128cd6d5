/*
 * Keeps a tile's edge entities by name. DestroyEdges destroys each one and then empties the map,
 * so a second call finds nothing to destroy.
 */
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using System.Collections.Generic;

namespace talvoVan
{
    public class GroundTileComponent : EntityComponent
    {
        public Dictionary<string, Entity> Edges { get; set; }

        public GroundTileComponent()
        {
            Edges = new Dictionary<string, Entity>();
        }

        public void DestroyEdges()
        {
            foreach(var edge in Edges)
            {
                edge.Value.Destroy();
            }

            Edges.Clear();
        }


    }
}
