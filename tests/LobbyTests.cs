using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using talvoVan.UI;
using Xunit;

namespace talvoVan.Tests
{
    /// <summary>
    /// The lobby shop, the world map, the boss's cash-out and the pause menu and death, played as the
    /// program joins them, with a test character whose save is deleted at the end of each test.
    /// </summary>
    [Collection("game")]
    public class LobbyTests : IDisposable
    {
        private const string Save = "Content/Saves/LobbyTest.ini";
        private readonly GameWindow _game;

        public LobbyTests(GameWindow game) { _game = game; }

        public void Dispose()
        {
            _game.OnGame(() => GameMain.Instance.StateManager.DeinitializeAndChangeState(States.main_menu, true));
            File.Delete(Save);
        }

        /// <summary>Writes the test character (the Default save, a visit to the Lobby behind it) and
        /// starts it as the main menu does: the save loaded, then the Lobby.</summary>
        private GameState StartLobby(int coins = 1000)
        {
            WriteSave(coins);
            _game.OnGame(() =>
            {
                PlayerData.LoadPlayerData("LobbyTest");
                Session.MakeOneMapSession("Lobby");
                GameMain.Instance.StateManager.DeinitializeAndChangeState(States.game, true);
            });
            WaitNoCutscene();
            return (GameState)_game.Current;
        }

        private static void WriteSave(int coins) => File.WriteAllText(Save, File.ReadAllText("Content/Saves/Default.ini")
            .Replace("Name = Default", "Name = LobbyTest").Replace("Coins = 1000", "Coins = " + coins) + "Lobby_firstTime = True\n");

        /// <summary>The test character's save loaded and the mines' world map opened, as the main
        /// menu and then the lobby's portal do.</summary>
        private State StartWorldMap()
        {
            WriteSave(1000);
            _game.OnGame(() =>
            {
                PlayerData.LoadPlayerData("LobbyTest");
                Session.MakeOneMapSession("Lobby");
                Session.Instance.World = World.Mine;
                GameMain.Instance.StateManager.DeinitializeAndChangeState(States.world_map, true);
            });
            return _game.Current;
        }

        /// <summary>The test character's save loaded and a level started, as a world map tile does.</summary>
        private GameState StartLevel(string map)
        {
            WriteSave(1000);
            _game.OnGame(() =>
            {
                PlayerData.LoadPlayerData("LobbyTest");
                Session.MakeOneMapSession(map);
                GameWindow.Enter(States.game);
            });
            WaitNoCutscene();
            return (GameState)_game.Current;
        }

        /// <summary>Until the cutscene is over and its bars are gone.</summary>
        private void WaitNoCutscene() => Wait(() => CutsceneSystem.Instance.Cutscene == null
            && GameWindow.Field<bool>(CutsceneSystem.Instance, "_hidden"));

        private void Wait(Func<bool> done)
        {
            for (int i = 0; i < 300 && !_game.OnGame(done); i++) _game.Frames(5);
            Assert.True(_game.OnGame(done));
        }

        /// <summary>Puts the player on the named entity, until the collision thread sees them touch,
        /// or until what the touch brings about (a trigger's cutscene can move the player off it).</summary>
        private void PlacePlayerAt(GameState state, string name, Func<bool> until = null)
        {
            Entity player = _game.OnGame(() => state.EntityComponentSystem.GetEntity("Player"));
            Entity target = _game.OnGame(() => state.EntityComponentSystem.GetEntity(name));
            _game.OnGame(() => player.Position = target.Position);
            Wait(until ?? (() => player.GetComponent<CollisionComponent>().IsColliding(target.GetComponent<CollisionComponent>())));
        }

        private void Press(string key, InputType input) => _game.Key(key);

        private void Click(int x, int y) => _game.Click(x, y);

        private List<string> Texts() => _game.OnGame(() => GameWindow.Field<IList>(TextInWorldSystem.Instance, "_list")
            .Cast<TextInWorldObject>().Select(t => t.Text).ToList());

        /// <summary>The save file, read on the game's thread, which writes it.</summary>
        private string Saved() => _game.OnGame(() => File.ReadAllText(Save));

        private static string Menu(GameState state) => GameWindow.Field<object>(state, "_menuState").ToString();

        private static List<MapTile> Tiles(State worldMap) => GameWindow.Field<List<MapTile>>(worldMap, "_mapTiles");

        [Fact]
        public void ShopPedestalQuotesOnTheFirstFAndBuysOnTheSecondAtRisingTiers()
        {
            GameState lobby = StartLobby(3000);
            PlacePlayerAt(lobby, "Shop Pedestal 47 8");

            Press("f", InputType.Action);
            Assert.Contains("Health potion tier 0\nCost: 1000\nPress F to buy", Texts());
            Assert.Contains("Coins = 3000", Saved());

            Press("f", InputType.Action);
            string saved = Saved();
            Assert.Contains("Coins = 2000", saved);
            Assert.Contains("ShopPotions = 1", saved);

            Press("f", InputType.Action);
            Assert.Contains("Health potion tier 1\nCost: 2000\nPress F to buy", Texts());
        }

        [Fact]
        public void ShopRefusesWithATextWhenCoinsAreTooFewOrTheWeaponIsLocked()
        {
            GameState lobby = StartLobby();
            PlacePlayerAt(lobby, "Shop Pedestal 51 8");
            Press("f", InputType.Action);
            Press("f", InputType.Action);
            Assert.Contains("Silver key tier 0\nCost: 5000\nNot enough coins", Texts());
            string saved = Saved();
            Assert.Contains("Coins = 1000", saved);
            Assert.Contains("ShopSilverKeys = 0", saved);

            PlacePlayerAt(lobby, "Shop Pedestal 8 16");
            Press("f", InputType.Action);
            Assert.Contains("Pick this weapon up in a level to unlock it", Texts());
            Assert.DoesNotContain("Iron_sword_bought", Saved());
        }

        [Fact]
        public void LobbyPortalOpensTheWorldMapWhoseTilesShowTheirGoalAndPlayOnClick()
        {
            GameState lobby = StartLobby();
            PlacePlayerAt(lobby, "Portal 18");
            Press("f", InputType.Action);
            Wait(() => GameWindow.Field<State>(GameMain.Instance.StateManager, "currentState") is WorldMapState);
            State worldMap = _game.Current;

            _game.OnGame(() => Mouse.SetPosition(440, 600));
            const string goal = "Find the crystal and bring\nit to the exit pedestal";
            _game.WaitFor(() => GameWindow.Field<string>(worldMap, "_mapTarget") == goal, "hovering the tile showed no goal");

            Click(440, 600);
            Assert.IsType<GameState>(_game.Current);
            Assert.Equal("MinesSearch01", _game.OnGame(() => Session.Instance.CurrentMap.FileName));
        }

        [Fact]
        public void LockedAndFinishedTilesIgnoreClicks()
        {
            State worldMap = StartWorldMap();

            Click(393, 520);
            Assert.Same(worldMap, _game.Current);

            Click(440, 600);
            Assert.IsType<GameState>(_game.Current);
            // What the level's exit portal and its Continue button do.
            _game.OnGame(() =>
            {
                Session.Instance.MapFinished = true;
                GameMain.Instance.StateManager.SetState(States.world_map);
            });
            _game.WaitFor(() => Tiles(worldMap)[0].IsFinished && Tiles(worldMap)[1].IsAvailable, "the finished level's tiles were not updated");

            Click(440, 600);
            Assert.Same(worldMap, _game.Current);
        }

        /// <summary>Records the flight of each bomb the mage throws as it is made.</summary>
        private class BombThrows : ComponentSystem
        {
            public readonly List<Vector2> Velocities = new List<Vector2>();
            protected override void OnComponentAttached(EntityComponent component)
            {
                if (component is ProjectileComponent bomb && bomb.Projectile == Projectile.Bomb && bomb.IsEnemy)
                {
                    PhysicsComponent physics = bomb.Entity.GetComponent<PhysicsComponent>();
                    Velocities.Add(new Vector2(physics.VelocityX, physics.VelocityY));
                }
            }
        }

        /// <summary>Makes the mage's AI start the named attack next: its cooldown is over, the others' just began.</summary>
        private static void StartAttack(AI mage, string attack)
        {
            mage.CurrentAction?.StopAction();
            foreach (string name in new[] { "_boltsAction", "_jumpAction", "_bombsAction" })
                typeof(AIAction).GetField("_cooldownTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(GameWindow.Field<AIAction>(mage, name), name == attack ? 1000000 : 0);
        }

        [Fact]
        public void BossAtZeroHPOpensThePortalAndTheFinishedWorldIsCashedOutIntoTheSave()
        {
            State worldMap = StartWorldMap();
            _game.OnGame(() => Tiles(worldMap)[7].IsAvailable = true);
            Click(393, 360);
            Assert.Equal("TheMage", _game.OnGame(() => Session.Instance.CurrentMap.FileName));
            GameState boss = (GameState)_game.Current;
            WaitNoCutscene();

            // The trigger at the arena's doorway plays the mage's cutscene.
            object mage = _game.OnGame(() => GameWindow.Field<object>(boss, "_mapMechanics"));
            PlacePlayerAt(boss, "Trigger 33 15", () => GameWindow.Field<Entity>(mage, "_upperLaser") != null);
            EnemyComponent theMage = _game.OnGame(() => GameWindow.Field<Entity>(mage, "_mage").GetComponent<EnemyComponent>());
            Wait(() => !theMage.AI.IsBeingActor);

            // Facing right, the mage throws his three bombs up and to the right, as he throws them up and to the left.
            var throws = new BombThrows();
            _game.OnGame(() =>
            {
                boss.EntityComponentSystem.RegisterSystem(throws);
                theMage.Entity.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft = false;
                StartAttack(theMage.AI, "_bombsAction");
            });
            Wait(() => throws.Velocities.Count == 3);
            Assert.All(throws.Velocities, v => Assert.True(v.X > 0 && v.Y < 0, "a bomb thrown at " + v));

            // Killed while he gets ready to leap, he dies, and the portal opens.
            _game.OnGame(() => StartAttack(theMage.AI, "_jumpAction"));
            Wait(() => theMage.AI.CurrentAction == GameWindow.Field<AIAction>(theMage.AI, "_jumpAction"));
            _game.OnGame(() => theMage.GetHit(theMage.HP, 0, false));
            ExitPortalAI portal = _game.OnGame(() => (ExitPortalAI)boss.EntityComponentSystem.GetEntity("ExitPortal")
                .GetComponent<EntityUpdateAIComponent>().UpdateAI);
            Wait(() => portal.IsOn);

            PlacePlayerAt(boss, "ExitPortal");
            Press("f", InputType.Action);
            Wait(() => Menu(boss) == "level_finished");
            Click(640, 500);
            Assert.Same(worldMap, _game.Current);

            // Stick 0, a potion 100, a bomb 50, three silver keys 300 and a gold key 250 go into the bag.
            TextButton cont = _game.OnGame(() => GameWindow.Field<TextButton>(worldMap, "_continueButton"));
            Wait(() => cont.IsActive);
            Assert.Contains("Coins = 1700", Saved());

            Click(640, 500);
            Assert.Equal("Lobby", _game.OnGame(() => Session.Instance.CurrentMap.FileName));
        }

        [Fact]
        public void EscMenuReturnsLeavesToTheLobbyThroughDeathAndQuitsToTheMainMenu()
        {
            GameState level = StartLevel("MinesRush01");

            Press("Escape", InputType.Menu);
            Assert.Equal("menu", Menu(level));
            Click(640, 260);
            Assert.Equal("off", Menu(level));

            Press("Escape", InputType.Menu);
            Click(640, 360);
            Assert.Equal("menu_return_to_lobby", Menu(level));
            Click(710, 460);
            Assert.Equal("menu", Menu(level));
            Click(640, 360);
            Click(570, 460);
            Wait(() => Menu(level) == "game_over");
            TextButton cont = _game.OnGame(() => GameWindow.Field<TextButton>(level, "_continueButton"));
            Wait(() => cont.IsActive);
            Click(640, 500);
            Assert.Equal("Lobby", _game.OnGame(() => Session.Instance.CurrentMap.FileName));

            GameState lobby = (GameState)_game.Current;
            WaitNoCutscene();
            Press("Escape", InputType.Menu);
            Click(640, 460);
            Assert.Equal("menu_quit", Menu(lobby));
            Click(570, 460);
            Assert.IsType<MainMenuState>(_game.Current);
        }

        [Fact]
        public void DeathMovesTheCarriedCoinsToTheSave()
        {
            GameState level = StartLevel("MinesRush01");
            _game.OnGame(() =>
            {
                PlayerComponent player = level.EntityComponentSystem.GetEntity("Player").GetComponent<PlayerComponent>();
                player.Money = 250;
                player.GetHit(player.HP, 0);
            });
            // Before the game-over screen: the weapon card key, then Esc, return to the lobby, Yes.
            Wait(() => level.EntityComponentSystem.GetEntity("Player") == null);
            Press("i", InputType.WeaponInfo);
            Press("Escape", InputType.Menu);
            Click(640, 360);
            Assert.Equal("menu_return_to_lobby", Menu(level));
            Click(570, 460);
            Wait(() => Menu(level) == "game_over");
            TextButton cont = _game.OnGame(() => GameWindow.Field<TextButton>(level, "_continueButton"));
            Wait(() => cont.IsActive);
            Assert.Contains("Coins = 1250", Saved());
        }
    }
}
