/*
 * Adds random items to the Content list of a chest entity's ChestComponent, using the game's
 * shared Random. Normal and gold chests have separate tables. Only tier 1 is handled, so any other
 * tier leaves the content unchanged. Items are appended to whatever the chest already holds.
 */
using MonoGame.Extended.Entities;
using System;

namespace talvoVan
{
    class RandomChestContentService
    {
        public static void FillWithRandomItems(Entity chest, int tier, bool isGold)
        {
            var content = chest.GetComponent<ChestComponent>().Content;
            var random = GameMain.Instance.Random;

            if (!isGold)
            {
                if (tier == 1)
                {
                    // Next(1000) gives 0–999, which splits into 50% green gem, 30% red gem and 20%
                    // white gem.
                    var rar = random.Next(1000);
                    if (rar < 500)
                    {
                        content.Add(Item.Gem_green);
                    }
                    else if (rar < 800)
                    {
                        content.Add(Item.Gem_red);
                    }
                    else
                    {
                        content.Add(Item.Gem_white);
                    }

                    // Next(100) gives 10% gold key, 45% health potion and 45% bomb.
                    rar = random.Next(100);
                    if (rar < 10)
                    {
                        content.Add(Item.Key_gold);
                    }
                    else if (rar < 55)
                    {
                        content.Add(Item.Health_potion);
                    }
                    else
                    {
                        content.Add(Item.Bomb);
                    }

                    rar = random.Next(1000);
                    // Only 901–999 pass, so 99 rolls in 1000 (9.9%) add a weapon. A normal tier 1
                    // chest therefore gets two or three items.
                    if (rar > 900)
                    {
                        // The weapon roll gives 333 of 1000 for the fire staff, 333 for the iron
                        // sword and 334 for the bow.
                        rar = random.Next(1000);
                        if (rar < 333)
                        {
                            content.Add(Item.Fire_Staff);
                        }
                        else if (rar < 666)
                        {
                            content.Add(Item.Iron_sword);
                        }
                        else
                        {
                            content.Add(Item.Simple_bow);
                        }
                    }
                }
            }
            else
            {
                if (tier == 1)
                {
                    // A gold tier 1 chest always gets exactly five items. It gets three gems, each
                    // a 50/50 choice of red or white, then a 50/50 potion or bomb. Last comes one
                    // guaranteed weapon with the same 333/333/334 split.
                    for (int i = 0; i < 3; i++)
                    {
                        var rar = random.Next(1000);
                        if (rar < 500)
                        {
                            content.Add(Item.Gem_red);
                        }
                        else
                        {
                            content.Add(Item.Gem_white);
                        }
                    }

                    var rarr = random.Next(100);
                    if (rarr < 50)
                    {
                        content.Add(Item.Health_potion);
                    }
                    else
                    {
                        content.Add(Item.Bomb);
                    }

                    var rarr2 = random.Next(1000);
                    if (rarr2 < 333)
                    {
                        content.Add(Item.Fire_Staff);
                    }
                    else if (rarr2 < 666)
                    {
                        content.Add(Item.Iron_sword);
                    }
                    else
                    {
                        content.Add(Item.Simple_bow);
                    }
                }
            }
        }
    }
}
