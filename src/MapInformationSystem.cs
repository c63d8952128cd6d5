/*
 * Shows a toggleable panel at the right edge of the screen for the current map. It holds the map's
 * localized name, an objective text chosen by map type, and one symbol per collectible on the map,
 * dimmed until collected. The constructor publishes the static Instance. Initialize reads
 * Session's current map, PlayerData and LanguagePack, so it must run once a map is loaded. Update
 * flips visibility on the MapInfo input, Draw renders only while visible, and UpdateCollection
 * lights up a symbol when its collectible is picked up.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Sprites;
using System.Collections.Generic;

namespace talvoVan
{
    internal class MapInformationSystem
    {
        private Sprite _background;
        private string _mapName, _target, _collections;
        /// <summary>
        /// Collectible symbol sprites keyed by collectible name; UpdateCollection looks them up by
        /// the same name.
        /// </summary>
        private Dictionary<string, Sprite> _collectibles;
        private bool _isVisible;

        public static MapInformationSystem Instance { get; set; }

        public MapInformationSystem()
        {
            _isVisible = false;
            _collectibles = new Dictionary<string, Sprite>();

            Instance = this;
        }
        public void Initialize()
        {
            _background = new Sprite(GameMain.Instance.ContentManager.GetMapInformationWindowBackground());
            // Panel centre sits 150 px left of the right screen edge, at half the screen height;
            // every text and symbol offset is relative to this.
            _background.Position = new Vector2(GameMain.Instance.ScreenWidth - 150, GameMain.Instance.ScreenHeight / 2);
            _mapName = LanguagePack.Instance[Session.Instance.CurrentMap.Name];

            // Map types with no case here show the target_nope text.
            switch (Session.Instance.CurrentMap.MapType)
            {
                case MapType.Search:
                    _target = LanguagePack.Instance["target_findgemtoopenexit"];
                    break;
                case MapType.Rush:
                    _target = LanguagePack.Instance["target_rush"];
                    break;
                case MapType.Charge:
                    _target = LanguagePack.Instance["target_charge"];
                    break;
                case MapType.Collect:
                    _target = LanguagePack.Instance["target_collect"];
                    break;
                case MapType.BossMap:
                    _target = LanguagePack.Instance["target_boss"];
                    break;
                default:
                    _target = LanguagePack.Instance["target_nope"];
                    break;
            }

            _collections = LanguagePack.Instance["collections"];

            CollectiblesService collectibleService = new CollectiblesService();
            List<string> mapCollectibles = collectibleService.SearchByMap(Session.Instance.CurrentMap.FileName);
            // Vertical offset for stacking symbols: each one is 40 px below the previous, starting
            // at the panel centre; the third symbol lands at +80.
            int y = 0;
            foreach (var item in mapCollectibles)
            {
                Sprite sprite = new Sprite(collectibleService.GetCollectionSymbol(item));

                // Collectibles not yet recorded as true in PlayerData are drawn dark grey.
                if (!PlayerData.GetBool(item))
                {
                    sprite.Color = new Color(50, 50, 50);
                }

                sprite.Position = _background.Position + new Vector2(-30, y);

                y += 40;

                // Dictionary.Add throws if the same name is added twice, so the search result must
                // not repeat a name.
                _collectibles.Add(item, sprite);
            }
        }
        public void Update(GameTime gameTime)
        {
            if (GameMain.Instance.InputManager[InputType.MapInfo].IsPressed)
            {
                // Each reported press flips the panel between shown and hidden.
                _isVisible = !_isVisible;
            }
        }
        public void Draw()
        {
            var spriteBatch = GameMain.Instance.SpriteBatch;
            var font = GameMain.Instance.ContentManager.GetTalkFont();
            var verdana = GameMain.Instance.ContentManager.GetVerdanaFont();
            if (_isVisible)
            {
                _background.Draw(spriteBatch);

                spriteBatch.DrawString(font, _mapName, _background.Position + new Vector2(-88, -150), Color.Yellow);
                spriteBatch.DrawString(verdana, _target, _background.Position + new Vector2(-80, -120), Color.White);

                spriteBatch.DrawString(verdana, _collections, _background.Position + new Vector2(-80, -40), Color.White);

                foreach (var item in _collectibles)
                {
                    item.Value.Draw(spriteBatch);
                }
            }
        }
        /// <summary>
        /// Restores full color on the named symbol; the indexer throws KeyNotFoundException for a
        /// name not found on this map in Initialize.
        /// </summary>
        public void UpdateCollection(string collectionName)
        {
            _collectibles[collectionName].Color = Color.White;
        }
    }
}
