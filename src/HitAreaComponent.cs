// New own component for the hit areas that HitAreaFactory creates (the first commit's
// HitAreaFactory and HitAreasSystem are missing; this is the data they share).
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
    /// <summary>
    /// A short-lived damaging box; its CollisionComponent (which notices collisions) gives the
    /// size, so overlap is tested from the hit area's side. IsEnemy areas hurt the player, the
    /// others hurt enemies. Owner (may be null) is who made the attack. The factory destroys the
    /// entity when its time runs out.
    /// </summary>
    public class HitAreaComponent : EntityComponent
    {
        public int Damage { get; set; }
        public float Knockback { get; set; }
        public bool IsEnemy { get; set; }
        public Entity Owner { get; set; }

        public HitAreaComponent(int damage, float knockback, bool isEnemy, Entity owner)
        {
            Damage = damage;
            Knockback = knockback;
            IsEnemy = isEnemy;
            Owner = owner;
        }
    }
}
