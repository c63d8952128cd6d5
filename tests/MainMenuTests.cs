/*
 * Drives the main menu through the game's window with clicks at button positions and X key names,
 * then checks the resulting state, the save files under Content/Saves and Content/config.ini.
 * Private fields are read by name through GameWindow.Field, always inside _game.OnGame so they are
 * read on the game's thread. Each test opens a fresh menu with OpenMenu and puts back whatever it
 * changed (saves, config, volumes, resolution, textures) in a finally block, because the tests
 * share one running game. The last three tests start the built program as a separate process and
 * close it through xdotool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using talvoVan.UI;
using Xunit;

namespace talvoVan.Tests
{
    /// <summary>
    /// The main menu's jobs (new character, continue, options, credits, quit) driven by clicks and
    /// keys in the game's window, and the rules they rest on. Saves and config.ini are restored.
    /// </summary>
    [Collection("game")]
    public class MainMenuTests
    {
        /// <summary>
        /// Relative to the working directory, so Path.Combine(dir, Config) in ContentCopy points at
        /// the config inside a copied Content folder.
        /// </summary>
        private const string Config = "Content/config.ini";
        private readonly GameWindow _game;
        /// <summary>
        /// Set by OpenMenu and read by every helper below, so OpenMenu must run before any Button,
        /// Press or ValueButton call; Assert.Same compares against this instance.
        /// </summary>
        private MainMenuState _menu;

        public MainMenuTests(GameWindow game) { _game = game; }

        private void OpenMenu()
        {
            // Enter runs on the game's thread; Current is read only after it returns, so the cast
            // sees the new main menu state.
            _game.OnGame(() => GameWindow.Enter(States.main_menu));
            _menu = (MainMenuState)_game.Current;
        }

        /// <summary>Back to the menu from a started game, deinitializing the game.</summary>
        private void LeaveGame() =>
            _game.OnGame(() => GameMain.Instance.StateManager.DeinitializeAndChangeState(States.main_menu, true));

        /// <summary>
        /// The button is looked up by its private field name in the current _menu, so a field
        /// renamed in MainMenuState fails here at run time, not at compile time.
        /// </summary>
        private TextButton Button(string name) => _game.OnGame(() => GameWindow.Field<TextButton>(_menu, name));

        private void Press(string name) => Press(Button(name));

        private void Press(TextButton button)
        {
            // The position is read on the game's thread and the click is sent at exactly that
            // point.
            Vector2 at = _game.OnGame(() => button.Position);
            _game.Click(at.X, at.Y);
        }

        /// <summary>Presses the keys (X key names, split by spaces) one after another.</summary>
        private void Type(string keys)
        {
            // A literal space would split the string, so a space is typed with the key name
            // "space", as in "t e s s space 7".
            foreach (string key in keys.Split(' ')) _game.Key(key);
        }

        /// <summary>Button i of a NumberValueButtons field: 0 the value, 1 "&lt;", 2 "&gt;".</summary>
        private TextButton ValueButton(string name, int i) => _game.OnGame(() =>
        {
            // NumberValueButtons is reached through reflection on its Buttons property, so the
            // helper works without naming that type.
            object values = GameWindow.Field<object>(_menu, name);
            return ((List<TextButton>)values.GetType().GetProperty("Buttons").GetValue(values))[i];
        });

        /// <summary>
        /// Leaves the menu on the view where the character's name is typed, with the name box
        /// empty.
        /// </summary>
        private void OpenNameView()
        {
            OpenMenu();
            Press("_newGameButton");
            Press("_charactersNewCharacterButton");
            Press("_createCharacterAcceptButton");
        }

        private string NameBoxText => _game.OnGame(() => GameWindow.Field<TextBox>(_menu, "_characterNameTextBox").Text);

        /// <summary>
        /// Returns the text after "key = " on the first line that starts with it, trimmed, so
        /// "Coins = 1000" with key Coins gives "1000"; a missing key makes Array.Find return null
        /// and the Substring call throws.
        /// </summary>
        private static string Ini(string text, string key) =>
            Array.Find(text.Split('\n'), line => line.StartsWith(key + " = ")).Substring(key.Length + 3).Trim();

        [Fact]
        public void ANewCharacterIsSavedAndStartsTheTutorial()
        {
            // The file name follows the typed name "tess 7", space included.
            string save = "Content/Saves/tess 7.ini";
            try
            {
                OpenMenu();
                Press("_newGameButton");
                Press("_charactersNewCharacterButton");
                Press("_femaleButton");
                // At the first style the "<" arrow is off, so the style stays 1.
                Press(ValueButton("_hairType", 1));
                Assert.Equal("1", ValueButton("_hairType", 0).Text);
                // The ">" press moves the style off 1, which the NotEqual check below relies on.
                Press(ValueButton("_hairType", 2));
                Press("_createCharacterAcceptButton");
                Type("t e s s space 7");
                Press("_newCharacterStartGameButton");

                Assert.Equal(States.game, _game.Current.StateEnum);
                Assert.Equal("Tutorial", _game.OnGame(() => Session.Instance.CurrentMap.FileName));
                string text = File.ReadAllText(save);
                Assert.Equal("tess 7", Ini(text, "Name"));
                Assert.Equal("True", Ini(text, "IsFemale"));
                // A press held past 0.35 s steps on (NumberValueButtons), so the style is the one shown.
                Assert.Equal(ValueButton("_hairType", 0).Text, Ini(text, "Hairstyle"));
                Assert.NotEqual("1", Ini(text, "Hairstyle"));
                Assert.Equal("1000", Ini(text, "Coins"));
            }
            finally
            {
                // The game is left first and the save deleted afterwards, so nothing in the
                // running game holds the file when it is removed.
                LeaveGame();
                File.Delete(save);
            }
        }

        [Fact]
        public void AnEmptyOrTakenNameStartsNothingAndEscapeGoesBackOneView()
        {
            // A save named "taken" is what makes the typed name taken; its exact content is
            // checked later to show it was not overwritten.
            File.WriteAllText("Content/Saves/taken.ini", "[Data]\nName = taken\n");
            try
            {
                OpenNameView();
                // Start is pressed with the box still empty, then again with the taken name, and
                // finally Skip tutorial; none of these may leave the view.
                Press("_newCharacterStartGameButton");
                Type("t a k e n");
                Press("_newCharacterStartGameButton");
                Press("_newCharacterSkipTutorialButton");

                Assert.Same(_menu, _game.Current);
                Assert.Equal("name_character", _game.OnGame(() => GameWindow.Field<object>(_menu, "_currentView").ToString()));
                Assert.Equal("[Data]\nName = taken\n", File.ReadAllText("Content/Saves/taken.ini"));
                // An empty name would have produced this file name, so its absence shows the empty
                // press wrote nothing.
                Assert.False(File.Exists("Content/Saves/.ini"));

                // Escape goes back by one view only, from naming to new_character, not to the top
                // of the menu.
                Type("Escape");
                Assert.Equal("new_character", _game.OnGame(() => GameWindow.Field<object>(_menu, "_currentView").ToString()));
            }
            finally
            {
                File.Delete("Content/Saves/taken.ini");
            }
        }

        [Fact]
        public void TheNameBoxTakesLettersDigitsSpaceAndBackspaceOnly()
        {
            OpenNameView();
            // BackSpace removes the z, while minus and period are dropped, so "ab1 z" ends as "ab1
            // ".
            Type("a b 1 space z BackSpace minus period");
            Assert.Equal("ab1 ", NameBoxText);
        }

        [Fact]
        public void ContinuingACharacterLoadsItsSaveIntoTheLobby()
        {
            string save = "Content/Saves/cont.ini";
            // The Coins and ShopBombs lines from Default.ini are removed and written again at the
            // end with new values, so the loaded numbers can only come from this file.
            File.WriteAllLines(save, File.ReadAllLines("Content/Saves/Default.ini")
                .Where(line => !line.StartsWith("Coins") && !line.StartsWith("ShopBombs")).Append("Coins = 4321").Append("ShopBombs = 2"));
            try
            {
                OpenMenu();
                Press("_newGameButton");
                // The button is found by its text in the list under key 1 of _characterButtons.
                TextButton cont = _game.OnGame(() => GameWindow.Field<Dictionary<int, List<TextButton>>>(_menu, "_characterButtons")[1]
                    .Find(b => b.Text == "cont"));
                Press(cont);

                Assert.Equal(States.game, _game.Current.StateEnum);
                Assert.Equal("Lobby", _game.OnGame(() => Session.Instance.CurrentMap.FileName));
                Assert.Equal(4321, _game.OnGame(() => PlayerData.GetInt(Data.Coins)));
                Assert.Equal(3, _game.OnGame(() => PlayerData.SavedBombs));
            }
            finally
            {
                LeaveGame();
                File.Delete(save);
            }
        }

        [Fact]
        public void OptionsSaveTheVolumesToConfigAndTheArrowsStopAtZeroAndTen()
        {
            string config = File.ReadAllText(Config);
            try
            {
                OpenMenu();
                Press("_optionsButton");
                // Six presses in each direction; the assertions require the values to stop at 10
                // and 0 and the arrow on that side to turn inactive rather than run past.
                for (int i = 0; i < 6; i++) Press("_soundEffectIncreaseButton");
                for (int i = 0; i < 6; i++) Press("_musicDecreaseButton");

                Assert.Equal("10", Button("_soundEffectValue").Text);
                Assert.False(Button("_soundEffectIncreaseButton").IsActive);
                Assert.Equal("0", Button("_musicValue").Text);
                Assert.False(Button("_musicDecreaseButton").IsActive);

                // Leaving options is what writes the volumes, so config.ini is read only after
                // Back.
                Press("_optionsBackButton");
                string saved = File.ReadAllText(Config);
                Assert.Equal("10", Ini(saved, "sfxvolume"));
                Assert.Equal("0", Ini(saved, "musicvolume"));
            }
            finally
            {
                // The file alone does not undo the change: the live volumes were changed too, so
                // the old ones are set again in SoundManager.
                File.WriteAllText(Config, config);
                _game.OnGame(() => { SoundManager.SetSFXVolume(int.Parse(Ini(config, "sfxvolume"))); SoundManager.SetMusicVolume(int.Parse(Ini(config, "musicvolume"))); });
            }
        }

        [Fact]
        public void VolumesSavedAtTheEndsOpenWithThoseArrowsOff()
        {
            string config = File.ReadAllText(Config);
            // Each Replace matches the key together with its current value, so only those two
            // lines change, whatever values they held.
            File.WriteAllText(Config, config.Replace("sfxvolume = " + Ini(config, "sfxvolume"), "sfxvolume = 10")
                .Replace("musicvolume = " + Ini(config, "musicvolume"), "musicvolume = 0"));
            try
            {
                OpenMenu();
                Press("_optionsButton");
                // At 10 and 0 these arrows are inactive, so the presses must leave the values
                // unchanged, while the opposite arrows stay active.
                Press("_soundEffectIncreaseButton");
                Press("_musicDecreaseButton");

                Assert.Equal("10", Button("_soundEffectValue").Text);
                Assert.Equal("0", Button("_musicValue").Text);
                Assert.True(Button("_soundEffectDecreaseButton").IsActive);
                Assert.True(Button("_musicIncreaseButton").IsActive);
            }
            finally { File.WriteAllText(Config, config); }
        }

        [Fact]
        public void AResolutionPresetAndALanguageAreWrittenToConfig()
        {
            string config = File.ReadAllText(Config);
            // With "none" written first, choosing English is a real change, and the assertion
            // shows the choice was written.
            File.WriteAllText(Config, config.Replace("language = English", "language = none"));
            try
            {
                OpenMenu();
                Press("_optionsButton");
                Press("_resolutionButton");
                Press("_1024x768Button");
                // The preset takes effect at once on the back buffer, before any config value is
                // read.
                Assert.Equal(1024, _game.OnGame(() => GameMain.Instance.GraphicsDevice.PresentationParameters.BackBufferWidth));

                Press("_languageButton");
                Press(_game.OnGame(() => GameWindow.Field<Dictionary<int, List<TextButton>>>(_menu, "_languageTextButtons")[1]
                    .Find(b => b.Text == "English")));

                string saved = File.ReadAllText(Config);
                Assert.Equal("1024", Ini(saved, "width"));
                Assert.Equal("768", Ini(saved, "height"));
                Assert.Equal("English", Ini(saved, "language"));
                Assert.Equal("options", _game.OnGame(() => GameWindow.Field<object>(_menu, "_currentView").ToString()));
            }
            finally
            {
                File.WriteAllText(Config, config);
                _game.OnGame(() =>
                {
                    GameMain main = GameMain.Instance;
                    // Both the game's own size and the preferred back buffer are restored before
                    // ApplyChanges, and the menu is then reinitialized so its layout is built
                    // again at the restored size.
                    main.ScreenWidth = main.GraphicsDeviceManager.PreferredBackBufferWidth = int.Parse(Ini(config, "width"));
                    main.ScreenHeight = main.GraphicsDeviceManager.PreferredBackBufferHeight = int.Parse(Ini(config, "height"));
                    main.GraphicsDeviceManager.ApplyChanges();
                    main.StateManager.SetStateAndReinitialize(States.main_menu);
                });
            }
        }

        [Fact]
        public void ATexturePackLackingFilesTakesThemFromDefault()
        {
            string config = File.ReadAllText(Config);
            Directory.CreateDirectory("Content/TexturePacks/Partial/GUI");
            // The Partial pack holds only a Logo, a copy of Default's SafeIcon; the test expects
            // the logo to come from that copy (width 48) and the menu background, which the pack
            // lacks, to come from Default (width 500).
            File.Copy("Content/TexturePacks/Default/GUI/SafeIcon.png", "Content/TexturePacks/Partial/GUI/Logo.png");
            try
            {
                OpenMenu();
                Press("_optionsButton");
                Press("_texturePacksButton");
                Press(_game.OnGame(() => GameWindow.Field<Dictionary<int, List<TextButton>>>(_menu, "_texturePackTextButtons")[1]
                    .Find(b => b.Text == "Partial")));

                Assert.Equal("Partial", Ini(File.ReadAllText(Config), "texturePack"));
                Assert.Equal(48, _game.OnGame(() => GameMain.Instance.ContentManager.GetLogo().Width));
                Assert.Equal(500, _game.OnGame(() => GameMain.Instance.ContentManager.GetMenuBackground().Width));
                Assert.Equal("options", _game.OnGame(() => GameWindow.Field<object>(_menu, "_currentView").ToString()));
            }
            finally
            {
                File.WriteAllText(Config, config);
                Directory.Delete("Content/TexturePacks/Partial", true);
                _game.OnGame(() =>
                {
                    // A new ContentManager loaded with Default replaces the one that still holds
                    // the Partial textures, whose folder has just been deleted, and the menu is
                    // entered again with it.
                    GameMain.Instance.ContentManager = new ContentManager();
                    GameMain.Instance.ContentManager.LoadContent("Default");
                    GameWindow.Enter(States.main_menu);
                });
            }
        }

        [Fact]
        public void CreditsShowAndEscapeReturnsToTheMenu()
        {
            OpenMenu();
            Press("_creditsButton");
            Assert.Equal(States.credits, _game.Current.StateEnum);
            Type("Escape");
            Assert.Same(_menu, _game.Current);
        }

        /// <summary>Runs xdotool (10 s at most) and returns the first line it prints.</summary>
        private static string XDo(string args)
        {
            // Standard output is redirected so the window id that search prints can be read back.
            using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", args) { RedirectStandardOutput = true }))
            {
                // A call that blocks, such as search --sync on a window that never appears, is
                // killed after 10 seconds, and whatever it printed is still returned.
                if (!xdotool.WaitForExit(10000)) xdotool.Kill();
                return xdotool.StandardOutput.ReadToEnd().Split('\n')[0];
            }
        }

        /// <summary>Another program's window takes the keyboard focus; this gives it back to the game's.</summary>
        private static void Refocus() => XDo("windowfocus " + XDo($"search --onlyvisible --pid {Environment.ProcessId}"));

        /// <summary>
        /// Runs the built program as its own process in dir on the same display, clicks its Quit
        /// button (where this menu has it) until it ends, and returns its exit code.
        /// </summary>
        private int RunAndQuit(string dir)
        {
            OpenMenu();
            // The Quit position is taken from this menu and then used in the other program's
            // window.
            Vector2 quit = Button("_exitButton").Position;
            // Nothing here reads the mouse while the other window takes the clicks.
            _game.OnGame(() => GameMain.Instance.StateManager.SetState(States.credits));
            var start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "talvoVan")) { WorkingDirectory = dir };
            using (Process program = Process.Start(start))
            {
                Stopwatch time = Stopwatch.StartNew();
                // Each pass waits up to 4 seconds for the program to exit; the clicks are repeated
                // until it does or 60 seconds have passed, which covers a window that was not
                // ready for the first click.
                while (!program.WaitForExit(4000) && time.Elapsed.TotalSeconds < 60)
                {
                    // search --sync blocks until the program's window is visible, and its first
                    // line is that window's id.
                    string window = XDo($"search --sync --onlyvisible --pid {program.Id}");
                    // The pointer is placed 3 pixels off the button and then moved onto it, with
                    // pauses, so the menu sees a move onto Quit before the press and release.
                    XDo($"mousemove --window {window} {quit.X - 3} {quit.Y - 3} sleep 0.3 mousemove_relative 3 3 sleep 0.3 mousedown 1 sleep 0.4 mouseup 1");
                }
                // A program that does not quit is killed, and the second WaitForExit makes sure
                // ExitCode can be read.
                if (!program.HasExited) program.Kill();
                program.WaitForExit();
                Refocus();
                // The test's own game goes back from credits to the main menu before the exit code
                // is returned.
                _game.OnGame(() => GameMain.Instance.StateManager.SetState(States.main_menu));
                return program.ExitCode;
            }
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            // crash.txt is deleted first so that a file left from an earlier run does not fail the
            // check below.
            File.Delete("crash.txt");
            Assert.Equal(0, RunAndQuit(AppContext.BaseDirectory));
            Assert.False(File.Exists("crash.txt"));
        }

        /// <summary>A copy of Content in a new folder, with the given config.ini (none when null).</summary>
        private static string ContentCopy(string config)
        {
            // Each file keeps its Content/... relative path under the new temporary folder, so the
            // copy has the same layout the program reads from its working directory.
            string dir = Directory.CreateTempSubdirectory("talvoVan").FullName;
            foreach (string file in Directory.GetFiles("Content", "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, file)));
                File.Copy(file, Path.Combine(dir, file));
            }
            // The copied config is always deleted, so with a null argument the copy has no
            // config.ini at all.
            File.Delete(Path.Combine(dir, Config));
            if (config != null) File.WriteAllText(Path.Combine(dir, Config), config);
            return dir;
        }

        [Fact]
        public void AConfigWithoutLanguageOrTexturePackStartsAWorkingMenu()
        {
            // Only [Sound] and [Resolution] are given, with no language or texturePack key.
            string dir = ContentCopy("[Sound]\nsfxvolume = 5\nmusicvolume = 5\n\n[Resolution]\nwidth = 1280\nheight = 720\nfullscreen = False\n");
            try
            {
                Assert.Equal(0, RunAndQuit(dir));
                Assert.False(File.Exists(Path.Combine(dir, "crash.txt")));
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void AMissingConfigStopsTheStartWithACrashReport()
        {
            string dir = ContentCopy(null);
            try
            {
                // With no config the program is expected to end within 30 seconds by itself, with
                // exit code 0, and to leave a crash.txt that names config.ini.
                using (Process program = Process.Start(new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "talvoVan")) { WorkingDirectory = dir }))
                {
                    Assert.True(program.WaitForExit(30000));
                    Assert.Equal(0, program.ExitCode);
                }
                // The other program's window took the focus, so the game's window is focused again
                // before the next test types into it.
                Refocus();
                Assert.Contains("config.ini", File.ReadAllText(Path.Combine(dir, "crash.txt")));
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
