/*
 * A toolbar button for one map editor category, drawn on the group button background with its
 * caption in navy Verdana on top; it keeps the page it was built with, readable through Group.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace talvoVan.MapEditor
{
    public class GroupButton : UI.Button
    {
        private TileButtonPage _group;
        public TileButtonPage Group { get { return _group; } }

        public GroupButton(TileButtonPage group, string groupName) 
            : base(GameMain.Instance.ContentManager.GetMapEditorGroupButtonBackground(), groupName) {
            _group = group;
        }

        public override void Draw() {
            base.Draw();

            // Centres the caption on an estimate of 10 pixels per character with integer halving:
            // "tiles" has length 5, 5 / 2 = 2, so the text starts 20 pixels left of centre and 8
            // pixels above it.
            GameMain.Instance.SpriteBatch.DrawString(GameMain.Instance.ContentManager.GetVerdanaFont(), 
                                                     _description, 
                                                     new Vector2(_background.Position.X + Width / 2 - _description.Length / 2 * 10, 
                                                                 _background.Position.Y + Height / 2 - 8),
                                                     Color.Navy);
        }
    }
}
