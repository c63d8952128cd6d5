/*
 * Runs the level's exit objective. The map type is read once at construction, and it decides how
 * an exit crystal, or in Collect three coloured crystals, reaches a pedestal that lights up and
 * switches the exit portal's AI on. OnEntityCreated captures the player, portal, pedestal and
 * crystal entities by name, and Update then drives a per-map state machine on those references
 * every frame. Small helpers do the motion: floatingCrystalUpdate bobs the single crystal,
 * followToPosition chases a point one axis at a time, and searchForClosestWaypoint picks the next
 * Rush target from the entity manager's list. Rush also carries a moving safe zone around the
 * crystal and brightens the ambient light after delivery. Charge and Collect raise a shared power
 * count that tints and enlarges a light and wakes nearby enemy portal triggers.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Particles;
using MonoGame.Extended.Particles.Modifiers;
using MonoGame.Extended.Particles.Profiles;
using MonoGame.Extended.Sprites;
using MonoGame.Extended.TextureAtlases;
using Penumbra;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace talvoVan
{
    /// <summary>
    /// All exit progress lives in fields that persist across frames. Update runs only the block for
    /// _mapType, so the fields belonging to other modes stay at their defaults.
    /// </summary>
    public class ExitPortalSystem : ComponentSystem
    {
        /// <summary>
        /// The ECS is used only to create the Rush safe zone. The entity manager supplies the
        /// waypoint, charger and portal-trigger lists. Penumbra's ambient colour is darkened and
        /// later raised in Rush.
        /// </summary>
        private EntityComponentSystem _entityComponentSystem;
        private EntityManager _entityManager;
        private PenumbraComponent _penumbra;

        /// <summary>
        /// Set only in the constructor from the session's current map and never reassigned, so one
        /// instance serves one map and a new map needs a new system.
        /// </summary>
        private MapType _mapType;

        /// <summary>
        /// Filled in by OnEntityCreated. Update checks only _player for null and reads these
        /// directly, so the entities the current mode uses must be registered by the time the
        /// player is.
        /// </summary>
        private Entity _crystal;
        private Entity _pedestal;
        private Entity _portal;

        /// <summary>
        /// Update returns early until this is set, which holds back every map mode.
        /// </summary>
        private Entity _player;

        /// <summary>
        /// Search: 0 floating, 1 following the player, 2 delivered. Rush: 0 floating, 1 travelling
        /// along waypoints, 2 delivered. Charge: 0 dim setup, 1 floating, 2 following, 3 moving to
        /// a charger, 4 delivered.
        /// </summary>
        private int _crystalState;

        // EXIT SEARCH
        // Crystal is floating around, on its first meet with player it will follow the player until it reaches the pedestal to trigger the portal open

        // EXIT RUSH
        // Crystal is set to move through placed waypoints until it reaches the pedestal to trigger the portal open

        // EXIT CHARGE
        // Crystal is floating around, on its first meet with player, it will proceed find the specific triggers to charge it

        // EXIT COLLECT
        // there are three unique crystals at different spots, when you get close they will pick up and follow the player
        // you need to lead them to the exit pedestal where they will be charged there

        public ExitPortalSystem(EntityComponentSystem ecs, EntityManager entityManager, PenumbraComponent penumbra)
        {
            // The switch below resets only the fields its own mode uses. Each of them is already
            // zero or false by default, so the mode-specific values that matter are the Rush speed
            // and ambient colour.
            _entityComponentSystem = ecs;
            _entityManager = entityManager;

            _penumbra = penumbra;

            // Session.Instance.CurrentMap must already be set when this system is built.
            _mapType = Session.Instance.CurrentMap.MapType;

            switch(_mapType)
            {
                case MapType.Search:
                    _crystalState = 0;
                    break;

                case MapType.Rush:
                    _crystalState = 0;
                    // Rush travel speed in pixels per second on each axis. It applies until the
                    // first waypoint reached replaces it with its own Speed.
                    _travelSpeed = 400;

                    // Left false so the first Rush Update creates the safe zone entity.
                    _safeZoneCreated = false;

                    // Rush starts dark at 25 per channel. Rush state 2 later raises the ambient
                    // toward 100.
                    _penumbra.AmbientColor = new Color(25, 25, 25);
                    break;

                case MapType.Charge:
                    _crystalState = 0;
                    _crystalPower = 0;
                    _chargingTimer = 0;
                    break;

                case MapType.Collect:
                    _crystalState = 0;
                    _crystalRedState = 0;
                    _crystalGreenState = 0;
                    _crystalBlueState = 0;
                    _crystalPower = 0;
                    break;
            }
        }

        /// <summary>
        /// Matches on the exact entity name. A later entity with the same name replaces the stored
        /// reference, and names that match no case are ignored. The base handler runs after the
        /// match.
        /// </summary>
        protected override void OnEntityCreated(Entity entity)
        {
            switch(entity.Name)
            {
                case "Player":
                    _player = entity;
                    break;

                case "ExitPortal":
                    _portal = entity;
                    break;

                case "ExitCrystal":
                    _crystal = entity;
                    break;

                case "ExitPedestal":
                    _pedestal = entity;
                    break;

                case "Crystal Red":
                    _crystalRed = entity;
                    break;

                case "Crystal Green":
                    _crystalGreen = entity;
                    break;

                case "Crystal Blue":
                    _crystalBlue = entity;
                    break;
            }

            base.OnEntityCreated(entity);
        }

        /// <summary>
        /// Bobbing state shared by floatingCrystalUpdate. It moves only _crystal, so Collect's
        /// three crystals never bob.
        /// </summary>
        private bool _float_IsGoingUp;
        private int _float_Timer;

        /// <summary>
        /// Rush's current target. Null means the waypoint list was empty when last searched.
        /// _travelSpeed is in pixels per second per axis.
        /// </summary>
        private Entity _targetWaypoint;
        private int _travelSpeed;

        /// <summary>
        /// Rush only. Created on the first Rush update, then moved onto the crystal every later
        /// frame.
        /// </summary>
        private Entity _safeZone;
        private bool _safeZoneCreated;

        /// <summary>
        /// Counts completed charges in Charge and delivered crystals in Collect. Both modes open
        /// the portal at 3. _chargingTimer holds the milliseconds spent on the current charger.
        /// </summary>
        private int _crystalPower;
        private Entity _targetCrystal;
        private int _chargingTimer;

        /// <summary>
        /// Collect's three crystals. Each has its own state: 0 waiting for the player, 1 following,
        /// 2 delivered.
        /// </summary>
        private Entity _crystalRed;
        private Entity _crystalGreen;
        private Entity _crystalBlue;

        private int _crystalRedState;
        private int _crystalGreenState;
        private int _crystalBlueState;

        /// <summary>
        /// Makes the Collect pedestal setup run only on the first Collect update.
        /// </summary>
        private bool _pedestalPrepared;

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Nothing runs until the player entity has been captured.
            if (_player == null)
                return;

            switch (_mapType)
            {
                case MapType.Search:
                    switch (_crystalState)
                    {
                        case 0:
                            // The crystal bobs in place until the player's collision box touches
                            // it.
                            floatingCrystalUpdate(gameTime);

                            if (_player.GetComponent<CollisionComponent>().IsColliding(_crystal.GetComponent<CollisionComponent>()))
                            {
                                _crystalState = 1;

                                SoundManager.PlaySFX(SFX.Coin);
                            }
                            break;

                        case 1:

                            // Sampled before this frame's move, so the pedestal check below uses
                            // the crystal's position at the start of the frame.
                            Vector2 crystalVector = _crystal.Position;
                            // The follow point sits 50 to the left of the player and 150 toward
                            // negative Y.
                            Vector2 followPosition = _player.Position + new Vector2(-50, -150);

                            // Inside a 50-pixel box around the follow point the crystal only bobs.
                            // Outside it, the crystal steps at 550 px/s on each axis that is off:
                            // at a 16 ms frame that is 550 × 16 / 1000 = 8.8 px per axis, so
                            // diagonal chasing covers more ground than straight chasing. A gap of
                            // exactly 50 on an axis neither counts as arrived nor moves that axis.
                            if (Math.Abs(crystalVector.X - followPosition.X) < 50 && Math.Abs(crystalVector.Y - followPosition.Y) < 50)
                            {
                                floatingCrystalUpdate(gameTime);
                            }
                            else
                            {
                                if (Math.Abs(crystalVector.X - followPosition.X) > 50)
                                {
                                    if (crystalVector.X < followPosition.X)
                                    {
                                        _crystal.Position = _crystal.Position + new Vector2(550 * gameTime.ElapsedGameTime.Milliseconds / 1000f, 0);
                                    }
                                    else if (crystalVector.X > followPosition.X)
                                    {
                                        _crystal.Position = _crystal.Position - new Vector2(550 * gameTime.ElapsedGameTime.Milliseconds / 1000f, 0);
                                    }
                                }

                                if (Math.Abs(crystalVector.Y - followPosition.Y) > 50)
                                {
                                    if (crystalVector.Y < followPosition.Y)
                                    {
                                        _crystal.Position = _crystal.Position + new Vector2(0, 550 * gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                    }
                                    else if (crystalVector.Y > followPosition.Y)
                                    {
                                        _crystal.Position = _crystal.Position - new Vector2(0, 550 * gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                    }
                                }
                            }

                            Vector2 pedestalVector = _pedestal.Position;

                            // Delivery happens within 300 of the pedestal: the crystal is
                            // destroyed, the pedestal switches to its lit frame and light, and the
                            // portal AI is turned on. Search has no case for state 2, so nothing
                            // further happens.
                            if (Vector2.Distance(crystalVector, pedestalVector) < 300)
                            {
                                _crystalState = 2;

                                _crystal.Destroy(0);

                                // Index 1 of the exit_pedestal object is the lit frame in every
                                // mode in this system.
                                _pedestal.GetComponent<TransformableComponent<Sprite>>().Target.TextureRegion = GameMain.Instance.ContentManager.GetObject(TileEnum.exit_pedestal)[1];

                                _pedestal.GetComponent<LightComponent>().IsActive = true;

                                SoundManager.PlaySFX(SFX.Coin);
                                SoundManager.PlaySFX(SFX.Portal_opening, _portal.Position);

                                ((ExitPortalAI)_portal.GetComponent<EntityUpdateAIComponent>().UpdateAI).IsOn = true;
                            }
                            break;
                    }
                    break;

                case MapType.Rush:
                    switch (_crystalState)
                    {
                        case 0:
                            floatingCrystalUpdate(gameTime);

                            if (_player.GetComponent<CollisionComponent>().IsColliding(_crystal.GetComponent<CollisionComponent>()))
                            {
                                // On touch, the waypoint nearest the crystal becomes the first
                                // target. If the list is empty, _targetWaypoint stays null and the
                                // pedestal is the destination.
                                _targetWaypoint = searchForClosestWaypoint();

                                _crystalState = 1;

                                SoundManager.PlaySFX(SFX.Coin);
                            }
                            break;

                        case 1:
                            Vector2 crystalVector = _crystal.Position;
                            // With no waypoint left, the crystal heads for the pedestal.
                            Vector2 waypointVector = _targetWaypoint == null ? _pedestal.Position : _targetWaypoint.Position;

                            // Reaching a waypoint (within 50 on both axes) adopts its Speed for
                            // the next leg, removes it from the manager's list so the search can't
                            // pick it again, and destroys it. Example: a waypoint with Speed 600
                            // makes every later step 600 × ms / 1000 px per axis until another
                            // waypoint changes it.
                            if (Math.Abs(crystalVector.X - waypointVector.X) < 50 && Math.Abs(crystalVector.Y - waypointVector.Y) < 50)
                            {
                                _travelSpeed = _targetWaypoint.GetComponent<CrystalWaypointComponent>().Speed;

                                _entityManager.Waypoints.Remove(_targetWaypoint);
                                _targetWaypoint.Destroy(0);

                                // This returns null once the list is empty; the pedestal is next.
                                _targetWaypoint = searchForClosestWaypoint();
                            }
                            else
                            {
                                // Otherwise the crystal steps toward the target one axis at a time
                                // at _travelSpeed, using the same 50-pixel dead zone as the Search
                                // follow.
                                if (Math.Abs(crystalVector.X - waypointVector.X) > 50)
                                {
                                    if (crystalVector.X < waypointVector.X)
                                    {
                                        _crystal.Position = _crystal.Position + new Vector2(_travelSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000f, 0);
                                    }
                                    else if (crystalVector.X > waypointVector.X)
                                    {
                                        _crystal.Position = _crystal.Position - new Vector2(_travelSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000f, 0);
                                    }
                                }

                                if (Math.Abs(crystalVector.Y - waypointVector.Y) > 50)
                                {
                                    if (crystalVector.Y < waypointVector.Y)
                                    {
                                        _crystal.Position = _crystal.Position + new Vector2(0, _travelSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                    }
                                    else if (crystalVector.Y > waypointVector.Y)
                                    {
                                        _crystal.Position = _crystal.Position - new Vector2(0, _travelSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                    }
                                }
                            }

                            Vector2 pedestalVector = _pedestal.Position;

                            // The same delivery as Search. It is checked every frame in state 1
                            // whatever the current waypoint is, so passing within 300 of the
                            // pedestal ends the route early.
                            if (Vector2.Distance(crystalVector, pedestalVector) < 300)
                            {
                                _crystalState = 2;

                                _crystal.Destroy(0);

                                _pedestal.GetComponent<TransformableComponent<Sprite>>().Target.TextureRegion = GameMain.Instance.ContentManager.GetObject(TileEnum.exit_pedestal)[1];

                                _pedestal.GetComponent<LightComponent>().IsActive = true;

                                SoundManager.PlaySFX(SFX.Coin);
                                SoundManager.PlaySFX(SFX.Portal_opening, _portal.Position);

                                ((ExitPortalAI)_portal.GetComponent<EntityUpdateAIComponent>().UpdateAI).IsOn = true;
                            }
                            break;

                        case 2:
                            // After delivery each channel grows by int(75 × ms / 1000) per frame,
                            // capped at 100. At 16 ms that is int(1.2) = 1, so going from 25 to
                            // 100 takes 75 frames.
                            Color color = _penumbra.AmbientColor;

                            int r = color.R + (int)(75 * gameTime.ElapsedGameTime.Milliseconds / 1000f);
                            int g = color.G + (int)(75 * gameTime.ElapsedGameTime.Milliseconds / 1000f);
                            int b = color.B + (int)(75 * gameTime.ElapsedGameTime.Milliseconds / 1000f);

                            if (r > 100)
                                r = 100;

                            if (g > 100)
                                g = 100;

                            if (b > 100)
                                b = 100;

                            _penumbra.AmbientColor = new Color(r, g, b);
                            break;
                    }

                    // The safe zone is built on the first Rush update at the crystal's position,
                    // with a 1500 × 1500 collision area and a light-green light of radius 900. The
                    // frame that creates it makes no player check.
                    if (_safeZoneCreated == false)
                    {
                        _safeZone = _entityComponentSystem.CreateEntity(_crystal.Position, 0);
                        _safeZone.AttachComponent(new CollisionComponent(new Size2(1500, 1500), noticesCollisions: true, checkRange: 1500));

                        _safeZoneCreated = true;

                        _safeZone.AttachComponent(new LightComponent(radius: 900, intensity: 1.1f, color: Color.LightGreen));
                    }
                    else
                    {
                        // From then on it follows the crystal every frame. While delivery is
                        // pending, GetHit(5, 0) is called on the player in every frame the player
                        // is outside the zone, so the hits repeat per frame rather than per
                        // second.
                        _safeZone.Position = _crystal.Position;

                        if (_safeZone.GetComponent<CollisionComponent>().IsColliding(_player.GetComponent<CollisionComponent>()) == false && _crystalState < 2)
                        {
                            _player.GetComponent<PlayerComponent>().GetHit(5, 0);
                        }
                    }
                    break;

                case MapType.Charge:
                    switch (_crystalState)
                    {
                        case 0:
                            // Charge begins dim, with a grey 50 tint and light radius 75. This is
                            // applied once, then the crystal moves on to floating.
                            _crystal.GetComponent<TransformableComponent<Sprite>>().Target.Color = new Color(50, 50, 50);
                            _crystal.GetComponent<LightComponent>().Radius = 75;

                            _crystalState = 1;
                            break;

                        case 1:
                            floatingCrystalUpdate(gameTime);

                            // Touching the crystal starts following. From here on, chargers and
                            // enemy triggers near it are checked every frame.
                            if (_player.GetComponent<CollisionComponent>().IsColliding(_crystal.GetComponent<CollisionComponent>()))
                            {
                                _targetWaypoint = searchForClosestWaypoint();

                                _crystalState = 2;

                                SoundManager.PlaySFX(SFX.Coin);
                            }
                            break;

                        case 2:
                            Vector2 crystalVector = _crystal.Position;
                            // The same follow point, dead zone and 550 px/s per-axis steps as in
                            // Search.
                            Vector2 followPosition = _player.Position + new Vector2(-50, -150);

                            if (Math.Abs(crystalVector.X - followPosition.X) < 50 && Math.Abs(crystalVector.Y - followPosition.Y) < 50)
                            {
                                floatingCrystalUpdate(gameTime);
                            }
                            else
                            {
                                if (Math.Abs(crystalVector.X - followPosition.X) > 50)
                                {
                                    if (crystalVector.X < followPosition.X)
                                    {
                                        _crystal.Position = _crystal.Position + new Vector2(550 * gameTime.ElapsedGameTime.Milliseconds / 1000f, 0);
                                    }
                                    else if (crystalVector.X > followPosition.X)
                                    {
                                        _crystal.Position = _crystal.Position - new Vector2(550 * gameTime.ElapsedGameTime.Milliseconds / 1000f, 0);
                                    }
                                }

                                if (Math.Abs(crystalVector.Y - followPosition.Y) > 50)
                                {
                                    if (crystalVector.Y < followPosition.Y)
                                    {
                                        _crystal.Position = _crystal.Position + new Vector2(0, 550 * gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                    }
                                    else if (crystalVector.Y > followPosition.Y)
                                    {
                                        _crystal.Position = _crystal.Position - new Vector2(0, 550 * gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                    }
                                }
                            }

                            Vector2 pedestalVector = _pedestal.Position;

                            // Delivery counts only at full power 3. Before that the crystal can
                            // sit next to the pedestal with no effect.
                            if (Vector2.Distance(crystalVector, pedestalVector) < 300 && _crystalPower == 3)
                            {
                                _crystalState = 4;

                                _crystal.Destroy(0);

                                _pedestal.GetComponent<TransformableComponent<Sprite>>().Target.TextureRegion = GameMain.Instance.ContentManager.GetObject(TileEnum.exit_pedestal)[1];

                                _pedestal.GetComponent<LightComponent>().IsActive = true;

                                SoundManager.PlaySFX(SFX.Coin);
                                SoundManager.PlaySFX(SFX.Portal_opening, _portal.Position);

                                ((ExitPortalAI)_portal.GetComponent<EntityUpdateAIComponent>().UpdateAI).IsOn = true;
                            }

                            // Any charger within 700 of the crystal sends it to state 3. If
                            // several qualify, the last one in list order becomes the target. A
                            // used charger is removed from this list, so each charger charges only
                            // once.
                            foreach (var crystalCharger in _entityManager.ChargingCrystals)
                            {
                                if (Vector2.Distance(crystalVector, crystalCharger.Position) < 700)
                                {
                                    _targetCrystal = crystalCharger;
                                    _crystalState = 3;
                                }
                            }

                            // Enemy portal triggers within 700 are switched on once the crystal's
                            // power has reached their Tier. Power 2, for example, wakes tier 1 and
                            // 2 triggers but leaves a tier 3 trigger idle. The IsActive check sets
                            // each trigger only once.
                            foreach (var enemyTrigger in _entityManager.PortalTriggers)
                            {
                                if (Vector2.Distance(crystalVector, enemyTrigger.Position) < 700)
                                {
                                    EnemyPortalAI portalAI = enemyTrigger.GetComponent<EntityUpdateAIComponent>().UpdateAI as EnemyPortalAI;

                                    if (_crystalPower >= portalAI.Tier && portalAI.IsActive == false)
                                    {
                                        portalAI.IsActive = true;
                                    }
                                }
                            }
                            break;

                        case 3:
                            // State 3 steps toward the charger at 550 px/s per axis, without
                            // following the player or bobbing.
                            if (Math.Abs(_crystal.Position.X - _targetCrystal.Position.X) > 50)
                            {
                                if (_crystal.Position.X < _targetCrystal.Position.X)
                                {
                                    _crystal.Position = _crystal.Position + new Vector2(550 * gameTime.ElapsedGameTime.Milliseconds / 1000f, 0);
                                }
                                else if (_crystal.Position.X > _targetCrystal.Position.X)
                                {
                                    _crystal.Position = _crystal.Position - new Vector2(550 * gameTime.ElapsedGameTime.Milliseconds / 1000f, 0);
                                }
                            }

                            if (Math.Abs(_crystal.Position.Y - _targetCrystal.Position.Y) > 50)
                            {
                                if (_crystal.Position.Y < _targetCrystal.Position.Y)
                                {
                                    _crystal.Position = _crystal.Position + new Vector2(0, 550 * gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                }
                                else if (_crystal.Position.Y > _targetCrystal.Position.Y)
                                {
                                    _crystal.Position = _crystal.Position - new Vector2(0, 550 * gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                }
                            }

                            // Inside 50 on both axes, frame milliseconds accumulate, and once the
                            // total passes 1000 one charge completes. At 16 ms per frame that
                            // takes 63 frames (1008 ms). The timer is reset only when a charge
                            // completes.
                            if (Math.Abs(_crystal.Position.X - _targetCrystal.Position.X) < 50 && Math.Abs(_crystal.Position.Y - _targetCrystal.Position.Y) < 50)
                            {
                                _chargingTimer += gameTime.ElapsedGameTime.Milliseconds;

                                if (_chargingTimer > 1000)
                                {
                                    // A completed charge consumes the charger, returns the crystal
                                    // to following the player, and refreshes its tint and light
                                    // for the new power level.
                                    _chargingTimer = 0;
                                    _crystalPower += 1;

                                    SoundManager.PlaySFX(SFX.Crystal_Destruction, _targetCrystal.Position);

                                    _entityManager.ChargingCrystals.Remove(_targetCrystal);
                                    _targetCrystal.Destroy(0);

                                    _crystalState = 2;

                                    // Tint, light radius and intensity step up with power:
                                    // 125/150/0.2, then 170/270/0.3, then 255/400/0.4. This is the
                                    // same table collectUpdateCrystalPower applies to the
                                    // pedestal.
                                    switch(_crystalPower)
                                    {
                                        case 1:
                                            _crystal.GetComponent<TransformableComponent<Sprite>>().Target.Color = new Color(125, 125, 125);
                                            _crystal.GetComponent<LightComponent>().Radius = 150;
                                            _crystal.GetComponent<LightComponent>().Intensity = 0.2f;
                                            break;
                                        case 2:
                                            _crystal.GetComponent<TransformableComponent<Sprite>>().Target.Color = new Color(170, 170, 170);
                                            _crystal.GetComponent<LightComponent>().Radius = 270;
                                            _crystal.GetComponent<LightComponent>().Intensity = 0.3f;
                                            break;
                                        case 3:
                                            _crystal.GetComponent<TransformableComponent<Sprite>>().Target.Color = new Color(255, 255, 255);
                                            _crystal.GetComponent<LightComponent>().Radius = 400;
                                            _crystal.GetComponent<LightComponent>().Intensity = 0.4f;
                                            break;
                                    }
                                }
                            }
                            break;
                    }
                    break;

                case MapType.Collect:
                    // On the first Collect update the pedestal shows its lit frame but dimmed
                    // (grey 50, light radius 125). Each delivery then brightens it through
                    // collectUpdateCrystalPower.
                    if (_pedestalPrepared == false)
                    {
                        _pedestalPrepared = true;

                        _pedestal.GetComponent<TransformableComponent<Sprite>>().Target.TextureRegion = GameMain.Instance.ContentManager.GetObject(TileEnum.exit_pedestal)[1];
                        _pedestal.GetComponent<TransformableComponent<Sprite>>().Target.Color = new Color(50, 50, 50);

                        _pedestal.GetComponent<LightComponent>().Radius = 125;
                        _pedestal.GetComponent<LightComponent>().IsActive = true;
                    }

                    // Each crystal runs its own state machine in the same frame, so they can be
                    // picked up, carried and delivered in any order.
                    switch (_crystalRedState)
                    {
                        case 0:
                            if (_player.GetComponent<CollisionComponent>().IsColliding(_crystalRed.GetComponent<CollisionComponent>()))
                            {
                                _crystalRedState = 1;

                                SoundManager.PlaySFX(SFX.Coin);
                            }
                            break;

                        case 1:
                            // Red follows 250 to the left of the player and 250 toward negative Y.
                            // Green and blue use other offsets so the three crystals don't stack.
                            followToPosition(_crystalRed, _player.Position + new Vector2(-250, -250), gameTime);

                            Vector2 pedestalVector = _pedestal.Position;

                            // Unlike the Search and Charge checks, followToPosition has already
                            // moved the crystal, so the distance uses its position after this
                            // frame's step.
                            if (Vector2.Distance(_crystalRed.Position, pedestalVector) < 300)
                            {
                                _crystalRedState = 2;
                                // Power counts deliveries, so whichever crystal arrives third
                                // opens the portal inside collectUpdateCrystalPower.
                                _crystalPower += 1;

                                _crystalRed.Destroy(0);
                                SoundManager.PlaySFX(SFX.Coin);

                                collectUpdateCrystalPower();
                            }

                            // While carried, red wakes tier 1 triggers within 700 of it, green
                            // tier 2 and blue tier 3, each trigger only once.
                            foreach (var enemyTrigger in _entityManager.PortalTriggers)
                            {
                                if (Vector2.Distance(_crystalRed.Position, enemyTrigger.Position) < 700)
                                {
                                    EnemyPortalAI portalAI = enemyTrigger.GetComponent<EntityUpdateAIComponent>().UpdateAI as EnemyPortalAI;

                                    if (portalAI.Tier == 1 && portalAI.IsActive == false)
                                    {
                                        portalAI.IsActive = true;
                                    }
                                }
                            }
                            break;
                    }

                    switch(_crystalGreenState)
                    {
                        case 0:
                            if (_player.GetComponent<CollisionComponent>().IsColliding(_crystalGreen.GetComponent<CollisionComponent>()))
                            {
                                _crystalGreenState = 1;

                                SoundManager.PlaySFX(SFX.Coin);
                            }
                            break;

                        case 1:
                            // Green follows 250 to the right of the player and 250 toward negative
                            // Y.
                            followToPosition(_crystalGreen, _player.Position + new Vector2(250, -250), gameTime);

                            Vector2 pedestalVector = _pedestal.Position;

                            if (Vector2.Distance(_crystalGreen.Position, pedestalVector) < 300)
                            {
                                _crystalGreenState = 2;
                                _crystalPower += 1;

                                _crystalGreen.Destroy(0);
                                SoundManager.PlaySFX(SFX.Coin);

                                collectUpdateCrystalPower();
                            }

                            foreach (var enemyTrigger in _entityManager.PortalTriggers)
                            {
                                if (Vector2.Distance(_crystalGreen.Position, enemyTrigger.Position) < 700)
                                {
                                    EnemyPortalAI portalAI = enemyTrigger.GetComponent<EntityUpdateAIComponent>().UpdateAI as EnemyPortalAI;

                                    if (portalAI.Tier == 2 && portalAI.IsActive == false)
                                    {
                                        portalAI.IsActive = true;
                                    }
                                }
                            }
                            break;
                    }

                    switch (_crystalBlueState)
                    {
                        case 0:
                            if (_player.GetComponent<CollisionComponent>().IsColliding(_crystalBlue.GetComponent<CollisionComponent>()))
                            {
                                _crystalBlueState = 1;

                                SoundManager.PlaySFX(SFX.Coin);
                            }
                            break;

                        case 1:
                            // Blue follows 300 toward positive Y from the player, on the opposite
                            // side from red and green.
                            followToPosition(_crystalBlue, _player.Position + new Vector2(0, 300), gameTime);

                            Vector2 pedestalVector = _pedestal.Position;

                            if (Vector2.Distance(_crystalBlue.Position, pedestalVector) < 300)
                            {
                                _crystalBlueState = 2;
                                _crystalPower += 1;

                                _crystalBlue.Destroy(0);
                                SoundManager.PlaySFX(SFX.Coin);

                                collectUpdateCrystalPower();
                            }

                            foreach (var enemyTrigger in _entityManager.PortalTriggers)
                            {
                                if (Vector2.Distance(_crystalBlue.Position, enemyTrigger.Position) < 700)
                                {
                                    EnemyPortalAI portalAI = enemyTrigger.GetComponent<EntityUpdateAIComponent>().UpdateAI as EnemyPortalAI;

                                    if (portalAI.Tier == 3 && portalAI.IsActive == false)
                                    {
                                        portalAI.IsActive = true;
                                    }
                                }
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Moves _crystal at 10 px/s along Y and flips direction once the timer reaches 2500 ms, so
        /// each half-cycle drifts about 25 px. The flag starts false, so the first half moves
        /// toward negative Y. The timer restarts at 0 instead of keeping the excess, so a
        /// half-cycle can run a frame past 2500 ms.
        /// </summary>
        private void floatingCrystalUpdate(GameTime gameTime)
        {
            _float_Timer += gameTime.ElapsedGameTime.Milliseconds;

            if (_float_Timer >= 2500)
            {
                _float_Timer = 0;
                _float_IsGoingUp = !_float_IsGoingUp;
            }

            if (_float_IsGoingUp)
            {
                _crystal.Position = _crystal.Position + new Vector2(0, 10 * gameTime.ElapsedGameTime.Milliseconds / 1000f);
            } 
            else
            {
                _crystal.Position = _crystal.Position - new Vector2(0, 10 * gameTime.ElapsedGameTime.Milliseconds / 1000f);
            }
        }

        /// <summary>
        /// Scans the manager's Waypoints linearly for the one nearest the crystal's current
        /// position. The strict &lt; keeps the earlier entry on a tie, and an empty list returns
        /// null.
        /// </summary>
        private Entity searchForClosestWaypoint()
        {
            Vector2 crystalVector = _crystal.Position;

            Entity entityWaypoint = null;
            float minDistance = float.MaxValue;

            foreach(var waypoint in _entityManager.Waypoints)
            {
                float distance = Vector2.Distance(crystalVector, waypoint.Position);

                if (distance < minDistance)
                {
                    minDistance = distance;
                    entityWaypoint = waypoint;
                }
            }

            return entityWaypoint;
        }

        /// <summary>
        /// The same per-axis chase as the inline follow in Search and Charge, at a fixed 550 px/s,
        /// but for any entity and toward any point. Inside the 50-pixel box it does nothing instead
        /// of bobbing.
        /// </summary>
        private void followToPosition(Entity entity, Vector2 position, GameTime gameTime)
        {
            Vector2 entityVector = entity.Position;
            Vector2 followPosition = position;

            // Within 50 on both axes the entity stays where it is this frame.
            if (Math.Abs(entityVector.X - followPosition.X) < 50 && Math.Abs(entityVector.Y - followPosition.Y) < 50)
            {
            }
            else
            {
                if (Math.Abs(entityVector.X - followPosition.X) > 50)
                {
                    if (entityVector.X < followPosition.X)
                    {
                        entity.Position = entity.Position + new Vector2(550 * gameTime.ElapsedGameTime.Milliseconds / 1000f, 0);
                    }
                    else if (entityVector.X > followPosition.X)
                    {
                        entity.Position = entity.Position - new Vector2(550 * gameTime.ElapsedGameTime.Milliseconds / 1000f, 0);
                    }
                }

                if (Math.Abs(entityVector.Y - followPosition.Y) > 50)
                {
                    if (entityVector.Y < followPosition.Y)
                    {
                        entity.Position = entity.Position + new Vector2(0, 550 * gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    }
                    else if (entityVector.Y > followPosition.Y)
                    {
                        entity.Position = entity.Position - new Vector2(0, 550 * gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    }
                }
            }
        }

        /// <summary>
        /// Called after each Collect delivery, with _crystalPower already incremented. A power
        /// outside 1 to 3 leaves the pedestal unchanged.
        /// </summary>
        private void collectUpdateCrystalPower()
        {
            switch (_crystalPower)
            {
                case 1:
                    _pedestal.GetComponent<TransformableComponent<Sprite>>().Target.Color = new Color(125, 125, 125);
                    _pedestal.GetComponent<LightComponent>().Radius = 150;
                    _pedestal.GetComponent<LightComponent>().Intensity = 0.2f;
                    break;
                case 2:
                    _pedestal.GetComponent<TransformableComponent<Sprite>>().Target.Color = new Color(170, 170, 170);
                    _pedestal.GetComponent<LightComponent>().Radius = 270;
                    _pedestal.GetComponent<LightComponent>().Intensity = 0.3f;
                    break;
                case 3:
                    _pedestal.GetComponent<TransformableComponent<Sprite>>().Target.Color = new Color(255, 255, 255);
                    _pedestal.GetComponent<LightComponent>().Radius = 400;
                    _pedestal.GetComponent<LightComponent>().Intensity = 0.4f;
                    break;
            }

            // Only the third delivery opens the portal. The pedestal texture is not touched here,
            // since it was switched to the lit frame during the Collect setup.
            if (_crystalPower == 3)
            {
                SoundManager.PlaySFX(SFX.Portal_opening, _portal.Position);

                ((ExitPortalAI)_portal.GetComponent<EntityUpdateAIComponent>().UpdateAI).IsOn = true;
            }
        }
    }
}
