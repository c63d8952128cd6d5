/*
 * Keeps the active floating texts for the world view. Update advances each text and drops the ones
 * that report Finished. Draw renders the rest through the camera given at construction. Other code
 * adds texts through the static Instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using System.Collections.Generic;

namespace talvoVan
{
    public class TextInWorldSystem
    {
        public static TextInWorldSystem Instance { get; set; }

        private Camera2D _camera;
        private List<TextInWorldObject> _list;
        
        public TextInWorldSystem(Camera2D camera)
        {
            _camera = camera;

            _list = new List<TextInWorldObject>();

            Instance = this;
        }

        public void Update(GameTime gameTime)
        {
            // Finished items are collected first and removed after the loop, because removing from
            // a List inside its own foreach throws InvalidOperationException.
            List<TextInWorldObject> listToBeRemoved = new List<TextInWorldObject>();
            foreach (var item in _list)
            {
                item.Update(gameTime);

                if(item.Finished)
                {
                    listToBeRemoved.Add(item);
                }
            }
            foreach (var item in listToBeRemoved)
            {
                _list.Remove(item);
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (var item in _list)
            {
                item.Draw(spriteBatch, _camera);
            }
        }
        /// <summary>
        /// No duplicate check: an object added twice is updated and drawn twice per frame.
        /// </summary>
        public void AddText(TextInWorldObject newText)
        {
            _list.Add(newText);
        }
    }
}
