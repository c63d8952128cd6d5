/*
 * Plays levels in the running game through the shared GameWindow fixture. Each test gets a fresh
 * copy of the Default save, starts a one-map session and waits out the opening cutscene. It then
 * sends real keys and clicks and reads the game's state on the game thread through OnGame,
 * reaching private fields by reflection with GameWindow.Field. Where a condition must hold on
 * every frame (the player pinned to a spot, an enemy held beside it) or a value must be watched
 * frame by frame, a test adds an EachUpdate component and removes it afterwards. The "game"
 * collection puts all tests on one window and one GameMain, so xUnit runs them one after another.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using MonoGame.Extended.Entities;
using Xunit;

namespace talvoVan.Tests
{
    /// <summary>
    /// Playing a level (job 7) and its info overlays (job 8), on a copy of the Default save that
    /// is deleted afterwards. Keys and clicks are held until the game has seen them, so a busy
    /// machine cannot swallow them.
    /// </summary>
    [Collection("game")]
    public class LevelTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the constructor copies Default.ini to this
        /// save and Dispose deletes it around every test.
        /// </summary>
        private const string Save = "LevelTest";
        private readonly GameWindow _game;

        /// <summary>Runs an action after every Update of the game (after the state's own).</summary>
        private class EachUpdate : GameComponent
        {
            private readonly Action _action;
            /// <summary>
            /// It runs only while it sits in GameMain.Instance.Components, and the tests add and
            /// remove it on the game thread so no frame sees half a change.
            /// </summary>
            public EachUpdate(Action action) : base(GameMain.Instance) { _action = action; }
            public override void Update(GameTime gameTime) => _action();
        }

        public LevelTests(GameWindow game)
        {
            _game = game;
            // Overwriting lets a file left behind by an aborted run be replaced instead of making
            // the copy throw.
            File.Copy("Content/Saves/Default.ini", "Content/Saves/" + Save + ".ini", true);
            _game.OnGame(() => PlayerData.LoadPlayerData(Save));
        }

        public void Dispose() => File.Delete("Content/Saves/" + Save + ".ini");

        private GameState Play(string map)
        {
            // Making the session and switching state in one OnGame call means no Update runs
            // between them with the new session but the old state.
            _game.OnGame(() =>
            {
                Session.MakeOneMapSession(map);
                GameWindow.Enter(States.game);
            });
            return AfterStartCutscene();
        }

        private GameState AfterStartCutscene()
        {
            // The cast holds only if the switch landed on the level's GameState; any other state
            // throws here and fails the test.
            GameState game = (GameState)_game.Current;
            // Both must hold: the player is no longer driven as a cutscene actor, and the cutscene
            // bars are fully hidden (the private _hidden flag). Until waits up to 600 frames, so a
            // stuck cutscene fails the test instead of hanging it.
            Until(() => !Player(game).GetComponent<PlayerComponent>().IsBeingActor
                && GameWindow.Field<bool>(CutsceneSystem.Instance, "_hidden"));
            // Keys go to the window under the pointer.
            _game.OnGame(() => Mouse.SetPosition(640, 360));
            return game;
        }

        private static Entity Player(GameState game) => game.EntityComponentSystem.GetEntity("Player");

        /// <summary>
        /// This is GameWindow.WaitFor with a message of its own: it polls the condition once per
        /// frame for at most 600 frames, then throws a TimeoutException.
        /// </summary>
        private void Until(Func<bool> condition) => _game.WaitFor(condition, "the game never got there");

        /// <summary>
        /// Overlap is decided by the two entities' CollisionComponents, so both must have one.
        /// </summary>
        private static bool Touch(Entity a, Entity b) =>
            a.GetComponent<CollisionComponent>().IsColliding(b.GetComponent<CollisionComponent>());

        private void Hold(string key, InputType input, int frames = 1) => _game.Key(key, frames);

        /// <summary>
        /// At is taken as a screen point in window pixels, not a world position.
        /// </summary>
        private void Click(Vector2 at) => _game.Click(at.X, at.Y);

        [Fact]
        public void WalkingJumpingAndAttackingWorkThroughKeysAndMouse()
        {
            GameState game = Play("MinesSearch01");
            Entity player = _game.OnGame(() => Player(game));
            PhysicsComponent physics = _game.OnGame(() => player.GetComponent<PhysicsComponent>());
            Vector2 start = _game.OnGame(() => player.Position);

            // Ten frames with the key down must carry the player more than 50 units right of where
            // it started.
            Hold("d", InputType.Right, 10);
            Assert.True(_game.OnGame(() => player.Position.X) > start.X + 50);

            float top = start.Y;
            // Y grows downward, so the smallest Y seen is the top of the jump; the lambda writes
            // the captured local on every update.
            var watch = new EachUpdate(() => top = Math.Min(top, player.Position.Y));
            _game.OnGame(() => GameMain.Instance.Components.Add(watch));
            Hold("space", InputType.Jump);
            Until(() => physics.IsOnGround);
            _game.OnGame(() => GameMain.Instance.Components.Remove(watch));
            // The rise is start.Y minus the peak; with a peak at start.Y - 200, for example, 200 >
            // 128 passes.
            Assert.True(start.Y - top > 128, "the jump rose " + (start.Y - top));
            // Exact float equality: the landing must put the body back at the very height it left
            // from.
            Assert.Equal(start.Y, _game.OnGame(() => player.Position.Y));

            // Facing right after the walk, the stick's slash hits the rat held just right of the player.
            EnemyComponent rat = _game.OnGame(() => game.EntityComponentSystem.GetEntity("Rat 48 14").GetComponent<EnemyComponent>());
            // Re-placing the rat on every update keeps it from walking away between the click and
            // the hit.
            var hold = new EachUpdate(() => rat.Position = player.Position + new Vector2(120, 70));
            _game.OnGame(() => GameMain.Instance.Components.Add(hold));
            // The rat's world position goes through the camera to get the screen point the click
            // must land on.
            Click(_game.OnGame(() => game.Camera.WorldToScreen(rat.Position)));
            Until(() => rat.HP < rat.MaxHP);
            _game.OnGame(() => GameMain.Instance.Components.Remove(hold));
        }

        [Fact]
        public void DeliveringTheCrystalOpensThePortalThatLeadsToTheWorldMapWithTheNextTilesUnlocked()
        {
            _game.OnGame(() =>
            {
                Session.MakeOneMapSession("Lobby");
                Session.Instance.World = World.Mine;
                GameWindow.Enter(States.world_map);
            });
            WorldMapState worldMap = (WorldMapState)_game.Current;
            // A fixed screen point on the world map; the assert below expects it to have started
            // MinesSearch01.
            Click(new Vector2(440, 600));
            GameState game = AfterStartCutscene();
            Assert.Equal("MinesSearch01", _game.OnGame(() => Session.Instance.CurrentMap.FileName));

            // The crystal, put by the pedestal, follows the player who touches it there.
            Entity player = _game.OnGame(() => Player(game));
            Entity portal = _game.OnGame(() => game.EntityComponentSystem.GetEntity("ExitPortal"));
            _game.OnGame(() =>
            {
                // The crystal goes 200 right of the pedestal and 50 above it, and the player 200
                // right at the pedestal's height, so the player touches the crystal next to the
                // pedestal.
                Vector2 pedestal = game.EntityComponentSystem.GetEntity("ExitPedestal").Position;
                game.EntityComponentSystem.GetEntity("ExitCrystal").Position = pedestal + new Vector2(200, -50);
                player.Position = pedestal + new Vector2(200, 0);
            });
            // The portal's update AI switches IsOn once the crystal has been delivered.
            Until(() => ((ExitPortalAI)portal.GetComponent<EntityUpdateAIComponent>().UpdateAI).IsOn);

            _game.OnGame(() => player.Position = portal.Position);
            Until(() => Touch(player, portal));
            // The Action key is pressed only after Touch is true, so the game reads it while the
            // player stands in the portal.
            Hold("f", InputType.Action);
            Until(() => GameWindow.Field<MenuState>(game, "_menuState") == MenuState.level_finished);
            // A fixed screen point clicked on the level-finished menu; the test then expects the
            // world map again.
            Click(new Vector2(640, 500));

            // Same reference: leaving the level returns to the world map state object entered
            // earlier, not to a new one.
            Assert.Same(worldMap, _game.Current);
            List<MapTile> tiles = GameWindow.Field<List<MapTile>>(worldMap, "_mapTiles");
            // The tile may be marked some frames after the switch, so it is awaited before the
            // asserts.
            _game.WaitFor(() => tiles[0].IsFinished, "the finished level's tile was not marked");
            // The finished first tile is no longer available, its next two are unlocked, and the
            // fourth stays locked.
            Assert.True(tiles[0].IsFinished && !tiles[0].IsAvailable);
            Assert.True(tiles[1].IsAvailable && tiles[2].IsAvailable);
            Assert.False(tiles[3].IsAvailable);
        }

        [Fact]
        public void CAndIShowTheMapInformationAndTheWeaponCard()
        {
            GameState game = Play("MinesSearch01");
            MapInformationSystem info = GameWindow.Field<MapInformationSystem>(game, "_mapInformationSystem");

            Hold("c", InputType.MapInfo);
            // The first press of c must show the info overlay, and the second press must hide it
            // again.
            Assert.True(_game.OnGame(() => GameWindow.Field<bool>(info, "_isVisible")));
            // The objective shown is the language pack's text for this key, so the comparison
            // holds in any loaded language.
            Assert.Equal(LanguagePack.Instance["target_findgemtoopenexit"], GameWindow.Field<string>(info, "_target"));
            Hold("c", InputType.MapInfo);
            Assert.False(_game.OnGame(() => GameWindow.Field<bool>(info, "_isVisible")));

            Hold("i", InputType.WeaponInfo);
            // Pressing i opens the weapon card as a menu state, and pressing it again sets the
            // menu back to off.
            Assert.Equal(MenuState.weapon_info, _game.OnGame(() => GameWindow.Field<MenuState>(game, "_menuState")));
            Assert.Equal(LanguagePack.Instance["Stick"], GameWindow.Field<WeaponInfoSystem>(game, "_weaponInfoSystem").WeaponName);
            Hold("i", InputType.WeaponInfo);
            Assert.Equal(MenuState.off, _game.OnGame(() => GameWindow.Field<MenuState>(game, "_menuState")));
        }

        [Fact]
        public void AFallingBodyLandsOnTheSolidTileAndStops()
        {
            GameState game = Play("MinesSearch01");
            Entity player = _game.OnGame(() => Player(game));
            PhysicsComponent physics = _game.OnGame(() => player.GetComponent<PhysicsComponent>());
            // The player stands on floor 15 (top at y 1920); its body is 192 high.
            float lowest = 0;
            // Y grows downward, so the largest Y seen is the lowest point the body reached while
            // falling.
            var watch = new EachUpdate(() => lowest = Math.Max(lowest, player.Position.Y));
            // Lifting the player and adding the watch in one call lets the watch see every frame
            // of the fall.
            _game.OnGame(() => { player.Position -= new Vector2(0, 400); GameMain.Instance.Components.Add(watch); });
            Until(() => physics.IsOnGround);
            // The body's position is its centre: half of 192 is 96, so resting on a floor top at
            // 1920 puts it at 1824.
            _game.WaitFor(() => player.Position.Y == 1920 - 96 && physics.VelocityY == 0, "the body did not come to rest on the tile");
            // Ten more frames show that the rest holds, not just that it was passed through once.
            _game.Frames(10);
            _game.OnGame(() => GameMain.Instance.Components.Remove(watch));

            Assert.Equal(1920 - 96, _game.OnGame(() => player.Position.Y));
            // If lowest had ever gone above 1824, the body would have sunk into the tile for at
            // least one frame before being pushed back.
            Assert.Equal(1920 - 96, lowest);
            Assert.Equal(0, _game.OnGame(() => physics.VelocityY));
        }

        [Fact]
        public void AHitLowersHPOnceAndNotAgainWhileInvulnerable()
        {
            GameState game = Play("MinesSearch01");
            Entity player = _game.OnGame(() => Player(game));
            PlayerComponent hero = _game.OnGame(() => player.GetComponent<PlayerComponent>());
            Entity rat = _game.OnGame(() => game.EntityComponentSystem.GetEntity("Rat 48 14"));

            // Kept on the rat every update; each HP change is logged with its update number.
            var drops = new List<int>();
            int updates = 0, hp = 0;
            var watch = new EachUpdate(() =>
            {
                updates++;
                // HP changes are logged rather than only drops, so any change counts and its
                // update number is kept.
                if (hero.HP != hp) { drops.Add(updates); hp = hero.HP; }
                // Pinning the player onto the rat keeps the two in contact on every update, so a
                // hit is possible at any frame.
                player.Position = rat.Position;
            });
            // Hp takes the current HP in the same call that adds the watch, so the first logged
            // change is a real hit and not the 0 it started from.
            _game.OnGame(() => { hp = hero.HP; GameMain.Instance.Components.Add(watch); });
            Until(() => drops.Count == 2);
            _game.OnGame(() => GameMain.Instance.Components.Remove(watch));

            // 1500 ms of invulnerability are 90 updates of 1/60 s.
            Assert.True(drops[1] - drops[0] >= 90, "hit again after " + (drops[1] - drops[0]) + " updates");
        }

        [Fact]
        public void AChestWithoutItsKeyStaysShut()
        {
            GameState game = Play("MinesSearch01");
            PlayerComponent hero = _game.OnGame(() => Player(game).GetComponent<PlayerComponent>());
            ChestComponent chest = _game.OnGame(() =>
            {
                hero.GoldKeys = 0;
                // The chest is made while no keys are held, so the first press of f finds the
                // player without one.
                return game.EntityFactory.ObjectFactory.CreateChest(38, 14, true).GetComponent<ChestComponent>();
            });
            // Waits until the player's collision box overlaps the new chest, so the Action key
            // reaches it.
            Until(() => Touch(Player(game), chest.Entity));

            Hold("f", InputType.Action);
            Assert.False(_game.OnGame(() => chest.IsOpened));

            _game.OnGame(() => hero.GoldKeys = 1);
            Hold("f", InputType.Action);
            Assert.True(_game.OnGame(() => chest.IsOpened));
            // The key is spent on opening: one key before, none after.
            Assert.Equal(0, _game.OnGame(() => hero.GoldKeys));
        }

        [Fact]
        public void WithoutBombsOrPotionsFiveAndFourDoNothing()
        {
            GameState game = Play("MinesSearch01");
            PlayerComponent hero = _game.OnGame(() => Player(game).GetComponent<PlayerComponent>());
            Func<int> projectiles = () => EntityRangeSystem.Instance.GetComponents<ProjectileComponent>(true).Count;
            // HP starts at 50 so that a potion's effect shows as a change that can be measured.
            _game.OnGame(() => { hero.Bombs = 0; hero.Potions = 0; hero.HP = 50; });

            Hold("5", InputType.ItemFive);
            Hold("4", InputType.ItemFour);
            Assert.Equal(0, _game.OnGame(projectiles));
            Assert.Equal(50, _game.OnGame(() => hero.HP));

            _game.OnGame(() => { hero.Bombs = 1; hero.Potions = 1; });
            Hold("5", InputType.ItemFive);
            Hold("4", InputType.ItemFour);
            Assert.Equal(1, _game.OnGame(projectiles));
            // One potion heals 25: from 50 to 75.
            Assert.Equal(75, _game.OnGame(() => hero.HP));
            // Each of the two items was used up.
            Assert.Equal(0, _game.OnGame(() => hero.Bombs + hero.Potions));
        }

        [Fact]
        public void AnInstantFadeOutStepEndsAndACutscenePlayedWhileTheBarsHidePlaysThrough()
        {
            GameState game = Play("MinesSearch01");
            Entity player = _game.OnGame(() => Player(game));
            Cutscene blackOut = _game.OnGame(() =>
            {
                var cutscene = new Cutscene();
                cutscene.Actors.Add(player);
                // A 1500 ms wait followed by an instant fade-out step; the cutscene finishing
                // shows that the instant step ends.
                cutscene.AddAction(new CutsceneActionWait(1500));
                cutscene.AddAction(new CutsceneActionInstantFadeOut());
                cutscene.Play();
                return cutscene;
            });
            Until(() => blackOut.IsFinished);

            // The second cutscene starts while the bars are hiding (the private _hiding flag). It
            // must still play through and give control back to the player.
            Until(() => GameWindow.Field<bool>(CutsceneSystem.Instance, "_hiding"));
            Cutscene fadeIn = _game.OnGame(() =>
            {
                var cutscene = new Cutscene();
                cutscene.Actors.Add(player);
                cutscene.AddAction(new CutsceneActionFadeIn(1500));
                cutscene.Play();
                return cutscene;
            });
            Until(() => fadeIn.IsFinished && !player.GetComponent<PlayerComponent>().IsBeingActor);
        }

        [Fact]
        public void ATalkingDwarfThatSpotsThePlayerAsItsTalkRunsOutHandsThePlayerToItsPartner()
        {
            GameState game = Play("MinesSearch01");
            var (talker, partner, player) = _game.OnGame(() =>
            {
                Entity hero = Player(game);
                // Each dwarf is placed dx units beside the player on the same line and turned to
                // face right; with dx negative it stands to the left, facing the player.
                DwarfAI Dwarf(float dx)
                {
                    Entity dwarf = game.EntityFactory.CreateEnemyTile(0, 0, TileEnum.dwarf_soldier);
                    dwarf.Position = hero.Position + new Vector2(dx, 0);
                    dwarf.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft = false;
                    return (DwarfAI)dwarf.GetComponent<EnemyComponent>().AI;
                }
                DwarfAI first = Dwarf(-300), second = Dwarf(-500);
                // The two are made talk partners of each other, with the first already 9500 ms
                // into the talk.
                first.IsInTalk = second.IsInTalk = true;
                first.TalkDwarf = second.Owner;
                second.TalkDwarf = first.Owner;
                first.TalkTime = 9500;
                // The talk's last 600 ms: the look ahead finds the player.
                first.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(600)));
                return (first, second, hero);
            });
            // After the talk ends, neither dwarf is in talk, the first has no partner, and the
            // partner now targets the player.
            Assert.False(talker.IsInTalk || partner.IsInTalk);
            Assert.Null(talker.TalkDwarf);
            Assert.Same(player, partner.Target);
        }

        private ExitPortalAI Portal(GameState game) => _game.OnGame(() =>
            (ExitPortalAI)game.EntityComponentSystem.GetEntity("ExitPortal").GetComponent<EntityUpdateAIComponent>().UpdateAI);

        [Fact]
        public void OnARushMapWithNoWaypointsLeftTheCrystalTravelsToThePedestalAndOpensThePortal()
        {
            GameState game = Play("MinesRush01");
            Entity player = _game.OnGame(() => Player(game));
            Entity crystal = _game.OnGame(() => game.EntityComponentSystem.GetEntity("ExitCrystal"));
            // Clearing the waypoints leaves the crystal with none left to visit.
            _game.OnGame(() => GameWindow.Field<EntityManager>(game, "_entityManager").Waypoints.Clear());

            // The player touches the crystal and keeps inside its safe zone.
            var follow = new EachUpdate(() => player.Position = crystal.Position);
            _game.OnGame(() => GameMain.Instance.Components.Add(follow));
            ExitPortalAI portal = Portal(game);
            Until(() => portal.IsOn);
            _game.OnGame(() => GameMain.Instance.Components.Remove(follow));
        }

        [Fact]
        public void OnAChargeMapTheCrystalChargedAtThreeChargersOpensThePortalAndStaysOnThePedestal()
        {
            GameState game = Play("MinesCharge01");
            Entity player = _game.OnGame(() => Player(game));
            Entity crystal = _game.OnGame(() => game.EntityComponentSystem.GetEntity("ExitCrystal"));
            // The chargers are sorted by X, so the crystal is led to them from left to right.
            List<Entity> chargers = _game.OnGame(() =>
                GameWindow.Field<EntityManager>(game, "_entityManager").ChargingCrystals.OrderBy(c => c.Position.X).ToList());
            Vector2 at = _game.OnGame(() => crystal.Position);
            // The lambda captures at, so each new value given to at below moves the player. HP is
            // reset to 100 on every update so that enemies cannot end the run.
            var stand = new EachUpdate(() => { player.Position = at; player.GetComponent<PlayerComponent>().HP = 100; });
            _game.OnGame(() => GameMain.Instance.Components.Add(stand));

            // The crystal follows the player to each charger in turn, and is charged there.
            _game.Frames(5);
            foreach (Entity charger in chargers)
            {
                at = _game.OnGame(() => charger.Position);
                // A charger leaves the ChargingCrystals list once the crystal is charged there,
                // and only then is the player moved on to the next.
                Until(() => !GameWindow.Field<EntityManager>(game, "_entityManager").ChargingCrystals.Contains(charger));
            }
            at = _game.OnGame(() => game.EntityComponentSystem.GetEntity("ExitPedestal").Position);
            ExitPortalAI portal = Portal(game);
            Until(() => portal.IsOn);

            // The player stays pinned on the pedestal for 60 more frames; the crystal must not
            // move in that time, which shows it no longer follows the player.
            Vector2 delivered = _game.OnGame(() => crystal.Position);
            _game.Frames(60);
            _game.OnGame(() => GameMain.Instance.Components.Remove(stand));
            Assert.Equal(delivered, _game.OnGame(() => crystal.Position));
        }
    }
}
