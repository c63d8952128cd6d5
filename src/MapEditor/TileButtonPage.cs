/*
 * Holds one page of map editor tile buttons that are shown or hidden together, linked to its
 * neighbours through Next and Previous, which stay null at the two ends of a chain.
 */
using System.Collections.Generic;

namespace talvoVan.MapEditor {
    public class TileButtonPage {
        private List<MapCreatorTileButton> _buttons;
        public TileButtonPage Next { get; set; }
        public TileButtonPage Previous { get; set; }

        public TileButtonPage() {
            _buttons = new List<MapCreatorTileButton>();
        }

        public void Add(MapCreatorTileButton button) {
            _buttons.Add(button);
        }

        public void SetVisible(bool isVisible) {
            foreach (MapCreatorTileButton btn in _buttons) {
                btn.SetVisible(isVisible);
            }
        }

        /// <summary>
        /// Sets both links at once, so the page before also points forward to this one.
        /// </summary>
        public void SetPrevious(TileButtonPage previousGroup) {
            Previous = previousGroup;
            previousGroup.Next = this;
        }
    }
}
