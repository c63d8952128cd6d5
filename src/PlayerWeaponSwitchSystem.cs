/*
 * Switches the player's active weapon with the ItemOne, ItemTwo and ItemThree inputs, which select
 * slots 1, 2 and 3. The PlayerComponent is stored when it is attached. Update allows a switch only
 * while neither the active weapon's primary nor its secondary AI is active and the player is not
 * IsBeingActor.
 */
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    public class PlayerWeaponSwitchSystem : ComponentSystem
    {
        PlayerComponent _player;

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
            if (!this._player.ActiveWeapon.PrimaryWeaponAI.IsActive && !this._player.ActiveWeapon.SecondaryWeaponAI.IsActive && !this._player.IsBeingActor)
            {
                if (GameMain.Instance.InputManager[InputType.ItemOne].IsPressed) { this._player.SwitchWeapon(1); }
                if (GameMain.Instance.InputManager[InputType.ItemTwo].IsPressed) { this._player.SwitchWeapon(2); }
                // The three checks are independent, so keys pressed together in one frame call
                // SwitchWeapon in slot order 1, 2, 3.
                if (GameMain.Instance.InputManager[InputType.ItemThree].IsPressed) { this._player.SwitchWeapon(3); }
            }

            base.Update(gameTime);
        }
    }
}
