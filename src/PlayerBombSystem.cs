/*
 * Handles the player's bomb throw and potion use from input, both skipped while the player
 * IsBeingActor. OnComponentAttached stores the PlayerComponent. On ItemFive with bombs left, a
 * bomb projectile is thrown from the player toward the mouse position in world space. On ItemFour
 * with potions left, the player is healed by 25. An empty count plays the fail sound instead.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    public class PlayerBombSystem : ComponentSystem
    {
        PlayerComponent _player;
        /// <summary>
        /// Converts the mouse's screen coordinates into world coordinates for the throw target.
        /// </summary>
        Camera2D _camera;

        public PlayerBombSystem(Camera2D camera) : base()
        {
            this._camera = camera;
        }

        protected override void OnComponentAttached(EntityComponent component)
        {
            var playerComponent = component as PlayerComponent;
            if (playerComponent != null)
            {
                _player = playerComponent;
            }

            base.OnComponentAttached(component);
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (!this._player.IsBeingActor)
            {

                if (GameMain.Instance.InputManager[InputType.ItemFive].IsPressed)
                {
                    if (this._player.Bombs > 0)
                    {
                        //mouse click position
                        Vector2 mouseClickPosition = this._camera.ScreenToWorld(new Vector2(GameMain.Instance.InputManager.MouseX, GameMain.Instance.InputManager.MouseY));
                        // Because the target goes through ScreenToWorld, the bomb aims at the spot
                        // under the cursor whatever the camera's pan or zoom.
                        ProjectileFactory.CreateProjectile(Projectile.Bomb, _player.Position, mouseClickPosition, 800, 0, 0, true, false, 3000, false, true, 3f);

                        // Bombs and potions are separate ifs, so both can be used in the same
                        // frame.
                        this._player.Bombs -= 1;
                    }
                    else
                    {
                        SoundManager.PlaySFX(SFX.Fail);
                    }
                }
                if (GameMain.Instance.InputManager[InputType.ItemFour].IsPressed)
                {
                    if (this._player.Potions > 0)
                    {
                        SoundManager.PlaySFX(SFX.Potion_use);
                        this._player.GetHealed(25);
                        this._player.Potions -= 1;
                    }
                    else
                    {
                        SoundManager.PlaySFX(SFX.Fail);
                    }
                }
            }
            base.Update(gameTime);
        }
    }
}
