/*
 * Drives the map editor through the shared game fixture. Each test opens the editor on
 * MinesSearch01, then paints, saves, loads, clicks the toolbar or starts a test run, and reads
 * back the tile entities. Every read or change of game objects goes through OnGame, while clicks
 * go through the fixture's real input. Private editor fields are reached by name through
 * GameWindow.Field, so renaming them breaks these tests. Tests that save first switch the session
 * map to a scratch file name, and delete that file in finally.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using MonoGame.Extended.Entities;
using talvoVan.MapEditor;
using Xunit;

namespace talvoVan.Tests
{
    [Collection("game")]
    public class MapEditorTests
    {
        private const string Scratch = "EditorTestScratch";
        /// <summary>
        /// Fixture shared by the tests of the game collection; it holds the running game and its
        /// current state.
        /// </summary>
        private readonly GameWindow _game;
        public MapEditorTests(GameWindow game) { _game = game; }

        /// <summary>Opens the editor on a map as the start argument "map_creator &lt;map&gt;" does.</summary>
        private MapCreatorState OpenEditor(string map)
        {
            _game.OnGame(() =>
            {
                // The session is made first because the editor works on the session's current map.
                Session.MakeOneMapSession(map);
                GameWindow.Enter(States.map_creator);
            });
            // Read after OnGame has returned, so the editor entered above is the current state.
            return (MapCreatorState)_game.Current;
        }

        /// <summary>
        /// Cells are 128 world units square, so the centre of cell (3, 4) is world (448, 576),
        /// which the camera turns into the screen point to click.
        /// </summary>
        private Vector2 CellOnScreen(MapCreatorState editor, int x, int y) =>
            _game.OnGame(() => editor.Camera.WorldToScreen(new Vector2(x * 128 + 64, y * 128 + 64)));

        /// <summary>
        /// Each editor tile is an entity named by its cell; an empty cell has no entity, which
        /// gives null.
        /// </summary>
        private TileEnum? Tile(MapCreatorState editor, int x, int y) => _game.OnGame(() =>
            editor.EntityComponentSystem.GetEntity("tile X: " + x + " Y: " + y)?.GetComponent<TileComponent>().TileType);

        /// <summary>Clicks an option of the toolbar's Options page: 0 save, 1 load, 2 quit, 3 generate, 4 test.</summary>
        private void ClickOption(MapCreatorState editor, int index)
        {
            BarControlSystem bar = GameWindow.Field<BarControlSystem>(editor, "_mapEditorBarControlSystem");
            // The Options group is opened first so that its page of buttons is the one shown when
            // one of them is clicked.
            ClickButton(GameWindow.Field<GroupButton>(bar, "_optionsGroupButton"));
            ClickButton(GameWindow.Field<List<MapCreatorTileButton>>(bar, "_optionsButtons")[index]);
        }

        /// <summary>
        /// Clicks the centre of the button, computed on the game side from its position and size.
        /// </summary>
        private void ClickButton(UI.Button button) =>
            Click(_game.OnGame(() => button.Position + new Vector2(button.Width / 2, button.Height / 2)));

        /// <summary>
        /// The default button 1 paints; button 3, used below, erases.
        /// </summary>
        private void Click(Vector2 at, int button = 1) => _game.Click(at.X, at.Y, button);

        [Fact]
        public void LeftClickPaintsTheChosenTileAndRightClickErasesIt()
        {
            MapCreatorState editor = OpenEditor("MinesSearch01");
            Vector2 cell = CellOnScreen(editor, 3, 4);

            Click(cell);
            Assert.Equal(TileEnum.ground, Tile(editor, 3, 4));

            // A right click on the same cell removes the tile entity, so the lookup gives null.
            Click(cell, 3);
            Assert.Null(Tile(editor, 3, 4));
        }

        [Fact]
        public void SaveThenLoadGivesBackTheSameTiles()
        {
            MapCreatorState editor = OpenEditor("MinesSearch01");
            // Save and Load use the session map's file name: a scratch name leaves the shipped map alone.
            _game.OnGame(() => Session.Instance.CurrentMap.FileName = Scratch);
            try
            {
                // (0, 0) and (74, 74) are the corners of the 75 by 75 grid scanned below, so both
                // edges take part in the round trip.
                var painted = new Dictionary<(int, int), TileEnum>
                {
                    [(0, 0)] = TileEnum.ground, [(74, 74)] = TileEnum.gems_red,
                    [(10, 5)] = TileEnum.snake, [(20, 30)] = TileEnum.exit_portal_mine
                };
                _game.OnGame(() =>
                {
                    foreach (var cell in painted)
                    {
                        // CreateTile paints whatever TileToCreate holds, so it is set for each
                        // cell first.
                        editor.TileFactory.TileToCreate = cell.Value;
                        editor.TileFactory.CreateTile(cell.Key.Item1, cell.Key.Item2);
                    }
                });
                ClickOption(editor, 0);
                // The save writes the scratch name under Content/Maps with the .maptiles
                // extension.
                Assert.True(File.Exists("Content/Maps/" + Scratch + ".maptiles"));

                // Changed after saving: Load removes the extra tile and brings the erased one back.
                _game.OnGame(() =>
                {
                    // (40, 40) gets the last chosen tile type; neither it nor the removal of (0,
                    // 0) may survive the load.
                    editor.TileFactory.CreateTile(40, 40);
                    editor.EntityComponentSystem.GetEntity("tile X: 0 Y: 0").Destroy();
                });
                ClickOption(editor, 1);

                var loaded = _game.OnGame(() =>
                {
                    var tiles = new Dictionary<(int, int), TileEnum>();
                    // Every cell is read back; the dictionary comparison then fails on any extra,
                    // missing or changed tile.
                    for (int y = 0; y < 75; y++)
                        for (int x = 0; x < 75; x++)
                        {
                            Entity tile = editor.EntityComponentSystem.GetEntity("tile X: " + x + " Y: " + y);
                            if (tile != null) tiles[(x, y)] = tile.GetComponent<TileComponent>().TileType;
                        }
                    return tiles;
                });
                Assert.Equal(painted, loaded);
            }
            finally { File.Delete("Content/Maps/" + Scratch + ".maptiles"); }
        }

        [Fact]
        public void AClickOnTheToolbarPaintsNothingUnderIt()
        {
            MapCreatorState editor = OpenEditor("MinesSearch01");
            // The view moves down the map, so grid cells lie under the bar (96 pixels high).
            _game.OnGame(() => editor.Camera.Position += new Vector2(0, 1000));
            Vector2 onBar = new Vector2(700, 50);
            Vector2 world = _game.OnGame(() => editor.Camera.ScreenToWorld(onBar));
            // The cast binds to world.X before the division, so a world point of (1340, 1050)
            // falls in cell (10, 8).
            int x = (int)world.X / 128, y = (int)world.Y / 128;

            // The pointer comes from off the bar and presses as it lands there: both reach the game
            // in the same frame (sent while the game thread waits, so one event pump reads both).
            Point window = _game.OnGame(() => GameMain.Instance.Window.ClientBounds.Location);
            // The pointer starts below the bar, and three frames let the game see it there before
            // the move.
            _game.OnGame(() => Mouse.SetPosition(100, 400));
            _game.Frames(3);
            // xdotool works in desktop coordinates, so the window's client origin is added to the
            // point on the bar.
            _game.OnGame(() => GameWindow.XDoTool($"mousemove {window.X + onBar.X} {window.Y + onBar.Y} mousedown 1"));
            // Waits until the game has seen the press before releasing, so the press is not lost.
            _game.WaitFor(() => GameWindow.ButtonOf(1).WasPressed);
            GameWindow.XDoTool("mouseup 1");
            _game.WaitFor(() => GameWindow.ButtonOf(1).WasReleased);

            // The cell under the bar must stay empty.
            Assert.Null(Tile(editor, x, y));
        }

        [Fact]
        public void TestMapPlaysTheSavedEditedMapInTheGameState()
        {
            MapCreatorState editor = OpenEditor("MinesSearch01");
            // Loading happens while the session still names the shipped map, so the scratch save
            // holds its tiles plus the added gem.
            ClickOption(editor, 1);
            _game.OnGame(() => Session.Instance.CurrentMap.FileName = Scratch);
            try
            {
                _game.OnGame(() =>
                {
                    editor.TileFactory.TileToCreate = TileEnum.gems_red;
                    editor.TileFactory.CreateTile(12, 2);
                });
                // Save comes before Test because the game state is expected to play the scratch
                // file just written.
                ClickOption(editor, 0);
                ClickOption(editor, 4);

                State game = _game.Current;
                Assert.IsType<GameState>(game);
                Assert.Equal(Scratch, _game.OnGame(() => Session.Instance.CurrentMap.FileName));
                // GameState names its tiles as "tile:X 12 Y 2", not in the editor's form; this
                // finds the gem added at (12, 2).
                Assert.NotNull(_game.OnGame(() => ((GameState)game).EntityComponentSystem.GetEntity("tile:X 12 Y 2")));
            }
            finally { File.Delete("Content/Maps/" + Scratch + ".maptiles"); }
        }

        [Fact]
        public void GenerateLeavesTheChosenTileToPaintAndTheTopStripShowsTheBarEvenAsItHides()
        {
            MapCreatorState editor = OpenEditor("MinesSearch01");
            BarControlSystem bar = GameWindow.Field<BarControlSystem>(editor, "_mapEditorBarControlSystem");
            // The gems_blue button is looked up in the toolbar's private list of tile buttons.
            MapCreatorTileButton gems = _game.OnGame(() =>
                GameWindow.Field<List<MapCreatorTileButton>>(bar, "_tileButtons").Find(b => b.TileEnum == TileEnum.gems_blue));
            ClickButton(gems);
            // Generate runs after the choice; the check below shows the chosen tile is still the
            // one painted.
            ClickOption(editor, 3);
            // Whatever generation put at (3, 4) is removed so the click lands on an empty cell.
            _game.OnGame(() => editor.EntityComponentSystem.GetEntity("tile X: 3 Y: 4")?.Destroy());
            Click(CellOnScreen(editor, 3, 4));
            Assert.Equal(TileEnum.gems_blue, Tile(editor, 3, 4));

            // The strip at the bar's foot hides it; the top strip, clicked as it slides up, brings it back.
            Click(new Vector2(640, bar.BarHeight - 3));
            Assert.True(_game.OnGame(() => bar.IsBarHidden));
            Click(new Vector2(640, 3));
            // The bar comes back over several frames, so this waits instead of checking once.
            _game.WaitFor(() => !bar.IsBarHidden, "the bar stayed hidden");
        }
    }
}
