/*
 * Shows the mage's crossbow and fires bolts at the target. At the start it creates a crossbow
 * sprite entity at the owner. Each update the crossbow follows the owner and turns toward the
 * target. After the first 500 ms of aiming, it fires a bolt every 500 ms at speed 1500 for 10
 * damage. With the fixed 3000 passed to the base, updates continuing for the full time would give
 * up to five bolts. Quitting the action removes the crossbow entity.
 */
using System;
using MonoGame.Extended.Entities;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Components;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    class TheMageBoltsAction : AIAction
    {
        Entity _crossbow;
        EntityComponentSystem _entityComponentSystem;
        Entity _targetEntity;
        Vector2 _target;
        int _timer;
        bool _finishedAiming;

        public TheMageBoltsAction(AI ownerAI, int cooldown, EntityComponentSystem entityComponentSystem, int actionChance = 1000) : base(ownerAI, cooldown, 3000, actionChance)
        {
            _entityComponentSystem = entityComponentSystem;
        }

        protected override void OnStartOfAction()
        {
            // Resetting the timer and flag here restarts the aim phase each time the action
            // begins.
            _timer = 0;
            _finishedAiming = false;
            _crossbow = _entityComponentSystem.CreateEntity(_ownerAI.Owner.Position, 0);
            Sprite sprite = new Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Mage_Crossbow));
            _crossbow.AttachComponent(new TransformableComponent<Sprite>(sprite));
            sprite.Origin = new Vector2(30, 55);
            _targetEntity = _ownerAI.Target;
        }

        protected override void ActionOnUpdate(GameTime gameTime)
        {
            // The angle is computed before the position update below, so it uses the crossbow's
            // previous-frame position.
            double angle = Math.Atan2(_crossbow.Position.Y - _targetEntity.Position.Y, _crossbow.Position.X - _targetEntity.Position.X);
            _crossbow.Rotation = (float)angle - (float)(Math.PI / 2);
            _crossbow.Position = _ownerAI.Owner.Position;

            // Refreshed every frame, so each bolt aims at where the target is when it fires.
            _target = _targetEntity.Position;
            _timer += gameTime.ElapsedGameTime.Milliseconds;
            if (!_finishedAiming)
            {
                if (_timer >= 500)
                {
                    _finishedAiming = true;
                    // The timer is reset so the first bolt comes a full 500 ms after aiming
                    // completes.
                    _timer = 0;
                }
            } 
            else
            {
                if (_timer >= 500)
                {
                    _timer = 0;
                    SoundManager.PlaySFX(SFX.Mage_crossbow, _ownerAI.Owner.Position);
                    ProjectileFactory.CreateProjectile(Projectile.MageCrossbowArrow, _crossbow.Position, _target, 1500, 10, 0f, false);
                }
            }

        }
        /// <summary>
        /// The null check makes repeated quits harmless and clears the reference for the next
        /// start.
        /// </summary>
        protected override void OnQuitOfAction()
        {
            if (_crossbow != null)
            {
                _crossbow.Destroy();
                _crossbow = null;
            }
        }
    }
}
