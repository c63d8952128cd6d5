/*
 * Writes and reads the editor's 75×75 tile grid as a text file under Content/Maps, finding tiles
 * through the TileFactory's entity system. Save writes one line per row of 75 space-separated
 * numbers: 0 for an empty cell, otherwise the tile type's integer plus one. Load destroys every
 * tile in the grid, then recreates tiles through the factory from the numbers in file order, and
 * afterwards puts back the tile the factory had selected.
 */
using Microsoft.Xna.Framework.Content;
using MonoGame.Extended.Entities;
using System;
using System.IO;

namespace talvoVan.MapEditor
{
    public class SaveLoadSystem
    {
        private TileFactory _tileFactory;

        public SaveLoadSystem(TileFactory tileFactory) {
            _tileFactory = tileFactory;
        }

        public void Save(string fileName) {
            if (!Directory.Exists("Content/Maps/")) {
                Directory.CreateDirectory("Content/Maps/");
            }

            StreamWriter sw = new StreamWriter("Content/Maps/" + fileName);
            EntityComponentSystem ecs = _tileFactory.EntityComponentSystem;

            // The outer loop is the row (Y) and the inner loop the column (X), matching the tile
            // entity names; a tile of type 2 at X 3, Y 0 is the fourth number on the first line,
            // written as 3.
            for (int i = 0; i < 75; i++) {
                for (int j = 0; j < 75; j++) {
                    Entity tile = ecs.GetEntity("tile X: " + j + " Y: " + i);

                    if (tile != null) {
                        sw.Write((int)tile.GetComponent<TileComponent>().TileType + 1 + " ");
                    }
                    else {
                        sw.Write(0 + " ");
                    }
                }
                sw.WriteLine();
            }

            sw.Close();
        }

        public void Load(string fileName) {
            for (int i = 0; i < 75; i++) {
                for (int j = 0; j < 75; j++) {
                    // Every existing tile is destroyed first, so cells that read 0 in the file end
                    // up empty.
                    Entity entityToDelete = _tileFactory.EntityComponentSystem.GetEntity("tile X: " + j + " Y: " + i);

                    if (entityToDelete != null) {
                        entityToDelete.Destroy();
                    }
                }
            }

            StreamReader sr = new StreamReader("Content/Maps/" + fileName);

            // Splitting on spaces leaves the final line break as a token of its own, which is
            // skipped below.
            string[] text = sr.ReadToEnd().Split(new char[] { ' ' });

            int xCounter = 0;
            int yCounter = 0;
            // TileToCreate is changed for each tile placed, so the current choice is saved here
            // and put back at the end.
            TileEnum originalTile = _tileFactory.TileToCreate;

            foreach (string tileId in text) {
                if (!string.IsNullOrWhiteSpace(tileId)) {
                    // int.Parse accepts the line break stuck to the front of each row's first
                    // number, so that token still reads as a number; a value of 3 becomes TileEnum
                    // value 2.
                    int numberValue = int.Parse(tileId);
                    if (numberValue != 0) {
                        numberValue -= 1;
                        TileEnum tileEnum = (TileEnum)numberValue;
                        _tileFactory.TileToCreate = tileEnum;
                        _tileFactory.CreateTile(xCounter, yCounter);

                    }
                    // Position comes from the count of numbers alone: each number, zero included,
                    // advances X, and every 75th moves to the next row, so line breaks do not
                    // decide where rows start.
                    xCounter++;
                    if (xCounter == 75) {
                        yCounter++;
                        xCounter = 0;
                    }
                }
            }
            _tileFactory.TileToCreate = originalTile;
            sr.Close();
        }
    }
}
