/*
 * Enters the main menu and checks that its background level runs, by watching a dwarf enemy move,
 * and that the back buffer is 1280 pixels wide.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using Xunit;

namespace talvoVan.Tests
{
    [Collection("game")]
    public class StartTests
    {
        private readonly GameWindow _game;
        public StartTests(GameWindow game) { _game = game; }

        [Fact]
        public void TheProgramOpensTheMainMenuOverItsLiveBackgroundLevel()
        {
            _game.OnGame(() => GameWindow.Enter(States.main_menu));
            State menu = _game.Current;
            Assert.IsType<MainMenuState>(menu);

            // The menu's entity system is a private field read by name, and the dwarf is found by
            // its entity name.
            Entity dwarf = _game.OnGame(() => GameWindow.Field<EntityComponentSystem>(menu, "_entityComponentSystem")
                .GetEntity("Dwarf enemy 8 30"));
            Vector2 start = _game.OnGame(() => dwarf.Position);
            // A change in X shows the background level is being updated, not just drawn.
            _game.WaitFor(() => dwarf.Position.X != start.X, "the background dwarf does not walk");
            Assert.Equal(1280, _game.OnGame(() => GameMain.Instance.GraphicsDevice.PresentationParameters.BackBufferWidth));
        }
    }
}
