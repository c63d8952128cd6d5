/*
 * Fills the entity system with a 75 by 75 grid of frame entities. Each one holds an animated frame
 * sprite and a GridComponent with its cell indices.
 */
using MonoGame.Extended.Animations;
using MonoGame.Extended.Animations.SpriteSheets;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;
using MonoGame.Extended.TextureAtlases;
using Microsoft.Xna.Framework;

namespace talvoVan.MapEditor
{
    public class GridEntityFactory
    {

        public static void CreateGrid(EntityComponentSystem entityComponentSystem)
        {
            TextureAtlas textureAtlas = GameMain.Instance.ContentManager.GetMapEditorFrameAtlas();

            for (int x = 0; x < 75; x++)
            {
                for (int y = 0; y < 75; y++)
                {
                    // Cells are 128 pixels wide and placed by their centre: cell 0 sits at 64 and
                    // cell 74 at 74 * 128 + 64 = 9536, so the grid covers 0 to 9600 on each axis.
                    Entity entity = entityComponentSystem.CreateEntity(new Vector2(x * 128 + 64, y * 128 + 64));

                    var factory = new SpriteSheetAnimationFactory(textureAtlas);

                    factory.Add(
                        "inactive",
                        new SpriteSheetAnimationData(new int[] { 0 }));
                    factory.Add(
                         "active",
                         new SpriteSheetAnimationData(new int[] { 1 }));


                    entity.AttachComponent(new TransformableComponent<Sprite>(new AnimatedSprite(factory)));
                    entity.AttachComponent(new GridComponent(x, y));

                }
            }
        }

    }
}
