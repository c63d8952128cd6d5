/*
 * Declares two component systems with no members of their own, so each only has ComponentSystem's
 * inherited behaviour.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan {
    public class CollisionDetectionSystemThread : ComponentSystem {
    }

    public class CollisionDetectionSystem : ComponentSystem {
    }
}
