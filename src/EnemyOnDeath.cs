/*
 * Runs the one-off effects of an enemy's death. It may destroy the entity and stops any AI action
 * still running. It then switches on the enemy kind to drop items through ItemFactory, play a
 * death sound and apply kind-specific effects. Drops are rolled on the game's shared Random with
 * Next(1000), so each threshold below reads as a count out of 1000 possible rolls.
 */
using MonoGame.Extended.Entities;
using System;
namespace talvoVan
{
    /// <summary>
    /// Handles all the enemy behaviour before death
    /// </summary>
    public class EnemyOnDeath
    {
        /// <summary>
        /// Handles all the enemy behaviour before death
        /// </summary>
        /// <param name="enemy">The enemy which died</param>
        public static void HandleDeath(EnemyComponent enemy)
        {
            var enemyEnum = enemy.Enemy;
            var r = GameMain.Instance.Random;
            // The entity is destroyed only when the component asks for it. The code below still
            // reads the component's Position and AI after this call.
            if (enemy.DestroyOnZeroHP)
            {
                enemy.Entity.Destroy(0f);
            }
            // StopAction clears the AI's CurrentAction, sets Finished and runs the quit hook, so
            // an attack already under way ends with the enemy. The null checks cover enemies with
            // no AI and AIs that are idle at death.
            if (enemy.AI != null && enemy.AI.CurrentAction != null)
            {
                enemy.AI.CurrentAction.StopAction();
            }
            // j is shared by every case that rolls a drop.
            int j;
            switch (enemyEnum)
            {
                case NPC.HittableObject:
                {
                    // The as cast yields null when the component is not a HittableObjectComponent.
                    ObjectOnDestruction.HandleDestruction(enemy as HittableObjectComponent);
                    break;
                }
                case NPC.Dwarf_soldier:
                {
                    // With j from 0 to 999: 0 to 100 (101 rolls) drops nothing, 991 to 999 (9) the
                    // axe, 971 to 990 (20) a silver key, 601 to 970 (370) a yellow gem, and 101 to
                    // 600 (500) a blue gem. For example, j = 975 drops a key.
                    j = r.Next(1000);
                    if (j > 100)
                    {
                        if (j > 990)
                        {
                            ItemFactory.CreateItem(Item.Dwarven_Axe, enemy.Position, -1000);
                        }
                        else if (j > 970)
                        {
                            ItemFactory.CreateItem(Item.Key_silver, enemy.Position, -1000);
                        }
                        else
                        {
                            if (j > 600)
                            {
                                ItemFactory.CreateItem(Item.Gem_yellow, enemy.Position, -1000);
                            }
                            else
                            {
                                ItemFactory.CreateItem(Item.Gem_blue, enemy.Position, -1000);
                            }
                        }
                    }
                    // The death sound plays whether or not anything dropped.
                    SoundManager.PlaySFX(SFX.Dwarf_death, enemy.Position);
                    break;
                }
                case NPC.Dwarf_archer:
                {
                    // Same thresholds as the soldier's table, but the rarest drop is a crossbow.
                    j = r.Next(1000);
                    if (j > 100)
                    {
                        if (j > 990)
                        {
                            ItemFactory.CreateItem(Item.Crossbow, enemy.Position, -1000);
                        }
                        else if (j > 970)
                        {
                            ItemFactory.CreateItem(Item.Key_silver, enemy.Position, -1000);
                        }
                        else
                        {
                            if (j > 600)
                            {
                                ItemFactory.CreateItem(Item.Gem_yellow, enemy.Position, -1000);
                            }
                            else
                            {
                                ItemFactory.CreateItem(Item.Gem_blue, enemy.Position, -1000);
                            }
                        }
                    }
                    SoundManager.PlaySFX(SFX.Dwarf_death, enemy.Position);
                    break;
                }
                case NPC.Dwarf_spawned:
                {
                    // Spawned dwarves drop nothing and only play the sound.
                    SoundManager.PlaySFX(SFX.Dwarf_death, enemy.Position);
                    break;
                }
                case NPC.Dwarf_alchemist:
                {
                    // Requires the AI to be a DwarfAlchemistAI, since the as cast otherwise gives
                    // null. The snail's animated sprite switches to its "showing" animation.
                    var snail = (enemy.AI as DwarfAlchemistAI).Snail;
                    (snail.GetComponent<MonoGame.Extended.Entities.Components.TransformableComponent<MonoGame.Extended.Sprites.Sprite>>().Target as MonoGame.Extended.Animations.AnimatedSprite).Play("showing");
                    // The emote is placed 70 left of and 100 above the snail's position.
                    SpeechBalloonFactory.CreateFixedEmote(snail.Position.X - 70, snail.Position.Y - 100, 5, true);
                    // Records the snail in the player's collection, keyed to the current map's
                    // file name.
                    PlayerData.UpdateCollection("snail", Session.Instance.CurrentMap.FileName);
                    SoundManager.PlaySFX(SFX.Dwarf_death, enemy.Position);
                    break;
                }
                case NPC.TheMage:
                {
                    // Unlike the other death sounds, this one is played without a position.
                    SoundManager.PlaySFX(SFX.The_Mage_Death);
                    // The crossbow always drops, followed by 11 more items from the three loops
                    // below.
                    ItemFactory.CreateItem(Item.Mage_Crossbow, enemy.Position, -1000);
                    // more gems
                    for (int i = 0; i < 5; i++)
                    {
                        // Next(128) - 64 spreads items from -64 to 63 horizontally with no
                        // vertical offset. For example, a roll of 10 gives x = -54.
                        int x = GameMain.Instance.Random.Next(128) - 64;
                        j = GameMain.Instance.Random.Next(1000);
                        // Rolls 601 to 999 (399 of 1000) give a white gem; the other 601 give a
                        // red one.
                        if (j > 600)
                        {
                            ItemFactory.CreateItem(Item.Gem_white, enemy.Position + new Microsoft.Xna.Framework.Vector2(x,0), -1000);
                        }
                        else
                        {
                            ItemFactory.CreateItem(Item.Gem_red, enemy.Position + new Microsoft.Xna.Framework.Vector2(x,0), -1000);
                        }
                    }
                    // more gold keys
                    for (int i = 0; i < 3; i++)
                    {
                        int x = GameMain.Instance.Random.Next(128) - 64;
                        j = GameMain.Instance.Random.Next(1000);
                        // Rolls 701 to 999 (299 of 1000) give a gold key; otherwise a silver key
                        // drops.
                        if (j > 700)
                        {
                            ItemFactory.CreateItem(Item.Key_gold, enemy.Position + new Microsoft.Xna.Framework.Vector2(x,0), -1000);
                        }
                        else
                        {
                            ItemFactory.CreateItem(Item.Key_silver, enemy.Position + new Microsoft.Xna.Framework.Vector2(x,0), -1000);
                        }
                    }
                    // extra bombs and potions
                    for (int i = 0; i < 3; i++)
                    {
                        int x = GameMain.Instance.Random.Next(128) - 64;
                        j = GameMain.Instance.Random.Next(1000);
                        // Rolls 501 to 999 (499 of 1000) give a potion; the rest give a bomb.
                        if (j > 500)
                        {
                            ItemFactory.CreateItem(Item.Health_potion, enemy.Position + new Microsoft.Xna.Framework.Vector2(x,0), -1000);
                        }
                        else
                        {
                            ItemFactory.CreateItem(Item.Bomb, enemy.Position + new Microsoft.Xna.Framework.Vector2(x,0), -1000);
                        }
                    }
                    break;
                }
                default:
                {
                    // Any other enemy gets the default death sound and no drops.
                    SoundManager.PlaySFX(SFX.Default_death, enemy.Position);
                    break;
                }
            }

        }    
    }
}
