/*
 * Applies an item's effect to the player who picked it up. Each listed Item plays a pickup sound
 * and raises one of the player's counters, or heals the player. Any other value, such as a weapon
 * item, falls through the switch with no effect and no sound.
 */
namespace talvoVan
{
    /// <summary>
    /// Handles all the item behaviour after pickup
    /// </summary>
    public class ItemOnPickup
    {
        /// <summary>
        /// Handles all the item behaviour after pickup
        /// </summary>
        /// <param name="item">Item which was picked up</param>
        /// <param name="player">The player who picked up the item</param>
        public static void HandlePickup(ItemComponent item, PlayerComponent player)
        {
            // Gems only add money, with value rising by colour: blue 10, yellow 20, green 50, red
            // 100, white 250. They share one pickup sound.
            switch (item.ItemEnum)
            {
                case Item.Gem_blue:
                {
                    SoundManager.PlaySFX(SFX.Money_pickup);
                    player.Money += 10;
                    break;
                }
                case Item.Gem_yellow:
                {
                    SoundManager.PlaySFX(SFX.Money_pickup);
                    player.Money += 20;
                    break;
                }
                case Item.Gem_green:
                {
                    SoundManager.PlaySFX(SFX.Money_pickup);
                    player.Money += 50;
                    break;
                }
                case Item.Gem_red:
                {
                    SoundManager.PlaySFX(SFX.Money_pickup);
                    player.Money += 100;
                    break;
                }
                case Item.Gem_white:
                {
                    SoundManager.PlaySFX(SFX.Money_pickup);
                    player.Money += 250;
                    break;
                }
                // Bombs and potions are stored one at a time rather than used on pickup.
                case Item.Bomb:
                {
                    SoundManager.PlaySFX(SFX.Item_pickup);
                    player.Bombs++;
                    break;
                }
                case Item.Health_potion:
                {
                    SoundManager.PlaySFX(SFX.Item_pickup);
                    player.Potions++;
                    break;
                }
                // Keys are counted separately by kind, and both kinds share the keys sound.
                case Item.Key_silver:
                {
                    SoundManager.PlaySFX(SFX.Keys_pickup);
                    player.SilverKeys++;
                    break;
                }
                case Item.Key_gold:
                {
                    SoundManager.PlaySFX(SFX.Keys_pickup);
                    player.GoldKeys++;
                    break;
                }
                case Item.Mushroom:
                {
                    // The mushroom is consumed at once: GetHealed(5) heals the player directly
                    // instead of adding to the potion stock.
                    SoundManager.PlaySFX(SFX.Crunch);
                    player.GetHealed(5);
                    break;
                }
            }
        }
    }
}
