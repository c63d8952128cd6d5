using System.IO;
using Xunit;

namespace talvoVan.Tests
{
    [Collection("game")]
    public class MapTests
    {
        private readonly GameWindow _game;
        public MapTests(GameWindow game) { _game = game; }

        [Fact]
        public void EveryShippedMapOpensWithItsMechanicsAndThePlayerLandsOnItsFloor()
        {
            // Loading the Lobby marks its first visit in the save, so the save is put back after.
            string save = File.ReadAllText("Content/Saves/Default.ini");
            try
            {
                _game.OnGame(() => PlayerData.LoadPlayerData("Default"));
                foreach (string file in Directory.GetFiles("Content/Maps", "*.maptiles"))
                {
                    string name = Path.GetFileNameWithoutExtension(file);
                    // MainMenu01 is the main menu's background level; every other map is a level
                    // of GameState, which opens the session's map as the program does.
                    _game.OnGame(() =>
                    {
                        if (name == "MainMenu01")
                        {
                            GameWindow.Enter(States.main_menu);
                            return;
                        }
                        Session.MakeOneMapSession(name);
                        GameWindow.Enter(States.game);
                    });
                    if (name == "MainMenu01")
                    {
                        Assert.IsType<MainMenuState>(_game.Current);
                        continue;
                    }

                    GameState state = Assert.IsType<GameState>(_game.Current);
                    Assert.Equal(name, _game.OnGame(() => Session.Instance.CurrentMap.FileName));
                    _game.WaitFor(() => state.EntityComponentSystem.GetEntity("Player")
                        .GetComponent<PhysicsComponent>().IsOnGround, name + ": the player is not on a floor");
                }
            }
            finally
            {
                File.WriteAllText("Content/Saves/Default.ini", save);
                _game.OnGame(() => PlayerData.LoadPlayerData("Default"));
            }
        }
    }
}
