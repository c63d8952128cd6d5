/*
 * Heals the player by the fixed amount given to the constructor and spends one point of the
 * weapon's Mana per release. With Mana at zero or below, it plays the fail sound and heals
 * nothing.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using talvoVan;

namespace talvoVan
{
    internal class HealAI : WeaponAI
    {
        private int _heal;
        public HealAI(Weapon weapon, Entity player, int heal) : base(weapon, player, 0, 0, false)
        {
            _heal = heal;
        }

        public override void OnStartOfAttackPreparation(Vector2 mousePos)
        {
            base.OnStartOfAttackPreparation(mousePos);
            _chestSprite.Play("sword_slash_prepare");
            _clothesSprite.Play("sword_slash_prepare");
        }

        public override void OnAttackRelease(GameTime gameTime, Vector2 mousePos)
        {
            // Checked and spent in the same call, so each successful release costs exactly one
            // point.
            if (_weapon.Mana > 0)
            {
                _player.GetComponent<PlayerComponent>().GetHealed(_heal);
                SoundManager.PlaySFX(SFX.Healing_spell);
                _weapon.Mana--;
            }
            else
                SoundManager.PlaySFX(SFX.Fail);

            base.OnAttackRelease(gameTime, mousePos);
        }
    }
}
