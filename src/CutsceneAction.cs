/*
 * Base step of a Cutscene; subclasses override Update and set IsFinished.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    public class CutsceneAction
    {
        public bool IsFinished { get; set; }

        public virtual void Update(GameTime gameTime)
        {

        }
    }
}
