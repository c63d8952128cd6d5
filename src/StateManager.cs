/*
 * Owns one instance of each state, all created up front and looked up by States value, and
 * forwards each frame's Update and Draw to the current one. SetState initializes a state only the
 * first time it becomes current. SetStateAndReinitialize always runs Initialize, deinitializing
 * first if the state had run before. DeinitializeAndChangeState switches and then deinitializes
 * the state being left. currentState starts null, so SetState must be called once before Update or
 * Draw.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;


namespace talvoVan
{
    public class StateManager
    {
        private State currentState;
        private List<State> states;

        public StateManager()
        {

            states = new List<State>()
            {
                new TestState(States.test_state),
                new GameState(States.game),
                new MapCreatorState(States.map_creator),
                new StartScreen(States.start_screen),
                new ThankYouState(States.thank_you_screen),
                new MainMenuState(States.main_menu),
                new WorldMapState(States.world_map),
                new CreditsState(States.credits)
            };
        }

        /// <summary>
        /// The state being left is not deinitialized here, so a state reached again through
        /// SetState keeps its earlier data.
        /// </summary>
        public void SetState(States stateEnum)
        {
            State state = searchState(stateEnum);

            currentState = state;
            if (state.Initialized == false)
            {
                state.Initialize();
                state.Initialized = true;
            }
        }

        public void SetStateAndReinitialize(States stateEnum)
        {
            State state = searchState(stateEnum);

            currentState = state;

            if (state.Initialized)
            {
                state.Deinitialize();
                state.Initialize();
            }
            else
            {
                state.Initialize();
                state.Initialized = true;
            }

        }

        /// <summary>
        /// Keeps the current state before switching, then deinitializes it. Its Initialized flag
        /// stays true, so a later SetState back to it will not run Initialize again.
        /// </summary>
        public void DeinitializeAndChangeState(States newState, bool reinitialize)
        {
            State oldState = this.currentState;
            if (reinitialize)
            {
                this.SetStateAndReinitialize(newState);
            }
            else
            {
                this.SetState(newState);
            }
            oldState.Deinitialize();

        }


        public void Update(GameTime gameTime)
        {
            currentState.Update(gameTime);
        }

        public void Draw(GameTime gameTime)
        {


            currentState.Draw(gameTime);
        }

        /// <summary>
        /// Linear search through the list built in the constructor. A States value that is not
        /// registered throws ArgumentException.
        /// </summary>
        private State searchState(States stateEnum)
        {
            foreach (State state in states)
            {
                if (state.StateEnum == stateEnum)
                {
                    return state;
                }
            }

            throw new ArgumentException("State doesn't exists in StateManager");
        }
    }
}
