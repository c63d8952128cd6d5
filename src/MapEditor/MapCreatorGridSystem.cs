/*
 * Lets the mouse pick one grid cell in world space and edits tiles there. Grid components are
 * gathered as they attach. Each update maps the mouse through the camera and moves the single
 * highlight to the cell whose 128-pixel square holds it. While a cell is highlighted, the left
 * button asks the TileFactory to place a tile there and the right button destroys the tile entity
 * found by that cell's name. While the bar control reports the mouse over the interface, no cell
 * is highlighted and no tile is touched.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Animations.SpriteSheets;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Sprites;
using System.Collections.Generic;

namespace talvoVan.MapEditor
{
    class MapCreatorGridSystem : ComponentSystem
    {
        private List<GridComponent> _gridFrames;

        /// <summary>
        /// The one highlighted cell, or null; the update keeps its IsActive flag and its 'active'
        /// animation in step with it.
        /// </summary>
        private GridComponent _activeFrame;
        private TileFactory _tileFactory;

        private BarControlSystem _barControlSystem;

        private Camera2D _camera;
        private InputManager _inputManager;

        public MapCreatorGridSystem(Camera2D camera, TileFactory tileFactory, BarControlSystem barControlSystem)
        {
            _camera = camera;
            _gridFrames = new List<GridComponent>();
            _tileFactory = tileFactory;
            _inputManager = GameMain.Instance.InputManager;
            _barControlSystem = barControlSystem;
        }

        /// <summary>
        /// Only GridComponents are kept; any other attached component is ignored.
        /// </summary>
        protected override void OnComponentAttached(EntityComponent component)
        {
            GridComponent gridComponent = component as GridComponent;
            if (gridComponent != null)
            {
                _gridFrames.Add(gridComponent);
            }
        }


        public override void Update(GameTime gameTime)
        {
            // The mouse is converted to world coordinates because the grid entities sit in world
            // space and the camera pans and zooms.
            Vector2 mousePosition = _camera.ScreenToWorld(_inputManager.MouseX, _inputManager.MouseY);


            bool mouseOverGridComponent = false;
            if (_barControlSystem.MouseOverUI == false)
            {

                foreach (GridComponent component in _gridFrames)
                {
                    Vector2 componentPosition = component.Position;
                    AnimatedSprite componentChange = component.Entity.GetComponent<TransformableComponent<Sprite>>().Target as AnimatedSprite;
                    // This is a 128-pixel square centred on the cell with strict bounds, so a
                    // mouse exactly on a line between cells matches none and the highlight is
                    // cleared.
                    if (mousePosition.X > componentPosition.X - 64 &&
                        mousePosition.X < componentPosition.X + 64 &&
                        mousePosition.Y > componentPosition.Y - 64 &&
                        mousePosition.Y < componentPosition.Y + 64)
                    {

                        // The old cell goes back to 'inactive' before the new one turns 'active',
                        // so at most one cell is highlighted; staying on the same cell changes
                        // nothing.
                        if (_activeFrame == null)
                        {
                            _activeFrame = component;
                            componentChange.Play("active");
                            component.Entity.GetComponent<GridComponent>().IsActive = true;
                        }
                        else if (component != _activeFrame)
                        {
                            AnimatedSprite oldActiveFrame = (_activeFrame.Entity.GetComponent<TransformableComponent<Sprite>>().Target as AnimatedSprite);
                            oldActiveFrame.Play("inactive");
                            _activeFrame.Entity.GetComponent<GridComponent>().IsActive = false;
                            _activeFrame = component;
                            componentChange.Play("active");
                            component.Entity.GetComponent<GridComponent>().IsActive = true;
                        }

                        mouseOverGridComponent = true;

                    }
                }
            }

            // Reached when the mouse is off the grid or over the interface, and the highlight is
            // dropped.
            if (!mouseOverGridComponent)
            {
                if (_activeFrame != null)
                {
                    AnimatedSprite activeComponentChange = _activeFrame.Entity.GetComponent<TransformableComponent<Sprite>>().Target as AnimatedSprite;
                    activeComponentChange.Play("inactive");
                    _activeFrame.Entity.GetComponent<GridComponent>().IsActive = false;
                }
                _activeFrame = null;
            }

            if (_activeFrame != null)
            {
                // Pressed and held both count, so dragging with a button down paints or erases
                // along the path, and each such update replaces the tile in the cell again.
                if (_inputManager.LeftMouseButton.IsHeld || _inputManager.LeftMouseButton.IsPressed)
                {
                    _tileFactory.CreateTile(_activeFrame.X, _activeFrame.Y);
                }
                if (_inputManager.RightMouseButton.IsHeld || _inputManager.RightMouseButton.IsPressed)
                {
                    // The name must match the format TileFactory.CreateTile uses, so cell 3, 5
                    // gives 'tile X: 3 Y: 5'. An empty cell yields null and nothing happens.
                    Entity tileEntity = _tileFactory.EntityComponentSystem.GetEntity("tile X: " + _activeFrame.X + " Y: " + _activeFrame.Y);
                    if (tileEntity != null)
                        tileEntity.Destroy();
                }
            }
        }

    }

}
