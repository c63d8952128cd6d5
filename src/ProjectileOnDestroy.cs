/*
 * Runs the effects of a projectile's end. A switch on its Projectile kind plays a hit sound,
 * spawns an explosion or updates the grappling hook system. Every branch, default included, then
 * destroys the projectile's entity with Destroy(0f), so each kind is removed from the world
 * whatever else happens.
 */
using MonoGame.Extended.Entities;
namespace talvoVan
{
    /// <summary>
    /// Handles all the projectile behaviour before its death.
    /// </summary>
    public class ProjectileOnDestroy
    {
        /// <summary>
        /// This allows to spawn arrows in the level through other logic.
        /// </summary>
        public static EntityComponentSystem EntityComponentSystem
        {
            // A single static value shared by all callers; it holds whatever was last assigned.
            get;
            set;
        }

        /// <summary>
        /// Handles all the projectile behaviour before its death.
        /// </summary>
        /// <param name="projectile">The projectile which is being destroyed</param>
        public static void HandleDestroy(ProjectileComponent projectile)
        {
            switch (projectile.Projectile)
            {
                case Projectile.Arrow:
                {
                    SoundManager.PlaySFX(SFX.Arrow_hit, projectile.Entity.Position);
                    projectile.Entity.Destroy(0f);
                    break;
                }
                case Projectile.Dwarven_axe:
                {
                    // The thrown axe is removed silently, with no hit sound.
                    projectile.Entity.Destroy(0f);
                    break;
                }
                case Projectile.Bomb:
                {
                    SoundManager.PlaySFX(SFX.Bomb_explosion, projectile.Entity.Position);
                    // With rad = 250, the explosion covers a 500 by 500 square from (X - 250, Y -
                    // 250), centred on the bomb.
                    int rad = 250;

                    ExplosionFactory.CreateGrenadeExplosion(projectile.Position.X - rad, projectile.Position.Y - rad, rad * 2, rad * 2, 0.3f);

                    projectile.Entity.Destroy(0f);
                    break;
                }
                case Projectile.Fireball:
                {
                    // The fireball reuses the arrow's hit sound.
                    SoundManager.PlaySFX(SFX.Arrow_hit, projectile.Entity.Position);
                    projectile.Entity.Destroy(0f);
                    break;
                }
                case Projectile.GrapplingHook:
                {
                    // The hook's last position becomes the grappling point, and the in-world flag
                    // is cleared before the entity is removed.
                    GrapplingHookSystem.Instance.ProjectileInWorld = false;
                    GrapplingHookSystem.Instance.SetGrapplingPoint(projectile.Position); 
                    projectile.Entity.Destroy(0f);
                    break;
                }
                case Projectile.MageCrossbowArrow:
                {
                    SoundManager.PlaySFX(SFX.Bomb_explosion, projectile.Entity.Position);
                    // IsEnemy picks which explosion to spawn. Both cover a 128 by 128 square
                    // centred on the arrow, from X - 64 to X + 64.
                    if (!projectile.IsEnemy)
                    {
                        ExplosionFactory.CreateMageCrossbowExplosionPlayer(projectile.Position.X - 64f, projectile.Position.Y - 64f, 128f, 128f, 0.3f);
                    }
                    else
                    {
                        ExplosionFactory.CreateMageCrossbowExplosionEnemy(projectile.Position.X - 64f, projectile.Position.Y - 64f, 128f, 128f, 0.3f);
                    }
                    
                    projectile.Entity.Destroy(0f);
                    break;
                }
                default:
                {
                    projectile.Entity.Destroy(0f);
                    break;
                }
            }
        }
    }
}
