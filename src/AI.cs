/*
 * Base for enemy-style AI that switches between an idle mode, which searches for the entity named
 * "Player", and a target mode, which chases that entity until it is out of range. Update drives
 * the cycle each frame: it zeroes horizontal velocity, advances two millisecond cooldowns, clears
 * CurrentAction on a mode change and calls the virtual idle or target update. Subclasses override
 * those hooks and combine the protected search, range, facing and movement helpers, which all read
 * Owner and Target positions. The static EntityComponentSystem must be set before any search runs.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using System;

namespace talvoVan
{
    public abstract class AI
    {
        protected Entity _owner; //Who's the owner of the AI
        public bool IsInTalk;
        /// <summary>
        /// Millisecond counters grown by Update; a search or lose check runs only once its counter
        /// passes 500, and then resets it. All three search helpers share _lookForTargetCooldown,
        /// so only the first one called after the wait actually checks.
        /// </summary>
        private int _lookForTargetCooldown, _loseTargetCooldown;
        /// <summary>
        /// Track the last mode so Update can detect a switch between idle and target and clear
        /// CurrentAction once per switch.
        /// </summary>
        private bool _wasInIdleMode, _wasInTargetMode;

        /// <summary>
        /// Shared by every AI instance; the search helpers look up the player through it.
        /// </summary>
        public static EntityComponentSystem EntityComponentSystem { get; set; }
        public Entity Target { get; set; } = null; //Target of the AI (e.g. the player)
        public Entity Owner => _owner;
        public bool IsBeingActor { get; set; } //AI is being executed outside of this class (e.g. if the enemy has convo with the player and stops or actors a cutscene)
        public AIAction CurrentAction { get; set; } = null; //Currently used for cutscenes

        public AI(Entity owner)
        {
            this._owner = owner;
            _wasInIdleMode = true;
            _wasInTargetMode = false;
            IsBeingActor = false;
        }

        //Updates the AI
        public void Update(GameTime gameTime)
        {
            if(!IsBeingActor)
            {
                // Horizontal velocity is reset every frame, so movement lasts only for frames in
                // which the mode update calls goLeft or goRight.
                _owner.GetComponent<PhysicsComponent>().VelocityX = 0;

                _lookForTargetCooldown += gameTime.ElapsedGameTime.Milliseconds;
                _loseTargetCooldown += gameTime.ElapsedGameTime.Milliseconds;

                if (Target == null)
                {
                    if (_wasInTargetMode)
                    {
                        CurrentAction = null;
                        _wasInTargetMode = false;
                        _wasInIdleMode = true;
                    }

                    idleAIUpdate(gameTime);
                }
                else
                {
                    if (_wasInIdleMode)
                    {
                        CurrentAction = null;
                        _wasInIdleMode = false;
                        _wasInTargetMode = true;
                    }
                    targetAIUpdate(gameTime);
                }
            }
        }

        protected virtual void idleAIUpdate(GameTime gameTime)
        {
            // Default idle behaviour: a 600 by 200 search box ahead of the owner.
            lookForTargetInFront(600, 200);
        }

        protected virtual void targetAIUpdate(GameTime gameTime)
        {
            // Default target behaviour: drop the target when it leaves an 800 by 200 reach on each
            // side, which is a 1600 by 400 box.
            loseTargetIfNotInRange(800, 200);
        }

        protected void lookForTargetInFront(int rangeX, int rangeY)
        {
            if(_lookForTargetCooldown > 500)
            {
                // The cooldown restarts even when no player exists or none is found.
                _lookForTargetCooldown = 0;
                Entity player = EntityComponentSystem.GetEntity("Player");
                if(player != null)
                {
                    Rectangle areaToTarget;
                    // The box reaches rangeX ahead in the facing direction and is vertically
                    // centred on the owner: an owner at (1000, 500) facing left with 600 and 200
                    // gives x 400 to 1000 and y 400 to 600.
                    if (_owner.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft)
                    {
                        areaToTarget = new Rectangle((int)_owner.Position.X - rangeX, (int)_owner.Position.Y - rangeY / 2, rangeX, rangeY);
                    }
                    else
                    {
                        areaToTarget = new Rectangle((int)_owner.Position.X, (int)_owner.Position.Y - rangeY / 2, rangeX, rangeY);
                    }
                    // The player is treated as a 128 by 192 box centred on its position.
                    Rectangle targetBox = new Rectangle((int)player.Position.X - 64, (int)player.Position.Y - 96, 128, 192);

                    if (targetBox.Intersects(areaToTarget))
                    {
                        Target = player;
                    }
                }
            }
        }

        protected void lookForTargetInRadius(int radius)
        {
            if (_lookForTargetCooldown > 500)
            {
                _lookForTargetCooldown = 0;
                Entity player = EntityComponentSystem.GetEntity("Player");
                if (player != null)
                {
                    float lengthX, lengthY;
                    lengthX = Math.Abs(Owner.Position.X - player.Position.X);
                    lengthY = Math.Abs(Owner.Position.Y - player.Position.Y);

                    // The straight-line distance must be strictly below radius.
                    if (Math.Sqrt(lengthX * lengthX + lengthY * lengthY) < radius)
                    {
                        Target = player;
                    }
                }
            }
        }

        protected void loseTargetIfNotInRange(int rangeX, int rangeY)
        {
            if(_loseTargetCooldown > 500)
            {
                _loseTargetCooldown = 0;
                // Target must be non-null here; the box spans rangeX and rangeY on both sides of
                // the owner.
                Rectangle areaToTarget = new Rectangle((int)_owner.Position.X - rangeX, (int)_owner.Position.Y - rangeY,
                   rangeX * 2, rangeY * 2);
                Rectangle targetBox = new Rectangle((int)Target.Position.X - 64, (int)Target.Position.Y - 96, 128, 192);

                if (!targetBox.Intersects(areaToTarget))
                {
                    Target = null;
                }
            }
        }

        protected void lookForTargetInArea(Vector2 topLeftCorner, Vector2 bottomRightCorner)
        {
            if (_lookForTargetCooldown > 500)
            {
                _lookForTargetCooldown = 0;
                // Width and height come from the corner difference, so the corners are expected in
                // top-left, bottom-right order.
                Rectangle areaToTarget = new Rectangle((int)topLeftCorner.X, (int)topLeftCorner.Y, (int)(bottomRightCorner.X - topLeftCorner.X), (int)(bottomRightCorner.Y - topLeftCorner.Y));
                Entity player = EntityComponentSystem.GetEntity("Player");
                if (player != null)
                {
                    Rectangle targetBox = new Rectangle((int)player.Position.X - 64, (int)player.Position.Y - 96, 128, 192);

                    if (targetBox.Intersects(areaToTarget))
                    {
                        Target = player;
                    }
                }
            }
        }

        protected bool isTargetInDistance(int distance)
        {
            float lengthX, lengthY;
            lengthX = Math.Abs(Owner.Position.X - Target.Position.X);
            lengthY = Math.Abs(Owner.Position.Y - Target.Position.Y);

            if (Math.Sqrt(lengthX * lengthX + lengthY * lengthY) < distance)
            {
                return true;
            }
            return false;
        }

        protected bool isTargetOnLeft()
        {
            // Equal X counts as not left, so in that case runAwayFromTarget moves left and
            // faceTarget faces right.
            if (Target.Position.X < _owner.Position.X)
            {
                return true;
            }
            return false;
        }

        public void goLeft(int speed)
        {
            _owner.GetComponent<PhysicsComponent>().VelocityX = -speed;
        }

        public void goRight(int speed)
        {
            _owner.GetComponent<PhysicsComponent>().VelocityX = speed;
        }

        public void jump(int jumpPower)
        {
            // Jumps only from the ground; clearing IsOnGround stops repeated calls from stacking
            // before landing.
            if (_owner.GetComponent<PhysicsComponent>().IsOnGround)
            {
                _owner.GetComponent<PhysicsComponent>().VelocityY = -jumpPower;
                _owner.GetComponent<PhysicsComponent>().IsOnGround = false;
                _owner.GetComponent<PhysicsComponent>().IsJumping = true;
            }
        }

        protected void runToTarget(int speed)
        {
            // A 50-unit dead zone: an owner at 100 and a target at 140 give 40, so no move is made
            // and the velocity reset in Update leaves the owner standing.
            if (Math.Abs(_owner.Position.X - Target.Position.X) > 50)
            {
                if (isTargetOnLeft())
                {
                    goLeft(speed);
                }
                else
                {
                    goRight(speed);
                }
            }
        }

        protected void runAwayFromTarget(int speed)
        {
            if (isTargetOnLeft())
            {
                goRight(speed);
            }
            else
            {
                goLeft(speed);
            }
        }

        protected void faceTarget()
        {
            if(isTargetOnLeft())
            {
                Owner.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft = true;
            } else
            {
                Owner.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft = false;
            }
        }

        protected Vector2 getTargetDistanceVector()
        {
            // Per-axis absolute gaps, not a signed direction.
            return new Vector2(Math.Abs(Owner.Position.X - Target.Position.X), Math.Abs(Owner.Position.Y - Target.Position.Y));
        }

    }
}
