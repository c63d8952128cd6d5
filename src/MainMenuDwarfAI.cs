/*
 * Walks the menu dwarf back and forth: 45 s of walking at 150 in one direction, a 3 s stop, then a
 * reversal. The base idle routine runs after this on every frame.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using System.Linq;

namespace talvoVan
{
    /// <summary>
    /// AI for the dwarf from the main menu
    /// </summary>
    internal class MainMenuDwarfAI : AI
    {
        private bool _goingRight;
        private bool _pause;
        private int _timer;
        private int _pauseTimer;

        public MainMenuDwarfAI(Entity owner) : base(owner)
        {
            _goingRight = true;
            _timer = 0;
            _pauseTimer = 0;
        }

        protected override void idleAIUpdate(GameTime gameTime)
        {
            // Only one timer advances per frame, so walking time and pause time never overlap.
            if(!_pause)
                _timer += gameTime.ElapsedGameTime.Milliseconds;
            else
                _pauseTimer += gameTime.ElapsedGameTime.Milliseconds;

            if(!_pause)
            {
                if (_goingRight)
                {
                    goRight(150);
                }
                else
                {
                    goLeft(150);
                }
            }
           

            if(_timer > 45000)
            {
                _pause = true;
                _timer = 0;
            }
            // Once the pause timer passes 3000 ms, the pause ends and the direction flips, so the
            // next 45 s walk goes the other way.
            if(_pauseTimer > 3000)
            {
                _pause = false;
                _pauseTimer = 0;
                _goingRight = !_goingRight;
            }

            base.idleAIUpdate(gameTime);
        }
    }
}
