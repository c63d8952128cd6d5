/*
 * Makes the mage hold a bomb and then throw three. OnStartOfAction records the facing and spawns a
 * bomb sprite entity at the mage. ActionOnUpdate keeps that sprite on the mage until more than
 * 1000 ms pass, then destroys it and launches three bomb projectiles toward the recorded side at
 * three speeds. OnQuitOfAction removes the held sprite if the action stops before the throw.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
    internal class TheMageBombsAction : AIAction
    {
        private bool _isPreparing;
        /// <summary>
        /// Captured at the start, so turning during the hold does not change the side the bombs are
        /// thrown to.
        /// </summary>
        private bool _isDirectionLeft;
        private Entity _bomb;
        private EntityComponentSystem _entityComponentSystem;
        private int _timer;

        public TheMageBombsAction(AI ownerAI, int cooldown, EntityComponentSystem entityComponentSystem, int actionChance = 1000) :
            base(ownerAI, cooldown, 4000, actionChance)
        {
            _entityComponentSystem = entityComponentSystem;
        }

        protected override void OnStartOfAction()
        {
            _isPreparing = true;
            _isDirectionLeft = _ownerAI.Owner.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft;


            _bomb = _entityComponentSystem.CreateEntity(_ownerAI.Owner.Position, 0);
            var spr = new MonoGame.Extended.Sprites.Sprite(GameMain.Instance.ContentManager.GetProjectile(Projectile.Bomb).Texture);
            // Uses frame 0 of the bomb projectile's regions, so the held bomb matches the first
            // frame of the thrown ones.
            spr.TextureRegion = GameMain.Instance.ContentManager.GetProjectile(Projectile.Bomb)[0];
            _bomb.AttachComponent(new TransformableComponent<MonoGame.Extended.Sprites.Sprite>(spr));
            spr.Origin = new Vector2(22, 26);

            _timer = 0;
        }

        protected override void ActionOnUpdate(GameTime gameTime)
        {
            if (_isPreparing)
            {
                _bomb.Position = _ownerAI.Owner.Position;
                _timer += gameTime.ElapsedGameTime.Milliseconds;
                // The test is strictly greater, so with 16 ms frames the throw comes on the 63rd
                // frame, at 1008 ms.
                if (_timer > 1000)
                {
                    // Cleared once destroyed, so OnQuitOfAction does not destroy it again.
                    _bomb.Destroy();
                    _bomb = null;

                    if (_isDirectionLeft)
                    {
                        // Each bomb aims at a point 30 to the side and 30 less in Y than the mage;
                        // only the speed differs: 800, 1400 and 2000.
                        ProjectileFactory.CreateProjectile(Projectile.Bomb, _ownerAI.Owner.Position, _ownerAI.Owner.Position + new Vector2(-30, -30),
                            800f, 0, 0, true, true, 3000, false, true, 3f);
                        ProjectileFactory.CreateProjectile(Projectile.Bomb, _ownerAI.Owner.Position, _ownerAI.Owner.Position + new Vector2(-30, -30),
                            1400f, 0, 0, true, true, 3000, false, true, 3f);
                        ProjectileFactory.CreateProjectile(Projectile.Bomb, _ownerAI.Owner.Position, _ownerAI.Owner.Position + new Vector2(-30, -30),
                            2000f, 0, 0, true, true, 3000, false, true, 3f);
                    }
                    else
                    {
                        // Mirror of the left branch with the aim offset flipped to (30, -30).
                        ProjectileFactory.CreateProjectile(Projectile.Bomb, _ownerAI.Owner.Position, _ownerAI.Owner.Position + new Vector2(30, -30),
                            800f, 0, 0, true, true, 3000, false, true, 3f);
                        ProjectileFactory.CreateProjectile(Projectile.Bomb, _ownerAI.Owner.Position, _ownerAI.Owner.Position + new Vector2(30, -30),
                            1400f, 0, 0, true, true, 3000, false, true, 3f);
                        ProjectileFactory.CreateProjectile(Projectile.Bomb, _ownerAI.Owner.Position, _ownerAI.Owner.Position + new Vector2(30, -30),
                              2000f, 0, 0, true, true, 3000, false, true, 3f);
                    }

                    // Once this is cleared, ActionOnUpdate does nothing more for the rest of the
                    // action.
                    _isPreparing = false;

                }

            }

        }

        protected override void OnQuitOfAction()
        {
            // Non-null only while the bomb is still held, that is, when the action quits before
            // the throw.
            if (_bomb != null)
            {
                _bomb.Destroy();
                _bomb = null;
            }

        }
    }
}
