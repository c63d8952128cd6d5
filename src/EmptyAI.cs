/*
 * An attack with no effect: it plays no animation or sound and creates no hit area. It sets
 * IsActive itself instead of calling the base start and end hooks. On end it clears the player's
 * IsDoingAttackAnimation flag directly.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    internal class EmptyAI : WeaponAI
    {
        public EmptyAI(Weapon weapon, Entity player) : base(weapon, player, 0, 0, false)
        {
        }

        public override void OnStartOfAttackPreparation(Vector2 mousePos)
        {
            IsActive = true;
        }

        public override void OnAttackPreparation(GameTime gameTime, Vector2 mousePos)
        {
        }

        public override void OnAttackRelease(GameTime gameTime, Vector2 mousePos)
        {
            base.OnAttackRelease(gameTime, mousePos);
        }

        public override void OnEndOfAttack()
        {
            IsActive = false;
            _player.GetComponent<PlayerComponent>().IsDoingAttackAnimation = false;
        }
    }
}
