/*
 * Gives an enemy a two-phase aimed shot. At the start of the action it creates a sprite entity at
 * the owner and records the AI's current target. While _aimTimer is below aimTime, each update
 * turns the sprite toward that target and stores the target's position in _target. After that the
 * sprite keeps following the owner but stops turning, and _target stays frozen. When the action
 * ends, one projectile is fired from the sprite toward the stored point. Quitting the action
 * destroys the sprite entity.
 */
using System;
using MonoGame.Extended.Entities;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Components;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    public class AimAndShootAtEntityAction : AIAction
    {
        Entity _aimItem;
        EntityComponentSystem _entityComponentSystem;
        Texture2D _aimItemTexture;
        Vector2 _origin;

        Entity _targetEntity;
        Vector2 _target;
        int _aimTimer;
        int _aimTime;
        Projectile _projectile;
        int _damage;
        float _speed;
        bool _affectedByGravity;
        int _aimDelayTimer;

        /// <summary>
        /// The base receives aimTime + releaseTime as its delay argument. For example, aimTime 800
        /// and releaseTime 400 give 1200, and only the first 800 ms of accumulated update time do
        /// any aiming. A damage of -1 means the damage is rolled when the shot is fired.
        /// </summary>
        public AimAndShootAtEntityAction(AI ownerAI, int cooldown,EntityComponentSystem entityComponentSystem ,Texture2D aimItemTexture,Vector2 itemOrigin,int aimTime,int releaseTime, Projectile projectile, float speed, int damage = -1, bool projectileAffectedByGravity = true, int actionChance = 1000) : base(ownerAI,cooldown,aimTime+releaseTime,actionChance)
        {
            _entityComponentSystem = entityComponentSystem;
            _aimItemTexture = aimItemTexture;
            _origin = itemOrigin;
            _aimTime = aimTime;
            _projectile = projectile;
            _damage = damage;
            _speed = speed;
            _affectedByGravity = projectileAffectedByGravity;
            _aimDelayTimer = 0;
        }

        protected override void OnStartOfAction()
        {
            // The entity must exist before ActionOnUpdate runs, because that method dereferences
            // _aimItem without a check.
            _aimItem = _entityComponentSystem.CreateEntity(_ownerAI.Owner.Position, 0);
            Sprite sprite = new Sprite(_aimItemTexture);
            _aimItem.AttachComponent(new TransformableComponent<Sprite>(sprite));
            // The sprite object is already attached, so setting its origin afterwards still
            // affects how the attached component draws it.
            sprite.Origin = _origin;
            // The target is captured once. If the AI switches targets mid-action, this shot still
            // tracks the original entity.
            _targetEntity = _ownerAI.Target;
            _aimTimer = 0;
        }

        protected override void ActionOnUpdate(GameTime gameTime)
        {
            // This runs in both phases, so the sprite keeps following the owner during the release
            // time as well.
            _aimItem.Position = _ownerAI.Owner.Position;
            if (_aimTimer < _aimTime)
            {
                _aimTimer += gameTime.ElapsedGameTime.Milliseconds;
                _aimDelayTimer += gameTime.ElapsedGameTime.Milliseconds;
                double angle = Math.Atan2(_aimItem.Position.Y - _targetEntity.Position.Y, _aimItem.Position.X - _targetEntity.Position.X);
                // Atan2 takes the vector from the target to the sprite. The quarter-turn offset
                // sets which side of the sprite texture ends up facing the target.
                _aimItem.Rotation = (float)angle - (float)(Math.PI / 2);
                // Only updated while aiming, so the projectile goes to where the target was at the
                // last aiming frame, not where it is at release.
                _target = _targetEntity.Position;
                _aimDelayTimer = 0;
            }
        }

        protected override void OnEndOfAction()
        {
            int damage;
            if(_damage != -1)
            {
                damage = _damage;
            }
            else
            {
                // With the -1 sentinel, damage is rolled from the owner's EnemyComponent MinDamage
                // and MaxDamage.
                damage = GameMain.Instance.Random.Next(_ownerAI.Owner.GetComponent<EnemyComponent>().MinDamage, _ownerAI.Owner.GetComponent<EnemyComponent>().MaxDamage);
            }
            ProjectileFactory.CreateProjectile(_projectile, _aimItem.Position, _target, _speed, damage, 0, _affectedByGravity);
        }
        protected override void OnQuitOfAction()
        {
            // The null check makes a second quit, or a quit before any start, do nothing.
            if (_aimItem != null)
            {
                _aimItem.Destroy();
                _aimItem = null;
            }
        }
    }
}
