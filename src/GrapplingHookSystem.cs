/*
 * Pulls the player toward a fixed grappling point and draws chains from the player to a thrown
 * hook and to that point. SetGrapplingPoint and RemoveGrapplingPoint switch the grapple and the
 * player's PhysicsComponent.IsGrappling flag together. Update steers the player's velocity,
 * expires the hook after its time limit and rebuilds the chain sprites in world space. Draw then
 * converts those sprites to screen space and renders them. The player entity is captured when an
 * entity named "Player" is created, and Update needs it once a grapple or hook is active.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Sprites;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    class GrapplingHookSystem : ComponentSystem
    {
        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed instance.
        /// </summary>
        public static GrapplingHookSystem Instance { get; set; }

        private bool _projectileInWorld;
        /// <summary>
        /// Milliseconds the hook has been out; every assignment to ProjectileInWorld, including
        /// false, resets it to zero.
        /// </summary>
        private int _inWorldTimer;

        public bool ProjectileInWorld
        {
            get { return _projectileInWorld; }
            set { _inWorldTimer = 0;  _projectileInWorld = value; }
        }

        public bool GrapplingPoint { get; set; }
        private Vector2 _grapplingPointPosition;

        private EntityComponentSystem _entityComponentSystem;
        private List<Sprite> _chainList;

        private Entity _player;

        public Entity HookProjectile { get; set; }

        public GrapplingHookSystem(EntityComponentSystem entityComponentSystem)
        {
            ProjectileInWorld = false;
            _inWorldTimer = 0;
            GrapplingPoint = false;
            _chainList = new List<Sprite>();
            _entityComponentSystem = entityComponentSystem;
            Instance = this;
        }

        protected override void OnEntityCreated(Entity entity)
        {
            if (entity.Name == "Player")
                _player = entity;
            base.OnEntityCreated(entity);
        }

        public void SetGrapplingPoint(Vector2 position)
        {
            GrapplingPoint = true;
            _grapplingPointPosition = position;
            GetEntity("Player").GetComponent<PhysicsComponent>().IsGrappling = true;
        }

        public void RemoveGrapplingPoint()
        {
            GrapplingPoint = false;
            GetEntity("Player").GetComponent<PhysicsComponent>().IsGrappling = false;
        }

        public override void Update(GameTime gameTime)
        {
            if(GrapplingPoint)
            {
                // Farther than 50 units, the player is driven straight at the point at a speed of
                // 1500; within 50 units both velocities are zeroed so the player hangs there.
                // Example: player at (0,0), point at (100,0): the angle is atan2(0,-100) = pi,
                // direction is (-1,0), so VelocityX becomes 1500 and VelocityY 0.
                if(Vector2.Distance(_player.Position, _grapplingPointPosition) > 50)
                {
                    var angle = Math.Atan2(_player.Position.Y - _grapplingPointPosition.Y, _player.Position.X - _grapplingPointPosition.X);
                    var direction = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));

                    var physicsComponent = _player.GetComponent<PhysicsComponent>();
                    physicsComponent.VelocityX = -direction.X * 1500;
                    physicsComponent.VelocityY = -direction.Y * 1500;
                }
                else
                {
                    var physicsComponent = _player.GetComponent<PhysicsComponent>();
                    physicsComponent.VelocityX = 0;
                    physicsComponent.VelocityY = 0;
                }
            }


            if (ProjectileInWorld)
            {
                // Adds the millisecond component of the frame time; once the total passes 15000
                // the hook is dropped, and the setter also resets the timer.
                _inWorldTimer += gameTime.ElapsedGameTime.Milliseconds;
                if(_inWorldTimer > 15000)
                {
                    ProjectileInWorld = false;
                }
            }

            // The list is rebuilt from scratch every frame, and both chains can be present at
            // once.
            _chainList.Clear();

            if (ProjectileInWorld)
            {
                Vector2 start = _player.Position;
                Vector2 end = HookProjectile.Position;
                drawChain(start, end);
            }

            if (GrapplingPoint)
            {
                Vector2 start = _player.Position;
                Vector2 end = _grapplingPointPosition;
                drawChain(start, end);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (var piece in _chainList)
            {
                // Pieces are stored in world coordinates, so each is moved to screen space just
                // before drawing; its Position is overwritten with that screen value.
                Vector2 screenPosition = CameraSystem.Instance.Camera.WorldToScreen(piece.Position);
                piece.Position = screenPosition;

                piece.Draw(GameMain.Instance.SpriteBatch);
            }

            base.Draw(gameTime);
        }

        private void drawChain(Vector2 start, Vector2 end)
        {
            // The angle points from end to start, so stepping by -direction walks from start
            // toward end.
            var angle = Math.Atan2(start.Y - end.Y, start.X - end.X);
            var direction = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));

            // Pieces go every 25 units from start towards end, then two more. Example: at distance
            // 60, pieces land at 0 and 25, then at 50 and 75, so the chain reaches 15 units past
            // the end.
            while (Vector2.Distance(start, end) > 25)
            {
                createSinglePieceOfChain(start);
                start += (-direction * 25);
            }

            for (int i = 0; i < 2; i++)
            {
                createSinglePieceOfChain(start);
                start += (-direction * 25);
            }
        }

        private void createSinglePieceOfChain(Vector2 position)
        {
            Sprite chainPiece;
            chainPiece = new Sprite(GameMain.Instance.ContentManager.GetMisc("grappling_hook_chain").Texture);
            chainPiece.Depth = 0.4f;

            // Scale follows the camera zoom because only the position is converted to screen
            // space; the texture itself is drawn at this scale.
            chainPiece.Scale = new Vector2(CameraSystem.Instance.Camera.Zoom);
            chainPiece.Position = position;

            _chainList.Add(chainPiece);
        }

    }
}
