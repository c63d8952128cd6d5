/*
 * Draws one selectable map tile with an optional type icon and golden border. Each update colours
 * the tile from its hover, finished and available flags. Setting Map chooses the icon from the
 * map's type. Draw uses the colour from the last Update, so Update should run first.
 */
using MonoGame.Extended;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    public class MapTile
    {
        private Map _map;
        private Sprite _tile;
        private Sprite _icon;
        private Sprite _goldenBorder;

        public Map Map
        {
            get => _map;
            // Assignment goes through setMap, so assigning a map also sets the icon; assigning
            // null throws because its MapType is read.
            set => setMap(value);
        }

        public bool IsFinished { get; set; }
        public bool IsAvailable { get; set; }
        public bool IsMouseOver { get; set; }
        public bool HasGoldenBorder { get; set; }

        /// <summary>
        /// The icon starts unset, and the border is built here but drawn only when HasGoldenBorder
        /// is true.
        /// </summary>
        public MapTile(Vector2 position)
        {
            _tile = new Sprite(GameMain.Instance.ContentManager.GetMapTile());
            _tile.Position = position;
            _goldenBorder = new Sprite(GameMain.Instance.ContentManager.GetGoldenBorder());
            _goldenBorder.Position = position;

        }

        public void Update(GameTime gameTime)
        {
            // Screen mouse coordinates are compared with the tile position directly, with no
            // camera transform.
            Vector2 mousePosition = new Vector2(GameMain.Instance.InputManager.MouseX, GameMain.Instance.InputManager.MouseY);
            // The hover box is 90 by 50 pixels around the position and open at its edges.
            if (mousePosition.X < _tile.Position.X + 45 &&
                mousePosition.X > _tile.Position.X - 45 &&
                mousePosition.Y < _tile.Position.Y + 25 &&
                mousePosition.Y > _tile.Position.Y - 25)
            {
                IsMouseOver = true;
            }
            else
            {
                IsMouseOver = false;
            }

            // Finished takes precedence over available, and hovering only picks a lighter shade of
            // the same state. A tile that is neither turns white on hover and dark grey otherwise.
            if (IsMouseOver)
            {
                if (IsFinished)
                {
                    _tile.Color = Color.LimeGreen;
                }
                else if (IsAvailable)
                {
                    _tile.Color = Color.GreenYellow;
                }
                else
                {
                    _tile.Color = Color.White;
                }
            }
            else
            {
                if (IsFinished)
                {
                    _tile.Color = Color.Green;
                }
                else if (IsAvailable)
                {
                    _tile.Color = Color.YellowGreen;
                }
                else
                {
                    _tile.Color = Color.DarkGray;
                }
            }
        }

        public void Draw()
        {
            SpriteBatch spriteBatch = GameMain.Instance.SpriteBatch;

            // Drawn in layers: the tile first, then the icon, then the border on top.
            _tile.Draw(spriteBatch);
            if (_icon != null)
                _icon.Draw(spriteBatch);
            if (HasGoldenBorder)
                _goldenBorder.Draw(spriteBatch);
           
        }


        public void SetIcon(MapIcon icon)
        {
            _icon = new Sprite(GameMain.Instance.ContentManager.GetMapIcon(icon));
            _icon.Position = _tile.Position;
        }

        private void setMap(Map map)
        {
            _map = map;
            // A map type outside these four cases keeps whatever icon was set before.
            switch (_map.MapType)
            {
                case MapType.Search:
                    SetIcon(MapIcon.Search);
                    break;
                case MapType.Rush:
                    SetIcon(MapIcon.Rush);
                    break;
                case MapType.Collect:
                    SetIcon(MapIcon.Collect);
                    break;
                case MapType.Charge:
                    SetIcon(MapIcon.Charge);
                    break;
            }
        }
    }
}
