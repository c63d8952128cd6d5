/*
 * Makes the mage wind up, blast off and fire a crossbow while moving. OnStartOfAction records the
 * facing and starts the wind-up animation and the first beep. ActionOnUpdate beeps every 500 ms;
 * after 2000 ms it spawns an explosion near the mage, jumps, and creates a crossbow entity and an
 * explosion-area entity that follow the mage. From then on the mage moves at 2200 toward the
 * recorded side while the crossbow fires an arrow every 200 ms. OnEndOfAction turns the mage
 * around and returns it to idle.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;
using System;

namespace talvoVan
{
    internal class TheMageJumpAction : AIAction
    {
        private bool _isDirectionLeft;
        private bool _isPreparing;
        private EntityComponentSystem _entityComponentSystem;

        private int _beepTimer;
        private int _preparationTimer;
        private int _crossbowTimer;
        /// <summary>
        /// Created when the wind-up ends and moved onto the mage on each airborne frame; the
        /// airborne branch relies on both being set.
        /// </summary>
        private Entity _crossbow;
        private Entity _groundDestructionArea;

        public TheMageJumpAction(AI ownerAI, int cooldown, EntityComponentSystem entityComponentSystem, int actionChance = 1000) :
            base(ownerAI, cooldown, 3200, actionChance)
        {
            _entityComponentSystem = entityComponentSystem;
        }

        protected override void OnStartOfAction()
        {
            _isDirectionLeft = _ownerAI.Owner.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft;
            var anim = _ownerAI.Owner.GetComponent<TransformableComponent<
                Sprite>>().Target as MonoGame.Extended.Animations.AnimatedSprite;
            anim.Play("prepare_to_jump", null);
            SoundManager.PlaySFX(SFX.Beep, _ownerAI.Owner.Position);
            _isPreparing = true;
            _beepTimer = 0;
            _preparationTimer = 0;
            _crossbowTimer = 0;

        }



        protected override void ActionOnUpdate(GameTime gameTime)
        {
            if (_isPreparing)
            {
                _beepTimer += gameTime.ElapsedGameTime.Milliseconds;
                // Resetting to 0 drops the overshoot, so with 16 ms frames the beeps come every
                // 512 ms rather than every 500.
                if (_beepTimer >= 500)
                {
                    _beepTimer = 0;
                    SoundManager.PlaySFX(SFX.Beep, _ownerAI.Owner.Position);

                }
                _preparationTimer += gameTime.ElapsedGameTime.Milliseconds;
                // Counted separately from the beep timer, so the wind-up does not drift: 125
                // frames of 16 ms reach 2000 ms exactly.
                if (_preparationTimer >= 2000)
                {
                    _isPreparing = false;
                    // The 2 * 32 places the explosion 64 units further in Y than the mage's
                    // position.
                    ExplosionFactory.CreateMageCrossbowBootsExplosionEnemy(_ownerAI.Owner.Position.X, _ownerAI.Owner.Position.Y + 2 * 32);
                    SoundManager.PlaySFX(SFX.Explosion_boots, _ownerAI.Owner.Position);
                    _ownerAI.jump(2000);
                    var anim = _ownerAI.Owner.GetComponent<TransformableComponent<Sprite>>().Target as MonoGame.Extended.Animations.AnimatedSprite;
                    anim.Play("jumping", null);

                    _crossbow = _entityComponentSystem.CreateEntity(_ownerAI.Owner.Position, 0);
                    var spr = new MonoGame.Extended.Sprites.Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Mage_Crossbow));
                    _crossbow.AttachComponent(new TransformableComponent<MonoGame.Extended.Sprites.Sprite>(spr));
                    spr.Origin = new Vector2(30, 55);
                    // A rotation of π turns the crossbow sprite end to end.
                    _crossbow.Rotation = (float)Math.PI;

                    _groundDestructionArea = _entityComponentSystem.CreateEntity(_ownerAI.Owner.Position, 0);
                    // The area gets a 250 by 250 collision component and an
                    // ExplosionAreaComponent, and is moved onto the mage on every airborne frame.
                    _groundDestructionArea.AttachComponent(new CollisionComponent(new MonoGame.Extended.Size2(250, 250) ,true, 300f));
                    _groundDestructionArea.AttachComponent(new ExplosionAreaComponent(0, 7));
                }
            }
            else
            {
                // Uses the facing recorded at the start, so the dash direction stays fixed for the
                // whole action.
                if (!_isDirectionLeft)
                {
                    _ownerAI.goRight(2200);
                }
                else
                {
                    _ownerAI.goLeft(2200);
                }

                _crossbow.Position = _ownerAI.Owner.Position;
                _groundDestructionArea.Position = _ownerAI.Owner.Position;

                _crossbowTimer += gameTime.ElapsedGameTime.Milliseconds;
                // With 16 ms frames, 13 frames (208 ms) pass between arrows, because the overshoot
                // is dropped on each reset.
                if (_crossbowTimer >= 200)
                {
                    _crossbowTimer = 0;
                    // Each arrow aims at a point 10 units further in Y than the crossbow.
                    ProjectileFactory.CreateProjectile(Projectile.MageCrossbowArrow, _crossbow.Position, _crossbow.Position + new Vector2(0, 10),
                        1500, 7, 0, false, true, -1, false, false, 2);
                    SoundManager.PlaySFX(SFX.Mage_crossbow, _ownerAI.Owner.Position);

                }
            }


        }

        protected override void OnEndOfAction()
        {
            // Sets the facing opposite to the recorded one, so a dash that started facing right
            // ends facing left.
            _ownerAI.Owner.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft = !_isDirectionLeft;
            var anim = _ownerAI.Owner.GetComponent<TransformableComponent<Sprite>>().Target as MonoGame.Extended.Animations.AnimatedSprite;
            anim.Play("idle", null);

        }

        /// <summary>
        /// Both only exist once preparation is over, so each is null-checked; quitting while
        /// preparing leaves nothing to destroy.
        /// </summary>
        protected override void OnQuitOfAction()
        {
            if (_crossbow != null)
            {
                _crossbow.Destroy();
                _crossbow = null;
            }

            if (_groundDestructionArea != null)
            {
                _groundDestructionArea.Destroy();
                _groundDestructionArea = null;
            }
        }
    }
}
