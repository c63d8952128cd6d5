// Replacement for MonoGame.Extended (not served by NuGet): entities, components and component systems.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;

namespace MonoGame.Extended.Entities
{
    /// <summary>A named transform holding components; Parent (another entity) makes Position relative to it.</summary>
    public class Entity : Transform2D
    {
        private readonly EntityComponentSystem _ecs;
        internal readonly List<EntityComponent> Components = new List<EntityComponent>();
        internal float DestroyTimer;
        internal bool IsDestroyed;

        internal Entity(EntityComponentSystem ecs, string name) { _ecs = ecs; Name = name; }

        public string Name { get; }

        /// <summary>Every registered system hears of the component (after the running system's update when called inside one).</summary>
        public void AttachComponent(EntityComponent component)
        {
            component.Entity = this;
            Components.Add(component);
            component.Attached();
            _ecs.Run(() => { foreach (var system in _ecs.Systems.ToArray()) system.OnComponentAttached(component); });
        }

        /// <summary>The component keeps its Entity, so detach handlers can still read it.</summary>
        public void DetachComponent(EntityComponent component)
        {
            if (!Components.Remove(component)) return;
            _ecs.Run(() => { foreach (var system in _ecs.Systems.ToArray()) system.OnComponentDetached(component); });
        }

        /// <summary>The first component assignable to T, or null.</summary>
        public T GetComponent<T>() where T : EntityComponent
        {
            foreach (var component in Components)
                if (component is T found) return found;
            return null;
        }

        /// <summary>Destroys the entity now (at the end of the running system's update) or after delay seconds.</summary>
        public void Destroy(float delay = 0)
        {
            if (IsDestroyed) return;
            if (delay <= 0) _ecs.DestroyEntity(this);
            else { DestroyTimer = delay; if (!_ecs.Timed.Contains(this)) _ecs.Timed.Add(this); }
        }
    }

    /// <summary>
    /// Creates, names and destroys entities and runs the registered systems in registration order.
    /// Changes made while a system updates or draws (system notifications, destruction) take effect
    /// right after that system, so systems can destroy entities and attach components in their loops.
    /// </summary>
    public class EntityComponentSystem
    {
        internal readonly List<ComponentSystem> Systems = new List<ComponentSystem>();
        internal readonly List<Entity> Timed = new List<Entity>();
        private readonly Dictionary<string, Entity> _named = new Dictionary<string, Entity>();
        private readonly List<Action> _pending = new List<Action>();
        private int _busy;

        public Entity CreateEntity(string name, Vector2 position, float rotation = 0)
        {
            var entity = new Entity(this, name) { Position = position, Rotation = rotation };
            if (name != null) _named[name] = entity;
            Run(() => { foreach (var system in Systems.ToArray()) system.OnEntityCreated(entity); });
            return entity;
        }

        public Entity CreateEntity(Vector2 position, float rotation = 0) => CreateEntity(null, position, rotation);
        public Entity CreateEntity(string name = null) => CreateEntity(name, Vector2.Zero);

        /// <summary>The last entity created with this name, or null when there is none.</summary>
        public Entity GetEntity(string name) => name != null && _named.TryGetValue(name, out var entity) ? entity : null;

        public void DestroyEntity(Entity entity) => Run(() => Remove(entity));

        public T RegisterSystem<T>(T system) where T : ComponentSystem
        {
            system.EntityComponentSystem = this;
            Systems.Add(system);
            return system;
        }

        /// <summary>Counts down delayed destructions, then updates each system in turn.</summary>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            foreach (var entity in Timed.ToArray())
                if ((entity.DestroyTimer -= elapsed) <= 0) DestroyEntity(entity);
            foreach (var system in Systems.ToArray())
            {
                _busy++;
                system.Update(gameTime);
                _busy--;
                Flush();
            }
        }

        public void Draw(GameTime gameTime)
        {
            foreach (var system in Systems.ToArray())
            {
                _busy++;
                system.Draw(gameTime);
                _busy--;
                Flush();
            }
        }

        internal void Run(Action action)
        {
            if (_busy > 0) _pending.Add(action);
            else action();
        }

        private void Flush()
        {
            var actions = _pending.ToArray();
            _pending.Clear();
            foreach (var action in actions) action();
        }

        private void Remove(Entity entity)
        {
            if (entity.IsDestroyed) return;
            entity.IsDestroyed = true;
            Timed.Remove(entity);
            if (entity.Name != null && GetEntity(entity.Name) == entity) _named.Remove(entity.Name);
            foreach (var system in Systems.ToArray()) system.OnEntityDestroyed(entity);
            // The systems let go of the components; the entity keeps them, so holders of it still read them.
            foreach (var component in entity.Components.ToArray())
                foreach (var system in Systems.ToArray()) system.OnComponentDetached(component);
        }
    }
}

namespace MonoGame.Extended.Entities.Components
{
    public abstract class EntityComponent
    {
        public Entity Entity { get; internal set; }

        public Vector2 Position
        {
            get => Entity.Position;
            set => Entity.Position = value;
        }

        internal virtual void Attached() { }
    }

    /// <summary>
    /// Ties a sprite or particle emitter to its entity: the target becomes the entity's child, so it
    /// moves, turns and scales with it (a target already parented to a sprite keeps that parent).
    /// </summary>
    public class TransformableComponent<T> : EntityComponent where T : class
    {
        public TransformableComponent(T target) { Target = target; }

        public T Target { get; }

        internal override void Attached()
        {
            if (Target is Transform2D transform && (transform.Parent == null || transform.Parent is Entity)) transform.Parent = Entity;
        }
    }
}

namespace MonoGame.Extended.Entities.Systems
{
    /// <summary>Base of the systems; the ECS calls the hooks for every entity and component.</summary>
    public abstract class ComponentSystem
    {
        internal EntityComponentSystem EntityComponentSystem;

        public virtual void Update(GameTime gameTime) { }
        public virtual void Draw(GameTime gameTime) { }
        protected internal virtual void OnEntityCreated(Entity entity) { }
        protected internal virtual void OnEntityDestroyed(Entity entity) { }
        protected internal virtual void OnComponentAttached(EntityComponent component) { }
        protected internal virtual void OnComponentDetached(EntityComponent component) { }

        /// <summary>The named entity of the ECS this system is registered in, or null.</summary>
        protected Entity GetEntity(string name) => EntityComponentSystem?.GetEntity(name);
    }
}
