/*
 * Plays a scripted sequence as a queue of steps, where each step is a single CutsceneAction or a
 * list of them run together. Play registers the cutscene with CutsceneSystem, flags the actors so
 * their own control stops, and loads the first step. Each Update advances every action of the
 * current step and moves to the next step only once all of them report finished. When the queue
 * runs dry, the cutscene marks itself finished and releases the actors. Play must come before
 * Update, which otherwise finds no active step.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using System;
using System.Collections.Generic;

namespace talvoVan
{
    public class Cutscene
    {
        public bool IsFinished { get; set; }
        public List<Entity> Actors { get; set; }   
        /// <summary>
        /// Holds either CutsceneAction or List&lt;CutsceneAction&gt; items, which are told apart by
        /// type when dequeued.
        /// </summary>
        private Queue<Object> _cutsceneActions;
        private List<CutsceneAction> _activeActions;

        public Cutscene()
        {
            IsFinished = false;
            _cutsceneActions = new Queue<object>();
            Actors = new List<Entity>();
        }

        public void AddAction(CutsceneAction action)
        {
            _cutsceneActions.Enqueue(action);
        }

        public void AddActionsList(List<CutsceneAction> actionList)
        {
            // The list object itself is queued and later becomes the active step, so later edits
            // to that list change the step.
            _cutsceneActions.Enqueue(actionList);
        }

        public void Play()
        {
        
            CutsceneSystem.Instance.Cutscene = this;
            CutsceneSystem.Instance.IsCutscenePlayed = true;
            foreach(var actor in Actors)
            {
                var enemy = actor.GetComponent<EnemyComponent>();
                if (enemy != null)
                {
                    enemy.AI.IsBeingActor = true;
                }
                var player = actor.GetComponent<PlayerComponent>();
                if(player != null)
                {
                    player.IsBeingActor = true;
                }
                actor.GetComponent<PhysicsComponent>().VelocityX = 0;
            }

            // Loads the first step after freezing the actors and before any Update, so Update
            // always has an active step; an empty queue finishes at once and releases the actors.
            getNextStep();
        }

        public void Update(GameTime gameTime)
        {
            bool allDone = true;
            // Finished actions keep receiving Update until the whole step is done. A step made
            // from an empty list counts as done at once.
            foreach(var action in _activeActions)
            {
                action.Update(gameTime);
                if(!action.IsFinished)
                {
                    allDone = false;
                }
            }

            if(allDone)
            {
                getNextStep();
            }

        }

        private void getNextStep()
        {
            // Once the cutscene has finished, every further Update lands here again and runs the
            // actor release again.
            if (_cutsceneActions.Count == 0)
            {
                IsFinished = true;
                foreach (var actor in Actors)
                {
                    var enemy = actor.GetComponent<EnemyComponent>();
                    if (enemy != null)
                    {
                        enemy.AI.IsBeingActor = false;
                    }
                    var player = actor.GetComponent<PlayerComponent>();
                    if (player != null)
                    {
                        player.IsBeingActor = false;
                    }
                }
                return;
            }

            Object nextAction = _cutsceneActions.Dequeue();
            if (nextAction as List<CutsceneAction> != null)
            {
                _activeActions = nextAction as List<CutsceneAction>;
            }
            else
            {
                var action = nextAction as CutsceneAction;
                _activeActions = new List<CutsceneAction>();
                _activeActions.Add(action);
            }
        }




    }
}
