// Replaces the class ProjectileComponent missing from the first commit, written from its callers
// (ProjectileSystem, ProjectileOnDestroy, BombParticleEffectsSystem, ProjectileFactory's callers).
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
    /// <summary>
    /// A flying projectile. IsEnemy projectiles hurt the player, the others hurt enemies; only
    /// those with CollidesWithCreatures hit creatures on contact (bombs and the grappling hook do
    /// not). Projectiles not affected by gravity also have a PhysicsComponent of weight 0.
    /// </summary>
    public class ProjectileComponent : EntityComponent
    {
        public Projectile Projectile { get; set; }
        public int Damage { get; set; }
        public float Knockback { get; set; }
        public bool IsEnemy { get; set; }
        public bool CollidesWithCreatures { get; set; }
        public bool IsAffectedByGravity { get; set; }
        public bool IsDestroyedAfterTime { get; set; }
        // Milliseconds.
        public int DestructionTime { get; set; }
        public int DestructionTimer { get; set; }
        // Last non-zero horizontal velocity, kept by ProjectileSystem.
        public float OldX { get; set; }

        /// <summary>
        /// A destructionTime of -1 keeps the projectile until it hits something.
        /// </summary>
        public ProjectileComponent(Projectile projectile, int damage, float knockback, bool isEnemy, bool collidesWithCreatures, bool isAffectedByGravity, int destructionTime = -1)
        {
            Projectile = projectile;
            Damage = damage;
            Knockback = knockback;
            IsEnemy = isEnemy;
            CollidesWithCreatures = collidesWithCreatures;
            IsAffectedByGravity = isAffectedByGravity;
            IsDestroyedAfterTime = destructionTime != -1;
            DestructionTime = destructionTime;
            DestructionTimer = 0;
            OldX = 0;
        }

        /// <summary>
        /// Runs the projectile's end effect (explosion, grappling point...) and removes it.
        /// </summary>
        public void Destroy()
        {
            ProjectileOnDestroy.HandleDestroy(this);
        }
    }
}
