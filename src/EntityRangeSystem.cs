// Replaces the class EntityRangeSystem missing from the first commit, written from its callers
// (GameState, MainMenuState, TheMage, CollisionCheckSystem and the systems that take it).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;

namespace talvoVan
{
    /// <summary>
    /// Keeps the components of the entities near UpdateEntity, rebuilt every update while started.
    /// CloseRange and LongRange are half-extents: an entity counts when it is at most Width away
    /// on X and Height away on Y. Close range is for updating and drawing; long range (bigger) for
    /// collisions and lights. Entities with a SkipInRangeSystemComponent always count. The lists
    /// are replaced whole, never changed once handed out, so the collision thread may read them.
    /// </summary>
    public class EntityRangeSystem : ComponentSystem
    {
        private List<EntityComponent> _components;
        private HashSet<Entity> _alwaysInRange;
        private volatile List<EntityComponent> _closeComponents;
        private volatile List<EntityComponent> _longComponents;
        private bool _isWorking;

        public static EntityRangeSystem Instance { get; set; }
        public Entity UpdateEntity { get; set; }
        public Size2 CloseRange { get; set; }
        public Size2 LongRange { get; set; }

        public EntityRangeSystem(EntityComponentSystem entityComponentSystem, Size2 closeRange, Size2 longRange)
        {
            // The newest instance replaces the static one.
            Instance = this;
            CloseRange = closeRange;
            LongRange = longRange;
            _components = new List<EntityComponent>();
            _alwaysInRange = new HashSet<Entity>();
            _closeComponents = new List<EntityComponent>();
            _longComponents = new List<EntityComponent>();
        }

        /// <summary>
        /// Builds the sets at once, so workers started right after already see them.
        /// </summary>
        public void Start()
        {
            _isWorking = true;
            refresh();
        }

        /// <summary>
        /// Stops updating and empties both sets, so every user sees nothing from now on.
        /// </summary>
        public void Stop()
        {
            _isWorking = false;
            _closeComponents = new List<EntityComponent>();
            _longComponents = new List<EntityComponent>();
        }

        /// <summary>
        /// A new list of the components of type T (or derived) of entities within the long range
        /// when longRange is true, else within the close range.
        /// </summary>
        public List<T> GetComponents<T>(bool longRange) where T : EntityComponent
        {
            List<EntityComponent> source = longRange ? _longComponents : _closeComponents;
            List<T> result = new List<T>();
            foreach (EntityComponent component in source)
            {
                if (component is T found)
                {
                    result.Add(found);
                }
            }
            return result;
        }

        protected override void OnComponentAttached(EntityComponent component)
        {
            _components.Add(component);
            if (component is SkipInRangeSystemComponent)
            {
                _alwaysInRange.Add(component.Entity);
            }
            base.OnComponentAttached(component);
        }

        protected override void OnComponentDetached(EntityComponent component)
        {
            _components.Remove(component);
            if (component is SkipInRangeSystemComponent)
            {
                _alwaysInRange.Remove(component.Entity);
            }
            // Only the main thread reads the close set, so it can drop the component at once.
            _closeComponents.Remove(component);
            base.OnComponentDetached(component);
        }

        public override void Update(GameTime gameTime)
        {
            if (_isWorking)
            {
                refresh();
            }
            base.Update(gameTime);
        }

        private void refresh()
        {
            if (UpdateEntity == null)
            {
                return;
            }
            Vector2 centre = UpdateEntity.WorldPosition;
            List<EntityComponent> close = new List<EntityComponent>();
            List<EntityComponent> far = new List<EntityComponent>();
            foreach (EntityComponent component in _components)
            {
                Entity entity = component.Entity;
                if (entity == null)
                {
                    continue;
                }
                // World position, so entities placed relative to a parent count where they are.
                Vector2 position = entity.WorldPosition;
                float x = Math.Abs(position.X - centre.X);
                float y = Math.Abs(position.Y - centre.Y);
                bool always = _alwaysInRange.Contains(entity);
                if (always || (x <= LongRange.Width && y <= LongRange.Height))
                {
                    far.Add(component);
                }
                if (always || (x <= CloseRange.Width && y <= CloseRange.Height))
                {
                    close.Add(component);
                }
            }
            _closeComponents = close;
            _longComponents = far;
        }
    }
}
