using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using System;
namespace talvoVan
{
    /// <summary>
    /// Action carried by NPC in their AI. The <see langword="virtual"/> methods are extremely useful to understand how this works.
    /// </summary>
    public class AIAction
    {
        /// <summary>
        /// The cooldown of the action
        /// </summary>
        protected int _cooldown;
        /// <summary>
        /// The time until the action stops
        /// </summary>
        protected int _actionDelay;
        /// <summary>
        /// The chance of the action happening
        /// </summary>
        protected int _actionChance;
        /// <summary>
        /// The action's cooldown timer
        /// </summary>
        private int _cooldownTimer;
        /// <summary>
        /// The action's action delay timer
        /// </summary>
        private int _actionDelayTimer;
        /// <summary>
        /// Tells if the action is on
        /// </summary>
        private bool _isOn;
        /// <summary>
        /// The action's AI owner
        /// </summary>
        protected AI _ownerAI;

        /// <summary>
        /// Tells if the action is on
        /// </summary>
        public bool IsOn { get { return _isOn; } }

        /// <summary>
        /// Tells if the action is finshed
        /// </summary>
        public bool Finished { get; set; }

        /// <summary>
        /// Creates an Action.
        /// </summary>
        /// <param name="ownerAI">AI which will invoke the action</param>
        /// <param name="cooldown">The cooldown of an action</param>
        /// <param name="actionDelay">Duration of the action</param>
        /// <param name="actionChance">Chance of the action happening. By default, it's 1000, which means that the action is invoked every time the cooldown ends.</param>
        public AIAction(AI ownerAI, int cooldown, int actionDelay, int actionChance = 1000)
        {
            _cooldown = cooldown;
            _actionChance = actionChance;
            _actionDelay = actionDelay;
            _cooldownTimer = 0;
            _actionDelayTimer = 0;
            _isOn = false;
            _ownerAI = ownerAI;
            Finished = false;
        }

        /// <summary>
        /// Method which is constantly checked by the AI when the action is running.
        /// </summary>
        /// <param name="gameTime">Game time</param>
        public void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (_isOn)
            {
                // Uses the Milliseconds part of the step's elapsed time, in whole milliseconds.
                _actionDelayTimer += gameTime.ElapsedGameTime.Milliseconds;
                ActionOnUpdate(gameTime);
                // The test is strictly greater, so the action lasts a bit over _actionDelay ms;
                // with 1000 and 16 ms steps it ends at 1008.
                if (_actionDelayTimer > _actionDelay)
                {
                    OnEndOfAction();
                    // The AI's slot is cleared before OnQuitOfAction so that code runs with no
                    // current action.
                    _ownerAI.CurrentAction = null;
                    _isOn = false;
                    _cooldownTimer = 0;
                    Finished = true;
                    OnQuitOfAction();
                }
            }
            else
            {
                _cooldownTimer += gameTime.ElapsedGameTime.Milliseconds;
                // Only one action runs per AI at a time; a ready action waits while another holds
                // CurrentAction, and its timer keeps growing.
                if (_cooldownTimer > _cooldown && _ownerAI.CurrentAction == null)
                {
                    // _actionChance is out of 1000; 1000 always starts, 0 never does, and 250
                    // starts about a quarter of the time.
                    if (GameMain.Instance.Random.Next(1000) < _actionChance)
                    {
                        OnStartOfAction();
                        _isOn = true;
                        _actionDelayTimer = 0;
                        _ownerAI.CurrentAction = this;
                        Finished = false;
                    }
                    else
                    {
                        // A failed roll restarts the full cooldown before the next try.
                        _cooldownTimer = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Method which is constantly checked on every AI update when the action is running
        /// </summary>
        /// <param name="gameTime">Game time</param>
        protected virtual void ActionOnUpdate(Microsoft.Xna.Framework.GameTime gameTime)
        {

        }

        /// <summary>
        /// Method which is checked when the action is going to end
        /// </summary>
        protected virtual void OnEndOfAction()
        {

        }

        /// <summary>
        /// Method which is checked when the action is going to start
        /// </summary>
        protected virtual void OnStartOfAction()
        {

        }

        /// <summary>
        /// Method which is checked after the action has ended or was stopped
        /// </summary>
        protected virtual void OnQuitOfAction()
        {

        }

        /// <summary>
        /// Stops the action immediately.
        /// </summary>
        public void StopAction()
        {
            _ownerAI.CurrentAction = null;
            _isOn = false;
            _cooldownTimer = 0;
            Finished = true;
            OnQuitOfAction();
        }
    }
}
