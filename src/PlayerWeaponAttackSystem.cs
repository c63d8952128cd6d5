// Replaces the class PlayerWeaponAttackSystem missing from the first commit (registered in
// GameState as PlayerWeaponAttackSystem(ecs, camera)), written from WeaponAI and the weapon AIs.
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    /// <summary>
    /// Drives the active weapon's attacks: a left click starts the primary WeaponAI, a right click
    /// the secondary. While the button stays down the AI prepares (charges); once it is up the AI
    /// releases every frame until it ends the attack itself (IsActive false). One attack at a time;
    /// none starts while the player is an actor. The mouse is aimed through the camera.
    /// </summary>
    public class PlayerWeaponAttackSystem : ComponentSystem
    {
        private EntityComponentSystem _entityComponentSystem;
        private Camera2D _camera;
        private PlayerComponent _player;
        private WeaponAI _attack;
        private bool _isPrimary;
        private bool _isReleased;

        public PlayerWeaponAttackSystem(EntityComponentSystem entityComponentSystem, Camera2D camera)
        {
            _entityComponentSystem = entityComponentSystem;
            _camera = camera;
        }

        protected override void OnComponentAttached(EntityComponent component)
        {
            var player = component as PlayerComponent;
            if (player != null)
            {
                _player = player;
            }

            base.OnComponentAttached(component);
        }

        protected override void OnComponentDetached(EntityComponent component)
        {
            if (component == _player)
            {
                _player = null;
            }

            base.OnComponentDetached(component);
        }

        public override void Update(GameTime gameTime)
        {
            if (_player != null)
            {
                InputManager inputManager = GameMain.Instance.InputManager;
                Vector2 mousePosition = _camera.ScreenToWorld(new Vector2(inputManager.MouseX, inputManager.MouseY));

                if (_attack == null || !_attack.IsActive)
                {
                    _attack = null;
                    if (!_player.IsBeingActor && !_player.ActiveWeapon.IsDummy)
                    {
                        if (inputManager.LeftMouseButton.IsPressed)
                        {
                            startAttack(_player.ActiveWeapon.PrimaryWeaponAI, true, gameTime, mousePosition);
                        }
                        else if (inputManager.RightMouseButton.IsPressed)
                        {
                            startAttack(_player.ActiveWeapon.SecondaryWeaponAI, false, gameTime, mousePosition);
                        }
                    }
                }
                else
                {
                    MouseInputData button = _isPrimary ? inputManager.LeftMouseButton : inputManager.RightMouseButton;
                    if (!_isReleased && button.WasPressed)
                    {
                        _attack.OnAttackPreparation(gameTime, mousePosition);
                    }
                    else
                    {
                        _isReleased = true;
                        _attack.OnAttackRelease(gameTime, mousePosition);
                    }
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Also prepares once at the start, since the AIs latch facing and reset their sound flag
        /// there, even for a click too short to be seen held.
        /// </summary>
        private void startAttack(WeaponAI attack, bool isPrimary, GameTime gameTime, Vector2 mousePosition)
        {
            _attack = attack;
            _isPrimary = isPrimary;
            _isReleased = false;
            _player.IsDoingAttackAnimation = true;
            attack.OnStartOfAttackPreparation(mousePosition);
            attack.OnAttackPreparation(gameTime, mousePosition);
        }
    }
}
