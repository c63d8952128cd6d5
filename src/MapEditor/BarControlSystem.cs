/*
 * Runs the map editor's top toolbar, which slides up out of view and back down. The constructor
 * lays out background sprites, splits five button lists into linked pages that fit the screen
 * width, and places five category buttons and two page arrows. Update, given each frame's time,
 * handles clicks only while the bar is fully down: tile selection, option commands, category
 * changes and page steps. It then updates every button and, during a hide or a show, moves all
 * parts by the same step. The selected tile button sets what the shared TileFactory creates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Sprites;
using talvoVan.UI;
using System.Collections.Generic;
using System.Linq;

namespace talvoVan.MapEditor {
    public class BarControlSystem
    {
        //----------------------BAR----------------------
        private List<Sprite> _barBackground;
        private ContentManager _contentManager;
        /// <summary>
        /// True from the frame a hide starts until a show finishes, so clicks on the bar's buttons
        /// are handled only while the bar is fully down.
        /// </summary>
        private bool _isBarHidden;
        /// <summary>
        /// The click that starts a show also clears the hide flag, so a show begun during a hide
        /// does not have both moves cancel each other in the same frame.
        /// </summary>
        private bool _hiddingBar;
        private bool _showingBar;
        private InputManager _inputManager;
        /// <summary>
        /// Recomputed from false at the start of every Update.
        /// </summary>
        private bool _mouseOverUI;

        /// <summary>
        /// Height of the strip at the bottom of the shown bar that starts a hide when clicked (Y 89
        /// to 96); the hide stops just past Y -89, so about this much of the bar stays on screen.
        /// </summary>
        public int LowerPartHeight { get { return 7; } }
        public int BarHeight { get { return 96; } }
        /// <summary>
        /// Width in pixels of each background sprite column, used as the step in buildBar.
        /// </summary>
        public int BarWidth { get { return 32; } }
        public bool IsBarHidden { get { return _isBarHidden; } }
        public bool MouseOverUI { get { return _mouseOverUI; } }
        //-----------------------------------------------

        //--------------TILES BUTTONS--------------------
        private MapCreatorTileButton _activeButton;
        /// <summary>
        /// Each list comes from ListButtonsService and its buttons are also placed on pages;
        /// _tileButtons must not be empty, and _optionsButtons must hold at least five buttons
        /// because Update reads indexes 0 to 4.
        /// </summary>
        private List<MapCreatorTileButton> _tileButtons;
        private List<MapCreatorTileButton> _objectsButtons;
        private List<MapCreatorTileButton> _enemiesButtons;
        private List<MapCreatorTileButton> _levelObjectsButtons;
        private List<MapCreatorTileButton> _optionsButtons;
        //-----------------------------------------------

        //--------------GROUPS BUTTONS-------
        private GroupButton _tilesGroupButton;
        private GroupButton _objectsGroupButton;
        private GroupButton _enemiesGroupButton;
        private GroupButton _levelObjectsGroupButton;
        private GroupButton _optionsGroupButton;
        private GroupButton _activeGroupButton;

        /// <summary>
        /// The page whose buttons are visible; after construction only changeActiveGroup changes
        /// it, which keeps the arrows in step with it.
        /// </summary>
        private TileButtonPage _activeTileGroup;
        private ArrowButton _rightArrowButton;
        private ArrowButton _leftArrowButton;

        /// <summary>
        /// Linked pages per category, in button order; a click on a category button always goes to
        /// index 0 of its list.
        /// </summary>
        private List<TileButtonPage> _tileGroups;
        private List<TileButtonPage> _objectGroups;
        private List<TileButtonPage> _enemiesGroups;
        private List<TileButtonPage> _levelObjectsGroups;
        private List<TileButtonPage> _optionsGroups;
        //-----------------------------------------------

        private TileFactory _tileFactory;
        private SaveLoadSystem _saveLoadSystem;

        /// <summary>
        /// Pixels per second for sliding the bar; with a 16 ms frame each step is 160 * 16 / 1000 =
        /// 2.56 pixels, so a hide to -89 takes about 35 frames.
        /// </summary>
        private static float HiddingShowingSpeed = 160;

        public BarControlSystem(TileFactory tileFactory, SaveLoadSystem saveLoadSystem) {
            // Shared services come from GameMain.Instance, so it must be set up before the toolbar
            // is built; _contentManager and _barBackground have to be set before buildBar uses
            // them.
            _contentManager = GameMain.Instance.ContentManager;
            _barBackground = new List<Sprite>();
            buildBar();
            _isBarHidden = false;
            _hiddingBar = false;
            _showingBar = false;
            _inputManager = GameMain.Instance.InputManager;
            _mouseOverUI = false;

            _tileFactory = tileFactory;
            _saveLoadSystem = saveLoadSystem;

            _tileButtons = ListButtonsService.ListTileButtons();
            _objectsButtons = ListButtonsService.ListObjectsButtons();
            _enemiesButtons = ListButtonsService.ListEnemiesButtons();
            _levelObjectsButtons = ListButtonsService.ListLevelObjectsButtons();
            _optionsButtons = ListButtonsService.ListOptionsButtons();

            // Starts with the first tile button selected; this line and the [0] page lookups below
            // throw if a list is empty.
            _activeButton = _tileButtons[0];
            _tileButtons[0].IsActive = true;

            // Button slots per page: the screen width less 500 pixels, divided by the button width
            // plus a 5-pixel gap; 1280 wide with 50-pixel buttons gives 780 / 55 = 14. buildGroups
            // divides by this value, so it must be at least 1.
            int tilesOnScreen = (GameMain.Instance.ScreenWidth - 500) / (_tileButtons[0].Width + 5); // + 5 (space between btns)
            _tileGroups = buildGroups(_tileButtons, tilesOnScreen);
            _objectGroups = buildGroups(_objectsButtons, tilesOnScreen);
            _enemiesGroups = buildGroups(_enemiesButtons, tilesOnScreen);
            _levelObjectsGroups = buildGroups(_levelObjectsButtons, tilesOnScreen);
            _optionsGroups = buildGroups(_optionsButtons, tilesOnScreen);

            // buildGroups leaves every page hidden, so the first tiles page is shown here and made
            // current.
            _tileGroups[0].SetVisible(true);
            _activeTileGroup = _tileGroups[0];

            // Each category button is given its category's first page and takes its caption from
            // LanguagePack.
            _tilesGroupButton = new GroupButton(_tileGroups[0], LanguagePack.Instance["tiles"]);
            _objectsGroupButton = new GroupButton(_objectGroups[0], LanguagePack.Instance["objects"]);
            _enemiesGroupButton = new GroupButton(_enemiesGroups[0], LanguagePack.Instance["enemies"]);
            _levelObjectsGroupButton = new GroupButton(_levelObjectsGroups[0], LanguagePack.Instance["level"]);
            _optionsGroupButton = new GroupButton(_optionsGroups[0], LanguagePack.Instance["options"]);

            // Category buttons sit in three columns counted back from the right edge, each Width +
            // 20 wide, in rows at Y 8 and 48; with 100-pixel buttons on a 1280 screen the columns
            // start at X 920, 1040 and 1160. Options has the last column to itself, placed by the
            // level button's width.
            _tilesGroupButton.Position = new Vector2(GameMain.Instance.ScreenWidth - (_tilesGroupButton.Width + 20) * 3, 8);
            _objectsGroupButton.Position = new Vector2(GameMain.Instance.ScreenWidth - (_objectsGroupButton.Width + 20) * 3, 48);

            _enemiesGroupButton.Position = new Vector2(GameMain.Instance.ScreenWidth - (_enemiesGroupButton.Width + 20) * 2, 8);
            _levelObjectsGroupButton.Position = new Vector2(GameMain.Instance.ScreenWidth - (_levelObjectsGroupButton.Width + 20) * 2, 48);

            _optionsGroupButton.Position = new Vector2(GameMain.Instance.ScreenWidth - (_levelObjectsGroupButton.Width + 20) * 1, 8);

            _activeGroupButton = _tilesGroupButton;
            _tilesGroupButton.IsActive = true;

            // true is passed for the left arrow and false for the right one.
            _leftArrowButton = new ArrowButton(true);
            _rightArrowButton = new ArrowButton(false);

            // Both arrows sit at Y 13, just left of the first category column; with 100-pixel
            // category buttons and 20-pixel arrows on a 1280 screen, the right arrow is at X 920 -
            // 20 - 10 = 890 and the left at X 920 - 30 - 20 - 10 = 860.
            _rightArrowButton.Position = new Vector2(GameMain.Instance.ScreenWidth - (_tilesGroupButton.Width + 20) * 3 - _rightArrowButton.Width - 10, 13);
            _leftArrowButton.Position = new Vector2(GameMain.Instance.ScreenWidth - (_tilesGroupButton.Width + 20) * 3 - 30 - (_rightArrowButton.Width - 10) * 2 - 10, 13);

            // For the first tiles page the left arrow is off, and the right arrow is on only if
            // the tiles need a second page.
            updateArrowButtons();
        }

        public void Update(GameTime gameTime) {
            _mouseOverUI = false;
            if (!_isBarHidden) {
                float mouseX = _inputManager.MouseX;
                float mouseY = _inputManager.MouseY;

                // Anything from the top of the screen down to Y 96 counts as over the bar, whether
                // or not a button is under the pointer.
                if (mouseY <= BarHeight) {
                    _mouseOverUI = true;
                }

                // A click in the grab strip (Y 89 to 96) marks the bar hidden at once, so the next
                // frame already takes the hidden branch while _hiddingBar carries the slide; the
                // rest of this frame's click checks still run.
                if (mouseY >= BarHeight - LowerPartHeight && _inputManager.LeftMouseButton.IsPressed && mouseY <= BarHeight) {
                    _isBarHidden = true;
                    _hiddingBar = true;
                }

                // Rebuilt every frame from the four selectable categories; option buttons are
                // handled by index below and never become the selection.
                List<MapCreatorTileButton> listOfAllTileButtons = new List<MapCreatorTileButton>();
                listOfAllTileButtons.AddRange(_tileButtons);
                listOfAllTileButtons.AddRange(_objectsButtons);
                listOfAllTileButtons.AddRange(_enemiesButtons);
                listOfAllTileButtons.AddRange(_levelObjectsButtons);

                foreach (MapCreatorTileButton btn in listOfAllTileButtons) {
                    // Clicking a button that is not already selected moves the selection to it and
                    // sets the tile the factory creates.
                    if (btn.IsMouseOver && _inputManager.LeftMouseButton.IsPressed && !btn.IsActive) {
                        _activeButton.IsActive = false;
                        btn.IsActive = true;
                        _activeButton = btn;
                        _tileFactory.TileToCreate = btn.TileEnum;
                    }
                }
                // Option 0 saves the current map under its file name plus .maptiles, and option 1
                // loads that same name; SaveLoadSystem puts both under Content/Maps.
                if (_optionsButtons[0].IsMouseOver && _inputManager.LeftMouseButton.IsPressed) {
                    _saveLoadSystem.Save(Session.Instance.CurrentMap.FileName + ".maptiles");

                }
                if (_optionsButtons[1].IsMouseOver && _inputManager.LeftMouseButton.IsPressed) {
                    _saveLoadSystem.Load(Session.Instance.CurrentMap.FileName + ".maptiles");
                }
                // Option 2 switches to the main menu state.
                if (_optionsButtons[2].IsMouseOver && _inputManager.LeftMouseButton.IsPressed)
                {
                    GameMain.Instance.StateManager.SetStateAndReinitialize(States.main_menu);
                }
                if (_optionsButtons[3].IsMouseOver && _inputManager.LeftMouseButton.IsPressed) {
                    // Fills the 75×75 grid: each cell has a one-in-three chance of ground,
                    // one-in-three of solid ground, and one-in-three of staying as it was. The tile
                    // to paint goes back to the selected one afterwards.
                    for (int x = 0; x < 75; x++) {
                        for (int y = 0; y < 75; y++) {
                            switch (GameMain.Instance.Random.Next(3)) {
                                case 1:
                                    _tileFactory.TileToCreate = TileEnum.ground;
                                    _tileFactory.CreateTile(x, y);
                                    break;
                                case 2:
                                    _tileFactory.TileToCreate = TileEnum.solid_ground;
                                    _tileFactory.CreateTile(x, y);
                                    break;
                            }
                        }
                    }
                    _tileFactory.TileToCreate = _activeButton.TileEnum;
                }
                // Option 4 loads the Default player data, then switches to the game state.
                if(_optionsButtons[4].IsMouseOver && _inputManager.LeftMouseButton.IsPressed) {
                    PlayerData.LoadPlayerData("Default");
                    GameMain.Instance.StateManager.SetStateAndReinitialize(States.game);
                }

                // A category click acts only on a category that is not already active, so clicking
                // the current one keeps its current page instead of going back to the first.
                if (_tilesGroupButton.IsMouseOver && _inputManager.LeftMouseButton.IsPressed && !_tilesGroupButton.IsActive) {
                    _activeGroupButton.IsActive = false;
                    _tilesGroupButton.IsActive = true;
                    _activeGroupButton = _tilesGroupButton;
                    changeActiveGroup(_tileGroups[0]);
                }
                if (_objectsGroupButton.IsMouseOver && _inputManager.LeftMouseButton.IsPressed && !_objectsGroupButton.IsActive) {
                    _activeGroupButton.IsActive = false;
                    _objectsGroupButton.IsActive = true;
                    _activeGroupButton = _objectsGroupButton;
                    changeActiveGroup(_objectGroups[0]);

                }
                if (_enemiesGroupButton.IsMouseOver && _inputManager.LeftMouseButton.IsPressed && !_enemiesGroupButton.IsActive) {
                    _activeGroupButton.IsActive = false;
                    _enemiesGroupButton.IsActive = true;
                    _activeGroupButton = _enemiesGroupButton;
                    changeActiveGroup(_enemiesGroups[0]);

                }
                if (_levelObjectsGroupButton.IsMouseOver && _inputManager.LeftMouseButton.IsPressed && !_levelObjectsGroupButton.IsActive) {
                    _activeGroupButton.IsActive = false;
                    _levelObjectsGroupButton.IsActive = true;
                    _activeGroupButton = _levelObjectsGroupButton;
                    changeActiveGroup(_levelObjectsGroups[0]);

                }
                if (_optionsGroupButton.IsMouseOver && _inputManager.LeftMouseButton.IsPressed && !_optionsGroupButton.IsActive) {
                    _activeGroupButton.IsActive = false;
                    _optionsGroupButton.IsActive = true;
                    _activeGroupButton = _optionsGroupButton;
                    changeActiveGroup(_optionsGroups[0]);

                }

                // The arrows step to the previous or next page of the current category;
                // changeActiveGroup then sets the arrows from the new page's neighbours.
                if (_leftArrowButton.IsMouseOver && _inputManager.LeftMouseButton.IsPressed) {
                    changeActiveGroup(_activeTileGroup.Previous);
                }
                if (_rightArrowButton.IsMouseOver && _inputManager.LeftMouseButton.IsPressed) {
                    changeActiveGroup(_activeTileGroup.Next);
                }
            }
            else {
                // While the bar is hidden, only the strip within LowerPartHeight pixels of the top
                // of the screen reacts, and a click there starts the show animation, turning back
                // a hide still under way.
                if (_inputManager.MouseY < LowerPartHeight) {
                    _mouseOverUI = true;
                    if (_inputManager.LeftMouseButton.IsPressed) {
                        _showingBar = true;
                        _hiddingBar = false;
                    }
                }
            }

            // Every button of every category and page is updated each frame, whether the bar is
            // hidden or shown, before this frame's slide moves it.
            foreach (MapCreatorTileButton btn in _tileButtons) {
                btn.Update(gameTime);
            }
            foreach (MapCreatorTileButton btn in _objectsButtons) {
                btn.Update(gameTime);
            }
            foreach (MapCreatorTileButton btn in _enemiesButtons) {
                btn.Update(gameTime);
            }
            foreach (MapCreatorTileButton btn in _levelObjectsButtons) {
                btn.Update(gameTime);
            }
            foreach (MapCreatorTileButton btn in _optionsButtons) {
                btn.Update(gameTime);
            }

            _tilesGroupButton.Update(gameTime);
            _objectsGroupButton.Update(gameTime);
            _enemiesGroupButton.Update(gameTime);
            _levelObjectsGroupButton.Update(gameTime);
            _optionsGroupButton.Update(gameTime);

            _leftArrowButton.Update(gameTime);
            _rightArrowButton.Update(gameTime);

            // While hiding, the background, the tile and option buttons, the category buttons and
            // the arrows all move up by the same step, so their layout is kept.
            if (_hiddingBar) {
                foreach (Sprite sprite in _barBackground) {
                    sprite.Position = sprite.Position - new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                }

                foreach (MapCreatorTileButton btn in _tileButtons) {
                    btn.Position -= new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);

                }
                foreach (MapCreatorTileButton btn in _objectsButtons) {
                    btn.Position -= new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);

                }
                foreach (MapCreatorTileButton btn in _enemiesButtons) {
                    btn.Position -= new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);

                }
                foreach (MapCreatorTileButton btn in _levelObjectsButtons) {
                    btn.Position -= new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);

                }
                foreach (MapCreatorTileButton btn in _optionsButtons) {
                    btn.Position = btn.Position - new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                }

                _tilesGroupButton.Position -= new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                _objectsGroupButton.Position -= new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                _enemiesGroupButton.Position -= new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                _levelObjectsGroupButton.Position -= new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                _optionsGroupButton.Position -= new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);

                // Hiding stops once the first background sprite is above -BarHeight +
                // LowerPartHeight = -89; the arrows below still take this frame's step, so they
                // stay in line with the rest.
                if (_barBackground.First().Position.Y < -BarHeight + LowerPartHeight) {
                    _hiddingBar = false;
                }

                _leftArrowButton.Position -= new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                _rightArrowButton.Position -= new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
            }
            // Showing moves everything back down by the same step. Only when the first sprite
            // reaches Y 0 or more does the bar count as shown and accept clicks again. Y is not
            // clamped, so it rests where the last step leaves it.
            if (_showingBar) {
                foreach (Sprite sprite in _barBackground) {
                    sprite.Position = sprite.Position + new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                }

                foreach (MapCreatorTileButton btn in _tileButtons) {
                    btn.Position += new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                }
                foreach (MapCreatorTileButton btn in _objectsButtons) {
                    btn.Position += new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                }
                foreach (MapCreatorTileButton btn in _enemiesButtons) {
                    btn.Position += new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);

                }
                foreach (MapCreatorTileButton btn in _levelObjectsButtons) {
                    btn.Position += new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                }
                foreach (MapCreatorTileButton btn in _optionsButtons) {
                    btn.Position = btn.Position + new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                }

                _tilesGroupButton.Position += new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                _objectsGroupButton.Position += new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                _enemiesGroupButton.Position += new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                _levelObjectsGroupButton.Position += new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                _optionsGroupButton.Position += new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);

                _leftArrowButton.Position += new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                _rightArrowButton.Position += new Vector2(0, HiddingShowingSpeed * gameTime.ElapsedGameTime.Milliseconds / 1000);
                if (_barBackground.First().Position.Y >= 0) {
                    _showingBar = false;
                    _isBarHidden = false;
                }
            }
        }
        //---DRAW---
        public void Draw() {
            SpriteBatch spriteBatch = GameMain.Instance.SpriteBatch;

            foreach (Sprite sprite in _barBackground) {
                sprite.Draw(spriteBatch);
            }

            foreach (MapCreatorTileButton btn in _tileButtons) {
                btn.Draw();
            }
            foreach (MapCreatorTileButton btn in _objectsButtons) {
                btn.Draw();
            }
            foreach (MapCreatorTileButton btn in _enemiesButtons) {
                btn.Draw();
            }
            foreach (MapCreatorTileButton btn in _levelObjectsButtons) {
                btn.Draw();
            }
            foreach (MapCreatorTileButton btn in _optionsButtons) {
                btn.Draw();
            }
            _tilesGroupButton.Draw();
            _objectsGroupButton.Draw();
            _enemiesGroupButton.Draw();
            _levelObjectsGroupButton.Draw();
            _optionsGroupButton.Draw();

            _leftArrowButton.Draw();
            _rightArrowButton.Draw();
        }

        /// <summary>
        /// Lays one sprite per 32-pixel column across the top, plus one extra so a width that is
        /// not a multiple of 32 is still covered: 1366 / 32 = 42 gives 43 sprites, reaching X 1376.
        /// Origin (0, 0) makes each Position the sprite's top-left corner.
        /// </summary>
        private void buildBar() {
            int widthNeeded = GameMain.Instance.ScreenWidth / BarWidth;

            for (int i = 0; i < widthNeeded + 1; i++) {
                Sprite newSprite = new Sprite(_contentManager.GetMapEditorUIBackground());
                newSprite.Origin = new Vector2(0, 0);
                newSprite.Position = new Vector2(i * BarWidth, 0);

                _barBackground.Add(newSprite);
            }
        }

        /// <summary>
        /// Each arrow is active only when the current page has a neighbour on that side.
        /// </summary>
        private void updateArrowButtons() {
            if (_activeTileGroup.Previous == null) {
                _leftArrowButton.IsActive = false;
            }
            else {
                _leftArrowButton.IsActive = true;
            }
            if (_activeTileGroup.Next == null) {
                _rightArrowButton.IsActive = false;
            }
            else {
                _rightArrowButton.IsActive = true;
            }
        }

        /// <summary>
        /// Splits a category's buttons into pages of tilesOnScreen, rounding the page count up: 30
        /// buttons at 14 per page gives 30 / 14 = 2 with 2 left over, so 3 pages of 14, 14 and 2.
        /// An empty list gives no pages.
        /// </summary>
        private List<TileButtonPage> buildGroups(List<MapCreatorTileButton> buttonsList, int tilesOnScreen) {
            List<TileButtonPage> tileGroups = new List<TileButtonPage>();

            int neededGroups = buttonsList.Count / tilesOnScreen;
            if (buttonsList.Count % tilesOnScreen != 0) {
                neededGroups++;
            }
            int tileIndex = 0;

            for (int groupIndex = 0; groupIndex < neededGroups; groupIndex++) {
                TileButtonPage newGroup = new TileButtonPage();
                // Slot positions restart at X 25 on every page, so all pages use the same row and
                // only visibility tells them apart; each slot is a button width plus 5 pixels.
                for (int j = 0; j < tilesOnScreen; j++) {
                    MapCreatorTileButton newButton = buttonsList[tileIndex];
                    tileIndex++;
                    newButton.Position = new Vector2(25 + j * (newButton.Width + 5), 12);
                    newGroup.Add(newButton);
                    // Ends the last page early when the buttons run out.
                    if (tileIndex == buttonsList.Count) {
                        break;
                    }
                }
                // Each page after the first is linked both ways to the one before it, which gives
                // the chain the arrows walk through.
                if (groupIndex > 0) {
                    newGroup.SetPrevious(tileGroups[groupIndex - 1]);
                }

                // Every page starts hidden; the constructor shows the one it needs.
                newGroup.SetVisible(false);
                tileGroups.Add(newGroup);
            }

            return tileGroups;
        }

        /// <summary>
        /// The old page is hidden before the new one is shown, so passing the current page leaves
        /// it visible.
        /// </summary>
        private void changeActiveGroup(TileButtonPage newActiveGroup) {
            _activeTileGroup.SetVisible(false);
            _activeTileGroup = newActiveGroup;
            _activeTileGroup.SetVisible(true);

            updateArrowButtons();
        }
    }
}
