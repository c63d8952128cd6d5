/*
 * Shows a board's text in the world when the player touches the board, at most once per cooldown.
 * Each Update looks up the entity named "Player" and walks the nearby BoardComponents. A board
 * whose CooldownTimer is below 5000 only adds the frame's elapsed milliseconds. Once the timer
 * reaches 5000, touching the player resets it and pushes a 3000 ms text object to
 * TextInWorldSystem.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    public class BoardSystem : ComponentSystem
    {
        EntityRangeSystem _entityRangeSystem;
        MonoGame.Extended.Entities.EntityComponentSystem _entityComponentSystem;

        public BoardSystem(EntityRangeSystem entityRangeSystem, MonoGame.Extended.Entities.EntityComponentSystem entityComponentSystem) : base()
        {
            this._entityRangeSystem = entityRangeSystem;
            this._entityComponentSystem = entityComponentSystem;
        }
        public override void Update(GameTime gameTime)
        {
            var components = this._entityRangeSystem.GetComponents<BoardComponent>(false);
            var playerEntity = this._entityComponentSystem.GetEntity("Player");
            PlayerComponent player = null;
            if (playerEntity != null)
                player = playerEntity.GetComponent<PlayerComponent>();

            if (player != null)
            {
                foreach (var item in components)
                {
                    // The timer only counts while below 5000 and then waits there, so text appears
                    // on the first contact and again only after another 5000 ms of counting.
                    if (item.CooldownTimer >= 5000)
                    {
                        if (item.Entity.GetComponent<CollisionComponent>().IsColliding(player.Entity.GetComponent<CollisionComponent>()))
                        {
                            item.CooldownTimer = 0;
                            // The text is shifted 10 units left per character and 20 up, so a
                            // 12-character text starts 120 units left of and 20 above the board's
                            // position.
                            TextInWorldSystem.Instance.AddText(new TextInWorldObject(item.Text, item.Entity.Position - new Vector2(item.Text.Length * 10, 20), item.Color, 3000)); 
                        }
                    }
                    else
                    {
                        item.CooldownTimer += gameTime.ElapsedGameTime.Milliseconds;
                    }
                }
            }


            base.Update(gameTime);
        }
    }
}
