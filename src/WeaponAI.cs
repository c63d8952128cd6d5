/*
 * Runs one weapon's attack cycle for the player: preparation start creates an entity showing the
 * weapon sprite, each preparation frame charges attack power up to a cap and follows the player
 * and mouse, release frames wait a fixed time, and ending resets power, destroys the entity and
 * clears the player's attack-animation flag. Every change to attack power goes through a setter
 * that refreshes the UI energy bar.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;
using System;
using talvoVan;
using MonoGame.Extended.Animations;

namespace talvoVan
{
    public class WeaponAI
    {
        /// <summary>
        /// Shared by all instances and used to create weapon entities, so it must be set before any
        /// preparation starts.
        /// </summary>
        public static EntityComponentSystem EntityComponentSystem { get; set; }

        public bool IsActive { get; set; }

        protected int _attackPower;
        protected int AttackPower
        {
            get
            {
                return _attackPower;
            }
            set
            {
                _attackPower = value;
                // Every write through the property updates the UI energy bar, which is why the
                // methods below assign AttackPower and not the field.
                GameUISystem.Instance.UpdateEnergyBar(_attackPower, _maxAttackPower);
            }
        }

        protected int _maxAttackPower;
        protected Weapon _weapon;
        protected Entity _weaponEntity;
        protected Sprite _weaponSprite;

        protected bool IsRotating { get; set; }
        protected Entity _player;
        protected AnimatedSprite _chestSprite;
        protected AnimatedSprite _clothesSprite;

        protected int _afterAnimationTimer;
        protected int _afterAnimationTime;

        public WeaponAI(Weapon weapon, Entity player, int maxAttackPower, int afterAnimationTime, bool isRotatingOnPreparation = false)
        {
            IsActive = false;
            _player = player;
            IsRotating = isRotatingOnPreparation;

            _weapon = weapon;

            _maxAttackPower = maxAttackPower;
            _afterAnimationTime = afterAnimationTime;

            // For use in child classes
            _chestSprite = player.GetComponent<AnimatedPhysicsComponent>().SpriteDictionary["chest"] as AnimatedSprite;
            _clothesSprite = player.GetComponent<AnimatedPhysicsComponent>().SpriteDictionary["outfitChest"] as AnimatedSprite;
        }

        //Methods
        public virtual void OnStartOfAttackPreparation(Vector2 mousePos)
        {
            AttackPower = 0;

            _weaponEntity = EntityComponentSystem.CreateEntity(_player.Position, 0);

            _weaponSprite = _weapon.WeaponSprite;
            _weaponEntity.AttachComponent(new TransformableComponent<Sprite>(_weaponSprite));

            _weaponSprite.Origin = _weapon.SpriteOrigin;

            _afterAnimationTimer = 0;
            IsActive = true;

            if(IsRotating)
            {
                // Atan2 of the vector from mouse to weapon points away from the mouse, and
                // subtracting π/2 turns it a quarter turn. Example: mouse directly to the right
                // gives dx negative and dy 0, so the angle is π and the rotation π/2.
                double angle = Math.Atan2((_weaponEntity.Position.Y - mousePos.Y), (_weaponEntity.Position.X - mousePos.X));
                _weaponEntity.Rotation = (float)angle - (float)Math.PI/2;
            }
        }
        
        public virtual void OnAttackPreparation(GameTime gameTime, Vector2 mousePos)
        {
            AttackPower += gameTime.ElapsedGameTime.Milliseconds;
            // Charge grows by the elapsed milliseconds each frame and is then clamped; with a cap
            // of 1000, one second of holding reaches it.
            if (_attackPower > _maxAttackPower)
            {
                AttackPower = _maxAttackPower;
            }

            _weaponEntity.Position = _player.Position;

            if (IsRotating)
            {
                double angle = Math.Atan2((_weaponEntity.Position.Y - mousePos.Y), (_weaponEntity.Position.X - mousePos.X));
                _weaponEntity.Rotation = (float)angle - (float)Math.PI / 2;
            }
        }
        
        public virtual void OnAttackRelease(GameTime gameTime, Vector2 mousePos)
        {
            _afterAnimationTimer += gameTime.ElapsedGameTime.Milliseconds;
            if(_afterAnimationTimer > _afterAnimationTime)
            {
                OnEndOfAttack();
            }
        }

        public virtual void OnEndOfAttack()
        {
            AttackPower = 0;
            IsActive = false;
            // Null only if no preparation has started yet, because the entity is created there and
            // never cleared.
            if (_weaponEntity != null)
            {
                _weaponEntity.Destroy();
            }
            _player.GetComponent<PlayerComponent>().IsDoingAttackAnimation = false;
        }


    }
}
