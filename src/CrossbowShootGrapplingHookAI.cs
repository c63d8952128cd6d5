/*
 * Fires a grappling hook at the cursor. GrapplingHookSystem's ProjectileInWorld flag allows only
 * one hook in flight, and a release while one exists plays the fail sound. The shot costs neither
 * ammo nor mana.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    internal class CrossbowShootGrapplingHookAI : WeaponAI
    {
        public CrossbowShootGrapplingHookAI(Weapon weapon, Entity player) : base(weapon, player, 0, 0, true)
        {
        }

        public override void OnStartOfAttackPreparation(Vector2 mousePos)
        {
            base.OnStartOfAttackPreparation(mousePos);
            _chestSprite.Play("sword_slash_prepare");
            _clothesSprite.Play("sword_slash_prepare");
        }

        public override void OnAttackPreparation(GameTime gameTime, Vector2 mousePos)
        {
            base.OnAttackPreparation(gameTime, mousePos);
        }

        public override void OnAttackRelease(GameTime gameTime, Vector2 mousePos)
        {
            if (!GrapplingHookSystem.Instance.ProjectileInWorld)
            {
                SoundManager.PlaySFX(_weapon.SoundEffect);
                // The old grappling point is removed before the new hook is created, so it does
                // not remain alongside the new shot.
                GrapplingHookSystem.Instance.RemoveGrapplingPoint();
                // Zero damage and zero knockback, and the projectile type is fixed rather than
                // read from _weapon.Projectile.
                ProjectileFactory.CreateProjectile(Projectile.GrapplingHook, _player.Position, mousePos, 1500f, 0, 0f, true, false, -1, false, false, 2f);
            }
            else
                SoundManager.PlaySFX(SFX.Fail);
            base.OnAttackRelease(gameTime, mousePos);
        }

        public override void OnEndOfAttack()
        {
            base.OnEndOfAttack();
        }
    }
}
