/*
 * Opens chests when the player presses Action while touching them, spending a matching key. Each
 * Update finds the entity named "Player". For every nearby unopened ChestComponent that collides
 * with the player on an Action press, a silver chest consumes a silver key and a gold chest a gold
 * key. Without the right key a fail sound plays instead. openChest marks the chest opened, plays
 * its "opening" animation and drops each content entry as an item scattered sideways.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Sprites;
using System;

namespace talvoVan
{
    public class ChestSystem : ComponentSystem
    {
        EntityRangeSystem _entityRangeSystem;
        EntityComponentSystem _entityComponentSystem;

        public ChestSystem(EntityRangeSystem entityRangeSystem, EntityComponentSystem entityComponentSystem) : base()
        {
            this._entityRangeSystem = entityRangeSystem;
            this._entityComponentSystem = entityComponentSystem;
        }

        public override void Update(GameTime gameTime)
        {
            var components = this._entityRangeSystem.GetComponents<ChestComponent>(false);
            var playerEntity = this._entityComponentSystem.GetEntity("Player");
            PlayerComponent player = null;
            if (playerEntity != null)
                player = playerEntity.GetComponent<PlayerComponent>();

            if (player != null)
            {
                foreach (var item in components)
                {
                    // Opened chests are skipped, so a chest gives out its content once.
                    if (!item.IsOpened)
                    {
                        var collision = item.Entity.GetComponent<CollisionComponent>();

                        // The input is tested first, so the collision test runs only on frames
                        // where Action is pressed.
                        if (GameMain.Instance.InputManager[InputType.Action].IsPressed && collision.IsColliding(player.Entity.GetComponent<CollisionComponent>()))
                        {
                            // The key must match the chest: a gold chest with only silver keys
                            // available falls to the fail branch, and no key is spent.
                            if (!item.IsGold && player.SilverKeys > 0)
                            {
                                SoundManager.PlaySFX(SFX.Open_chest, item.Position);
                                player.SilverKeys--;
                                openChest(item);
                            }
                            else if (item.IsGold && player.GoldKeys > 0)
                            {
                                SoundManager.PlaySFX(SFX.Open_chest, item.Position);
                                player.GoldKeys--;
                                openChest(item);
                            }
                            else 
                            {
                                SoundManager.PlaySFX(SFX.Fail);
                            }
                        }
                    }
                }
            }
            base.Update(gameTime);
        }

        private void openChest(ChestComponent chest)
        {
            // Set before the content is spawned; from the next Update on, the loop skips this
            // chest.
            chest.IsOpened = true;
            (chest.Entity.GetComponent<TransformableComponent<Sprite>>().Target as AnimatedSprite).Play("opening");

            //create chests' content here
            foreach (var item in chest.Content)
            {
                // Next(200) returns 0 to 199, so each item lands at its own horizontal offset
                // between -100 and 99 from the chest.
                int random = GameMain.Instance.Random.Next(200) - 100;
                ItemFactory.CreateItem(item, chest.Position + new Vector2(random, 0), -1000);
            }
        }
    }
}
