/*
 * A map editor button for one TileEnum value that shows that tile's image over the tile-button
 * background. The image is moved and shown or hidden along with the button through the overridden
 * setPosition and SetVisible.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Sprites;
using talvoVan.UI;

namespace talvoVan.MapEditor {
    public class MapCreatorTileButton : Button {
        private TileEnum _tileEnum;
        private string _tileName;

        public TileEnum TileEnum { get { return _tileEnum; } }

        private Sprite _sprite;

        public MapCreatorTileButton(TileEnum tileEnum, string tileName) 
            : base(GameMain.Instance.ContentManager.GetMapEditorSelectTileButtonBackground(), tileName) {
            _tileEnum = tileEnum;
            _tileName = tileName;

            _sprite = TileEnumToTextureService.Instance.GetTextureRegion(tileEnum);
            // Scales the image to 44.8 pixels on each side whatever its size; a 16 by 16 region
            // gets a scale of 2.8 on both axes.
            _sprite.Scale = new Vector2(44.8f / _sprite.BoundingRectangle.Width, 44.8f / _sprite.BoundingRectangle.Height);
        }

        public override void Draw() {
            base.Draw();

            _sprite.Draw(GameMain.Instance.SpriteBatch);
        }

        protected override void setPosition(Vector2 newPosition) {
            base.setPosition(newPosition);

            // Puts the image's position at the button's centre every time the button moves.
            _sprite.Position = new Vector2(_background.Position.X + Width / 2, _background.Position.Y + Height / 2);
        }

        /// <summary>
        /// The image's visibility is set to the button's, so a hidden page hides its images too.
        /// </summary>
        public override void SetVisible(bool visible) {
            base.SetVisible(visible);
            _sprite.IsVisible = visible;
        }
    }
}
