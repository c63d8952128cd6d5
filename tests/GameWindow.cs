using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace talvoVan.Tests
{
    /// <summary>
    /// Runs GameMain itself in a real window (under Xvfb) on a thread of its own, as the program
    /// does. Tests send real keys and clicks to the window with xdotool and read the game's state
    /// on the game's own thread between frames.
    /// </summary>
    public sealed class GameWindow : IDisposable
    {
        private readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();
        private readonly Thread _thread;
        private Exception _crash;

        private class Pump : GameComponent
        {
            private readonly GameWindow _window;
            public Pump(Game game, GameWindow window) : base(game) { _window = window; }
            public override void Update(GameTime gameTime)
            {
                while (_window._work.TryTake(out Action action)) action();
            }
        }

        public GameWindow()
        {
            _thread = new Thread(() =>
            {
                try
                {
                    GameMain.Instance.Components.Add(new Pump(GameMain.Instance, this));
                    GameMain.Instance.Run();
                }
                catch (Exception e) { _crash = e; }
            });
            _thread.Start();
            Frames(5);
        }

        /// <summary>Runs f on the game's thread after the next Update and returns its result.</summary>
        public T OnGame<T>(Func<T> f)
        {
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                _work.Add(() => { try { result = f(); } catch (Exception e) { error = e; } done.Set(); });
                if (!done.Wait(TimeSpan.FromSeconds(60)))
                    throw new TimeoutException("the game stopped updating", _crash);
            }
            if (error != null) throw new Exception("on the game's thread", error);
            return result;
        }

        public void OnGame(Action a) => OnGame(() => { a(); return 0; });

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++) OnGame(() => 0);
        }

        public State Current => OnGame(CurrentState);

        private static State CurrentState() => (State)typeof(StateManager)
            .GetField("currentState", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(GameMain.Instance.StateManager);

        /// <summary>
        /// On the game's thread: (re)initializes the state and deinitializes the one left, as the
        /// game's own switches do, so no left state keeps its workers running.
        /// </summary>
        public static void Enter(States state)
        {
            State old = CurrentState();
            GameMain.Instance.StateManager.SetStateAndReinitialize(state);
            if (old != null && old.StateEnum != state) old.Deinitialize();
        }

        public static T Field<T>(object o, string name) => (T)o.GetType()
            .GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);

        public static void XDoTool(string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
                p.WaitForExit();
        }

        /// <summary>
        /// Presses a key (an X key name such as "f", "Escape", "space") until the game has read it
        /// down for the given number of frames, then lets it go until the game has read it up.
        /// </summary>
        public void Key(string key, int frames = 1)
        {
            XDoTool("keydown " + key);
            WaitFor(() => Keyboard.GetState().GetPressedKeys().Length > 0);
            Frames(frames);
            XDoTool("keyup " + key);
            WaitFor(() => Keyboard.GetState().GetPressedKeys().Length == 0);
            Frames(1);
        }

        public void Type(string text)
        {
            foreach (char c in text) Key(c == ' ' ? "space" : c.ToString());
        }

        /// <summary>
        /// Moves the pointer to (x, y) in the window and clicks a mouse button there, each step
        /// waiting until the game has read it (a slow frame can swallow a short press).
        /// </summary>
        public void Click(float x, float y, int button = 1)
        {
            OnGame(() => Mouse.SetPosition((int)x, (int)y));
            Frames(3);
            XDoTool("mousedown " + button);
            WaitFor(() => ButtonOf(button).WasPressed);
            XDoTool("mouseup " + button);
            WaitFor(() => ButtonOf(button).WasReleased);
        }

        public static MouseInputData ButtonOf(int button) => button == 1
            ? GameMain.Instance.InputManager.LeftMouseButton : GameMain.Instance.InputManager.RightMouseButton;

        /// <summary>Waits, a bounded number of frames, until the game shows what is awaited.</summary>
        public void WaitFor(Func<bool> seen, string what = "the game did not read the input")
        {
            for (int i = 0; i < 600; i++)
                if (OnGame(seen)) return;
            throw new TimeoutException(what);
        }

        public void Dispose()
        {
            _work.Add(() => GameMain.Instance.Exit());
            _thread.Join(TimeSpan.FromSeconds(30));
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameWindow> { }
}
