/*
 * Wanders left or right in a random direction for each run of the action. With falling allowed, it
 * simply walks at _speed. Otherwise it looks up tile entities by name on a 128-pixel grid and only
 * steps while there is ground below it or diagonally ahead. When the action ends, it re-rolls the
 * cooldown, the delay and the direction, so each wander cycle differs.
 */
using System;
using MonoGame.Extended.Entities;
using Microsoft.Xna.Framework;

namespace talvoVan
{
    class MoveAroundAction : AIAction
    {
        bool _isLeft;
        int _speed;
        int _minRandCooldown;
        int _maxRandCooldown;
        int _minRandDelay;
        int _maxRandDelay;
        bool _allowFalling;

        public MoveAroundAction(AI ownerAI, int startingCooldown,int startingActionDelay,int speed,int actionChance = 1000, int minRandCooldown = 1000, int maxRandCooldown=1500, int minRandDelay=1000,int maxRandDelay = 5000,bool allowFalling = true) : base(ownerAI, startingCooldown,startingActionDelay, actionChance)
        {
            _minRandCooldown = minRandCooldown;
            _maxRandCooldown = maxRandCooldown;
            _minRandDelay = minRandDelay;
            _maxRandDelay = maxRandDelay;
            _allowFalling = allowFalling;
            // Next(100) > 50 picks left only for results above 50, so left is slightly less likely
            // than right.
            if(GameMain.Instance.Random.Next(100) > 50)
            {
                _isLeft = true;
            } 
            else
            {
                _isLeft = false;
            }
            _speed = speed;
        }

        protected override void ActionOnUpdate(GameTime gameTime)
        {
            if(_allowFalling) 
            {
                if(_isLeft)
                {
                    _ownerAI.goLeft(_speed);
                }
                else
                {
                    _ownerAI.goRight(_speed);
                }
            } 
            else
            {
                // Converts the position to grid cells. For example, X 300 gives column 2, since
                // 300 / 128 truncates to 2.
                int x = (int)_ownerAI.Owner.Position.X / 128;
                int y = (int)_ownerAI.Owner.Position.Y / 128;
                // Tiles are found purely by name, in the form "tile:X 2 Y 4", looking one row
                // below the owner.
                Entity targetTileDown = AI.EntityComponentSystem.GetEntity("tile:X " + x + " Y " + (y+1));
                Entity targetTileDownRight = AI.EntityComponentSystem.GetEntity("tile:X " + (x + 1) + " Y " + (y + 1));
                Entity targetTileDownLeft = AI.EntityComponentSystem.GetEntity("tile:X " + (x - 1) + " Y " + (y + 1));

                // With no tile directly below, the owner does not move at all in this mode.
                if (targetTileDown!= null)
                {
                if (_isLeft)
                    {
                        // Left movement continues if a tile exists down-left, or if the owner is
                        // still more than 56 px right of the tile below. For a tile at X 256, that
                        // means X greater than 200. This branch walks at 100 regardless of _speed.
                        if (targetTileDownLeft != null || _ownerAI.Owner.Position.X > targetTileDown.Position.X - 56)
                        {
                            _ownerAI.goLeft(100);
                        }
                    }
                    else
                    {
                        // Right movement uses a different margin: the owner must be under 28 px
                        // past the tile's X, or have a tile down-right.
                        if (targetTileDownRight != null || _ownerAI.Owner.Position.X < targetTileDown.Position.X + 28)
                        {
                            _ownerAI.goRight(100);
                        }
                    }                    
                }

            }
            
        }

        protected override void OnEndOfAction()
        {
            // These overwrite the base's cooldown and delay fields, so the constructor's starting
            // values apply only to the first cycle.
            _cooldown = GameMain.Instance.Random.Next(_minRandCooldown, _maxRandCooldown);
            _actionDelay = GameMain.Instance.Random.Next(_minRandDelay, _maxRandDelay);
            if (GameMain.Instance.Random.Next(100) > 50)
            {
                _isLeft = true;
            }
            else
            {
                _isLeft = false;
            }
        }
    }
}
