/*
 * Passive effect that adds a fixed amount to the player's defense when it starts and subtracts the
 * same amount when it ends, so each start must be matched by one end.
 */
using Microsoft.Xna.Framework;
using talvoVan;

using MonoGame.Extended.Entities;

namespace talvoVan
{
    public class BonusDefenseEffect : PassiveEffect
    {
        private int _defense;

        public BonusDefenseEffect(Entity player, int defense, bool onlyWhileUsed = true) : base(player, onlyWhileUsed)
        {
            _defense = defense;
        }

        public override void StartOfEffect()
        {
            // Adds to the current value instead of setting it, so several defense bonuses can
            // stack.
            _playerEntity.GetComponent<PlayerComponent>().Defense += _defense;
        }

        public override void Update(GameTime gameTime)
        {
            // Override
        }

        public override void EndOfEffect()
        {
            _playerEntity.GetComponent<PlayerComponent>().Defense -= _defense;
        }
    }
}
