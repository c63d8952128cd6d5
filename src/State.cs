/*
 * Base class for every screen the StateManager switches between. Each state carries its States
 * key, keeps the shared InputManager from construction time, and implements Initialize, Update,
 * Draw and Deinitialize.
 */
using Microsoft.Xna.Framework;

namespace talvoVan
{
    public abstract class State
    {
        private States _stateEnum;

        protected InputManager inputManager;

        public States StateEnum
        {
            get
            {
                return _stateEnum;
            }
        }

        /// <summary>
        /// Set by StateManager after the first Initialize, so later SetState calls skip
        /// initialization.
        /// </summary>
        public bool Initialized { get; set; }

        public State(States stateEnum)
        {
            _stateEnum = stateEnum;
            // Read in the constructor, so GameMain.Instance must already have its InputManager
            // when the states are built.
            inputManager = GameMain.Instance.InputManager;
            Initialized = false;
        }

        public abstract void Initialize();
        public abstract void Update(GameTime gameTime);
        public abstract void Draw(GameTime gameTime);
        public abstract void Deinitialize();



    }

}
