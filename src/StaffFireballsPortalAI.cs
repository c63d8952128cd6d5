/*
 * Summons a fireballs portal beside the player, but only when the weapon's Mana is exactly 10, and
 * the release then empties Mana to 0. While the attack is prepared, the staff is tilted 45 degrees
 * toward the player's facing. The tilt is refreshed on every preparation call, so turning around
 * flips it.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    internal class StaffFireballsPortalAI : WeaponAI
    {
        public StaffFireballsPortalAI(Weapon weapon, Entity player) : base(weapon, player, 0, 0, false)
        {
        }

        public override void OnStartOfAttackPreparation(Vector2 mousePos)
        {
            base.OnStartOfAttackPreparation(mousePos);
            _chestSprite.Play("sword_slash_prepare");
            _clothesSprite.Play("sword_slash_prepare");

            // -PiOver4 is minus 45 degrees for left facing, and PiOver4 is plus 45 degrees for
            // right.
            if (_player.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft)
                _weaponEntity.Rotation = -MathHelper.PiOver4;
            else
                _weaponEntity.Rotation = MathHelper.PiOver4;
        }

        public override void OnAttackPreparation(GameTime gameTime, Vector2 mousePos)
        {
            base.OnAttackPreparation(gameTime, mousePos);

            if (_player.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft)
                _weaponEntity.Rotation = -MathHelper.PiOver4;
            else
                _weaponEntity.Rotation = MathHelper.PiOver4;
        }

        public override void OnAttackRelease(GameTime gameTime, Vector2 mousePos)
        {
            base.OnAttackRelease(gameTime, mousePos);

            // An exact match, not a minimum: Mana of 9 or 11 both fail and leave Mana unchanged.
            if (_weapon.Mana == 10)
            {
                SoundManager.PlaySFX(SFX.Fireball_portal_spawn);
                _weapon.Mana = 0;

                // The portal sits 100 units ahead of the player in the facing direction and 30
                // units toward negative Y, and the flag is true on the left.
                if (_player.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft)
                    AttackFactory.CreateFireballsPortal(_player.Position - new Vector2(100, 30), true);
                else
                    AttackFactory.CreateFireballsPortal(_player.Position + new Vector2(100, -30), false);
            }
            else
                SoundManager.PlaySFX(SFX.Fail);
        }
    }
}
