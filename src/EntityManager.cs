/*
 * Keeps separate entity lists for enemies, waypoints, portal triggers and charging crystals,
 * filled through the Add methods. It answers rectangle queries over the enemies, and only the
 * enemy list is pruned when an entity is destroyed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Sprites;
using System;
using System.Collections.Generic;
using System.Linq;

namespace talvoVan {
    public class EntityManager : ComponentSystem {

        List<Entity> _enemies;
        /// <summary>
        /// Returns the live list, so changes made by callers show up in the manager.
        /// </summary>
        public List<Entity> Enemies { get { return _enemies; } } 

        public List<Entity> Waypoints { get; set; }
        public List<Entity> PortalTriggers { get; set; }
        public List<Entity> ChargingCrystals { get; set; }

        public EntityManager() : base() {
            _enemies = new List<Entity>();
            Waypoints = new List<Entity>();
            PortalTriggers = new List<Entity>();
            ChargingCrystals = new List<Entity>();
        }

        public void AddEnemy(Entity entity) {
            _enemies.Add(entity);
        }

        public void AddWaypoint(Entity entity) {
            Waypoints.Add(entity);
        }

        public void AddPortalTrigger(Entity entity) {
            PortalTriggers.Add(entity);
        }

        public void AddChargingCrystal(Entity entity) {
            ChargingCrystals.Add(entity);
        }

        protected override void OnEntityDestroyed(Entity entity) {
            // Remove drops only the first matching entry. The waypoint, portal trigger and
            // charging crystal lists are not touched here.
            if (_enemies.Contains(entity)) {
                _enemies.Remove(entity);
            }
            base.OnEntityDestroyed(entity);
        }

        public List<Entity> GetEnemiesFromRange(int X, int Y, int width, int height) {
            List<Entity> result = new List<Entity>();
            foreach (Entity entity in _enemies) {
                Vector2 pos = entity.Position;
                // Bounds are strict, so an enemy exactly on an edge is left out. With X 0 and
                // width 100, positions 0 and 100 fail while 50 passes. A new list is returned,
                // empty when nothing matches.
                if (pos.X < X + width && pos.X > X && pos.Y < Y + height && pos.Y > Y) {
                    result.Add(entity);
                }
            }
            return result;
        }
    }
}
