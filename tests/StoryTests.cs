/*
 * Checks, through xunit, that key presses and level triggers move the running game between its
 * screens and maps: title to Tutorial, thank-you back to Tutorial, the test screen, and Tutorial
 * through KingCutscene to the Lobby. Each test sets up state inside OnGame calls and reads results
 * back the same way, so game objects are read and changed on the game's thread. Private fields of
 * the state manager, states and map mechanics are read by name through GameWindow.Field. The
 * tutorial test copies the Default save first and writes it back and reloads it in a finally
 * block, so later tests start from the same save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using Xunit;

namespace talvoVan.Tests
{
    /// <summary>
    /// Being in the "game" collection keeps these tests from running in parallel with other tests
    /// of that collection, since all of them change the same static GameMain.Instance and
    /// Session.Instance.
    /// </summary>
    [Collection("game")]
    public class StoryTests
    {
        private readonly GameWindow _game;
        public StoryTests(GameWindow game) { _game = game; }

        /// <summary>The current state, read on the game's thread.</summary>
        private static State CurrentState() => GameWindow.Field<State>(GameMain.Instance.StateManager, "currentState");

        /// <summary>
        /// The cast throws InvalidCastException if the current state is not a GameState, so call
        /// this only after entering a level.
        /// </summary>
        private Entity Entity(string name) =>
            _game.OnGame(() => ((GameState)CurrentState()).EntityComponentSystem.GetEntity(name));

        private string MapName => _game.OnGame(() => Session.Instance.CurrentMap.FileName);

        /// <summary>Runs the game's own update in 50 ms steps until the session is on the map.</summary>
        private void UpdateUntilMap(string map) => _game.OnGame(() =>
        {
            // Each update advances 50 ms, and the loop stops after at most 6000 updates (300 s of
            // game time); if the map is never reached it returns quietly and the caller's
            // Assert.Equal reports the failure.
            GameTime step = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(50));
            for (int i = 0; i < 6000 && Session.Instance.CurrentMap.FileName != map; i++)
                GameMain.Instance.StateManager.Update(step);
        });

        [Fact]
        public void TitleScreenFStartsTheTutorial()
        {
            _game.OnGame(() =>
            {
                // As at the program's start: the save is loaded and no level has run yet.
                PlayerData.LoadPlayerData("Default");
                // The game state is taken from the manager's private list because it must be reset
                // before the title screen is entered.
                State game = GameWindow.Field<List<State>>(GameMain.Instance.StateManager, "states")
                    .First(s => s.StateEnum == States.game);
                // Without this reset, an earlier test's level could still be initialized, and F
                // would not start from an uninitialized game state as at program start.
                if (game.Initialized) game.Deinitialize();
                game.Initialized = false;
                GameWindow.Enter(States.start_screen);
            });
            Assert.IsType<StartScreen>(_game.Current);

            // Board 21 16 is looked up to show that the Tutorial's entities were loaded, not just
            // its name set.
            _game.Key("f");
            Assert.IsType<GameState>(_game.Current);
            Assert.Equal("Tutorial", MapName);
            Assert.NotNull(Entity("Board 21 16"));
        }

        [Fact]
        public void ThankYouScreenFRestartsTheTutorial()
        {
            _game.OnGame(() =>
            {
                PlayerData.LoadPlayerData("Default");
                // A Tutorial is running before the thank-you screen opens, so its player entity
                // can be compared with the one after the restart.
                Session.MakeOneMapSession("Tutorial");
                GameWindow.Enter(States.game);
            });
            Entity oldPlayer = Entity("Player");
            _game.OnGame(() => GameWindow.Enter(States.thank_you_screen));
            Assert.IsType<ThankYouState>(_game.Current);

            // Esc opens the feedback page and exits the game: left to a manual run.
            _game.Key("f");
            Assert.IsType<GameState>(_game.Current);
            Assert.Equal("Tutorial", MapName);
            Entity player = Entity("Player");
            // A different player object shows the level was built anew; x = 1728 is where that new
            // player stands right after F.
            Assert.NotSame(oldPlayer, player);
            Assert.Equal(1728, _game.OnGame(() => player.Position.X));
            UniqueMapMechanics tutorial = _game.OnGame(() => GameWindow.Field<UniqueMapMechanics>(CurrentState(), "_mapMechanics"));
            // The running cutscene is the tutorial's starting one, so the restart replays the
            // opening.
            Assert.Same(GameWindow.Field<Cutscene>(tutorial, "_startingCutscene"), _game.OnGame(() => CutsceneSystem.Instance.Cutscene));
        }

        [Fact]
        public void TestScreenKeysMoveTheSpriteAndPlaySound()
        {
            _game.OnGame(() => GameWindow.Enter(States.test_state));
            State test = Assert.IsType<TestState>(_game.Current);
            Entity main = _game.OnGame(() => GameWindow.Field<EntityComponentSystem>(test, "ecs").GetEntity("main"));
            float y = _game.OnGame(() => main.Position.Y);

            _game.Key("w", 10);
            // After ten W presses the sprite's Y must be larger than before.
            Assert.True(_game.OnGame(() => main.Position.Y) > y);

            // S plays the coin sound, A the music, D stops it; Esc exits the game (manual run).
            _game.Key("s");
            _game.Key("a");
            _game.Key("d");
            // None of S, A or D leaves the test screen.
            Assert.Same(test, _game.Current);
        }

        [Fact]
        public void TutorialTriggersRunTheirScriptAndTheEndLeadsThroughTheKingCutsceneToTheLobby()
        {
            // Reaching the Lobby marks its first visit in the save, so the save is put back after.
            string save = File.ReadAllText("Content/Saves/Default.ini");
            try
            {
                _game.OnGame(() =>
                {
                    PlayerData.LoadPlayerData("Default");
                    Session.MakeOneMapSession("Tutorial");
                    GameWindow.Enter(States.game);
                });
                UniqueMapMechanics tutorial = _game.OnGame(() =>
                    GameWindow.Field<UniqueMapMechanics>(CurrentState(), "_mapMechanics"));
                Assert.Same(GameWindow.Field<Cutscene>(tutorial, "_startingCutscene"),
                    _game.OnGame(() => CutsceneSystem.Instance.Cutscene));
                // The health bar starts hidden, which lets the first trigger's effect be seen.
                Assert.False(_game.OnGame(() => GameUISystem.Instance.HealthBarVisible));

                // The player is put on a trigger; the game's trigger system fires its handler.
                Entity player = Entity("Player");
                Entity hpTrigger = Entity("Trigger 37 12");
                // WaitFor then lets the game's own updates run until the trigger handler has shown
                // the bar.
                _game.OnGame(() => player.Position = hpTrigger.Position);
                _game.WaitFor(() => GameUISystem.Instance.HealthBarVisible, "Trigger 37 12 did not fire");

                Entity endTrigger = Entity("Trigger 69 70");
                _game.OnGame(() => player.Position = endTrigger.Position);
                Cutscene final = GameWindow.Field<Cutscene>(tutorial, "_finalCutscene");
                _game.WaitFor(() => CutsceneSystem.Instance.Cutscene == final, "Trigger 69 70 did not fire");

                // The final cutscene's last action opens the KingCutscene, whose own ends in the Lobby.
                UpdateUntilMap("KingCutscene");
                Assert.Equal("KingCutscene", MapName);
                Assert.IsType<TutorialKingCutsceneMechanics>(_game.OnGame(() =>
                    GameWindow.Field<UniqueMapMechanics>(CurrentState(), "_mapMechanics")));
                UpdateUntilMap("Lobby");
                Assert.Equal("Lobby", MapName);
                // Portal 18 shows the Lobby's entities were loaded.
                Assert.NotNull(Entity("Portal 18"));
            }
            finally
            {
                // Reloading after the write puts the in-memory player data back in step with the
                // restored file.
                File.WriteAllText("Content/Saves/Default.ini", save);
                _game.OnGame(() => PlayerData.LoadPlayerData("Default"));
            }
        }
    }
}
