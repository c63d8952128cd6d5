/*
 * Drives a dwarf NPC through idle wandering, chasing a target, and talking with another dwarf.
 * Each idle update first looks for a target ahead, then either runs the talk timer or alternates
 * between walking and standing phases. While standing with enough cooldown, it searches ahead for
 * another dwarf; on a match, it links both AIs through IsInTalk and TalkDwarf. Either partner can
 * end the talk, and it then clears both sides' fields together.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using System;
using System.Collections.Generic;

namespace talvoVan
{
    public class DwarfAI : AI
    {
        /// <summary>
        /// Times the current walk against _movementTime, then times the 3000 ms stand. It is reset
        /// to zero at the start of each phase.
        /// </summary>
        int _movementTimeCounter;
        int _movementTime;
        bool _isMovementTimeSet;
        bool _isMovingLeft;
        bool _isStanding;
        Random _timeRandom;
        EntityManager _entityManager;
        public int TalkTime;
        /// <summary>
        /// Counts milliseconds of idle updates spent outside talks since this dwarf last started
        /// one. It must exceed 6000 before a new search.
        /// </summary>
        int _talkCooldown;

        public Entity TalkDwarf { get; set; }

        public DwarfAI(Entity owner, EntityManager entityManager)
            : base(owner)
        {
            _isMovementTimeSet = false;
            _timeRandom = GameMain.Instance.Random;
            _isMovingLeft = false;
            _isStanding = false;
            IsInTalk = false;

            _entityManager = entityManager;
                TalkTime = 0;
            _talkCooldown = 0;
        }

        protected override void idleAIUpdate(GameTime gameTime)
        {
            // The target search runs before the talk check, so talkUpdate sees a target found
            // mid-talk on this same update.
            lookForTargetInFront(600, 200);

            if (IsInTalk)
            {
                talkUpdate(gameTime);
                return;
            }

            _talkCooldown += gameTime.ElapsedGameTime.Milliseconds;

            if (_isStanding)
            {
                _movementTimeCounter += gameTime.ElapsedGameTime.Milliseconds;

                // Clearing _isMovementTimeSet makes the next walking update pick a fresh duration
                // and reverse direction.
                if (_movementTimeCounter > 3000)
                {
                    _isStanding = false;
                    _isMovementTimeSet = false;
                }

                if (_talkCooldown > 6000)
                {
                    lookForDwarfToTalk(300, 100, gameTime);
                    return;
                }
            }
            else
            {
                if (!_isMovementTimeSet)
                {
                    // Random.Next excludes its upper bound, so a walk lasts 2000 to 6999 ms.
                    // Because the direction flips on every new walk, the dwarf paces back and
                    // forth.
                    _movementTime = _timeRandom.Next(2000, 7000);
                    _movementTimeCounter = 0;
                    _isMovingLeft = !_isMovingLeft;
                    _isMovementTimeSet = true;
                }

                _movementTimeCounter += gameTime.ElapsedGameTime.Milliseconds;

                // These are tile indices at 128 units per tile. For example, X 300 gives column 2
                // and Y 260 gives row 2, so the tiles checked are in row 3.
                int tileX = (int)_owner.Position.X / 128;
                int tileY = (int)_owner.Position.Y / 128;

                Entity tileEntityBelowLeft = AI.EntityComponentSystem.GetEntity("tile:X " + tileX + " Y " + (tileY + 1));
                Entity tileEntityBelowRight = AI.EntityComponentSystem.GetEntity("tile:X " + (tileX + 1) + " Y " + (tileY + 1));
                Entity tileEntityBelowFurtherLeft = AI.EntityComponentSystem.GetEntity("tile:X " + (tileX - 1) + " Y " + (tileY + 1));

                // With no tile directly below, no move is issued this update. To move on, there
                // must be a further tile in that direction, or the dwarf must not yet be past 56
                // units left of or 28 units right of that tile's position.
                if (tileEntityBelowLeft != null)//we try to keep him on the ground
                {
                    if (_isMovingLeft)
                    {
                        if (tileEntityBelowFurtherLeft != null || _owner.Position.X > tileEntityBelowLeft.Position.X - 56)
                        {
                            goLeft(100);
                        }
                    }
                    else
                    {
                        if (tileEntityBelowRight != null || _owner.Position.X < tileEntityBelowLeft.Position.X + 28)
                        {
                            goRight(100);
                        }
                    }
                }

                // The walk timer runs even when the ground check blocked movement, so a blocked
                // dwarf still switches to standing on time.
                if (_movementTimeCounter > _movementTime)
                {
                    _isStanding = true;
                    _movementTimeCounter = 0;
                }
            }
        }

        /// <summary>
        /// Chases at speed 300, compared with 100 while idle. loseTargetIfNotInRange, called with
        /// 1500 and 200, decides when the chase ends.
        /// </summary>
        protected override void targetAIUpdate(GameTime gameTime)
        {
            if (isTargetOnLeft())
            {
                goLeft(300);
            }
            else
            {
                goRight(300);
            }

            loseTargetIfNotInRange(1500, 200);
        }

        void talkUpdate(GameTime gameTime)
        {
            // A found target ends the talk at once, so the timer below is not run on it.
            if (Target != null)
            {
                IsInTalk = false;
                var dwarf = TalkDwarf.GetComponent<EnemyComponent>().AI as DwarfAI;
                dwarf.IsInTalk = false;
                dwarf.TalkDwarf = null;
                dwarf.Target = Target;
                TalkDwarf = null;
                return;
            }
            // Each partner adds its own elapsed time. Both TalkTime values were zeroed when the
            // talk began, and whichever first passes 10000 ms clears the talk for both.
            TalkTime += gameTime.ElapsedGameTime.Milliseconds;

            if (TalkTime > 10000)
            {
                IsInTalk = false;

                var dwarf = TalkDwarf.GetComponent<EnemyComponent>().AI as DwarfAI;
                dwarf.IsInTalk = false;
                dwarf.TalkDwarf = null;
                TalkDwarf = null;
            }
        }

        /// <summary>
        /// Only the first entity returned is tried. If its AI is not a DwarfAI, the cast yields
        /// null and no talk starts; the cooldown is left unchanged, so the search repeats on the
        /// next standing update.
        /// </summary>
        void lookForDwarfToTalk(int rangeX, int rangeY, GameTime gameTime)
        {
            List<Entity> dwarves;
            if (_owner.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft)
            {
                // The search lies ahead in the facing direction, 200 units away. At X 1000 with
                // rangeX 300, facing left passes 500 and facing right passes 1200 as the first
                // argument, and the second argument centres the rangeY height on the dwarf's Y.
                dwarves = _entityManager.GetEnemiesFromRange(
                (int)_owner.Position.X - 200 - rangeX, (int)_owner.Position.Y - rangeY / 2, rangeX, rangeY);
            }
            else
            {
                dwarves = _entityManager.GetEnemiesFromRange(
                (int)_owner.Position.X + 200, (int)_owner.Position.Y - rangeY / 2, rangeX, rangeY);
            }

            if (dwarves.Count == 0)
            {
                return;
            }
            DwarfAI dwarf = dwarves[0].GetComponent<EnemyComponent>().AI as DwarfAI;
            if (dwarf != null)
            {
                IsInTalk = true;
                TalkDwarf = dwarves[0];
                dwarf.IsInTalk = true;
                dwarf.TalkDwarf = _owner;
                TalkTime = 0;
                dwarf.TalkTime = 0;
                _talkCooldown = 0;
                // Stops the partner and turns it to face this dwarf; if both have equal X, its
                // facing stays as it was.
                TalkDwarf.GetComponent<PhysicsComponent>().VelocityX = 0;

                if (_owner.Position.X < TalkDwarf.Position.X)
                {
                    TalkDwarf.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft = true;
                }
                if (_owner.Position.X > TalkDwarf.Position.X)
                {
                    TalkDwarf.GetComponent<AnimatedPhysicsComponent>().IsTurnedLeft = false;
                }

                SpeechBalloonFactory.CreateRandomTalk(this, 70, -74);
                SpeechBalloonFactory.CreateRandomTalk(dwarf, 70, -74);
            }


        }

    }
}
