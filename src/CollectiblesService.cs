/*
 * Keeps a fixed list of collectible identifiers of the form map_collection and answers queries by
 * splitting each identifier at its first underscore. The part before the underscore names the map,
 * and the part after it names the collection. Completion checks look up each matching identifier
 * as a boolean in PlayerData. Symbol lookup passes only the collection part to the content
 * manager.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    public class CollectiblesService
    {
        private List<string> _collectibles;

        public CollectiblesService()
        {
            // Every entry needs an underscore. Without one, IndexOf returns -1, so SearchByMap's
            // Substring(0, -1) throws, and SearchByCollection compares the whole string instead.
            _collectibles = new List<string>() { "MinesSearch01_snail",
                                                 "MinesSearch02_snail",
                                                 "MinesSearch03_snail",
                                                 "MinesRush01_snail",
                                                 "MinesRush02_snail",
                                                 "MinesRush03_snail",
                                                 "MinesCollect01_snail",
                                                 "MinesCollect02_snail",
                                                 "MinesCollect03_snail",
                                                 "MinesCharge01_snail"
                                                };
        }

        public List<string> SearchByCollection(string collectionName)
        {
            var list = new List<string>();

            foreach (var item in _collectibles)
            {
                // For "MinesRush02_snail", the underscore is at index 11, so the substring from
                // index 12 is "snail". The comparison is exact and case-sensitive.
                if (item.Substring(item.IndexOf('_') + 1) == collectionName)
                {
                    list.Add(item);
                }
            }

            return list;
        }

        public List<string> SearchByMap(string mapName)
        {
            var list = new List<string>();

            foreach (var item in _collectibles)
            {
                // The same identifier yields "MinesRush02". A map can match items from several
                // collections.
                if (item.Substring(0, item.IndexOf("_")) == mapName)
                {
                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// An unknown collection gives an empty search result, so this returns true. The loop
        /// checks every item and does not stop at the first unfinished one.
        /// </summary>
        public bool IsCollectionFinished(string collectionName)
        {
            bool isFinished = true;
            foreach (var collectionItem in SearchByCollection(collectionName))
            {
                if (!PlayerData.GetBool(collectionItem))
                {
                    isFinished = false;
                }
            }

            return isFinished;
        }

        public Texture2D GetCollectionSymbol(string fullName)
        {
            // fullName uses the same map_collection form. Only the collection part is used, so all
            // items in one collection share a symbol.
            var name = fullName.Substring(fullName.IndexOf('_') + 1);
            return GameMain.Instance.ContentManager.GetCollectionSymbol(name);
        }

    }
}
