/*
 * Runs the world-map screen: a diamond of sixteen map tiles the player clicks to start a level,
 * plus a panel describing the hovered map and the saved inventory. Initialize assigns maps to
 * tiles and unlocks only the first. Update tracks the hovered tile and starts a one-map game
 * session on click. When the session reports MapFinished, it marks the picked tile done and
 * unlocks its successors. Finishing boss tile 7 switches to an end-of-world sequence that sells
 * saved weapons and items into a bag on a timer, then pays the bag into the saved coin total
 * before Continue returns to the lobby.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Sprites;
using talvoVan.UI;
using System.Collections.Generic;

namespace talvoVan
{
    class WorldMapState : State
    {

        private Sprite            _background;
        /// <summary>
        /// Sixteen tiles in a diamond of rows holding 1, 2, 3, 4, 3, 2 and 1 tiles from the bottom
        /// up; index 0 is the bottom start tile and index 7, second from the left in the widest
        /// row, holds the boss map.
        /// </summary>
        private List<MapTile>     _mapTiles;
        /// <summary>
        /// Icons of the hovered map's collections, rebuilt by updateMapTile and drawn under the
        /// collectibles label.
        /// </summary>
        private List<Sprite>      _collectiblesIcons;

        private string _mapName;
        private string _mapTarget;
        private string _collectibles;
        /// <summary>
        /// A fixed heading; UpdatePlayerStatus builds the labels below it by joining localized
        /// prefixes with saved values, except the weapon labels, which the end-of-world sale
        /// replaces with the "Nothing" text.
        /// </summary>
        private string _playerStatus;
        private string _HP;
        private string _weapon1;
        private string _weapon2;
        private string _weapon3;
        private string _potions;
        private string _bombs;
        private string _silverkeys;
        private string _goldkeys;
        private string _coins;

        /// <summary>
        /// Tile under the mouse, or null; compared each frame so the panel is rebuilt only when the
        /// hover changes.
        /// </summary>
        private MapTile _activeTile;
        /// <summary>
        /// Tile last clicked; finishMap looks up its index to decide which successors to unlock.
        /// </summary>
        private MapTile _pickedTile;

        /// <summary>
        /// Set once the boss tile is finished; switches Update and Draw to the end-of-world sale
        /// and payout.
        /// </summary>
        private bool _isWorldFinished;
        private Sprite _finishedBackground;
        private TextButton _worldFinished;
        private TextButton _continueButton;
        private Sprite _safeIcon;
        private Sprite _bagIcon;
        /// <summary>
        /// Six-digit zero-padded texts of the saved coin total and of the bag, rebuilt every frame
        /// by buildCoinStrings.
        /// </summary>
        string _safeCoins;
        string _bagCoins;

        /// <summary>
        /// Coins from sold items, waiting to be moved into the saved coin total by transferMoney.
        /// </summary>
        private int _bagCoinsInt;
        /// <summary>
        /// Milliseconds since the end-of-world screen opened; reset to 0 when selling is over, so
        /// it then times the 3000 ms pause before payout.
        /// </summary>
        private int _finishedTimer;
        /// <summary>
        /// Milliseconds toward the next single-item sale; reset only after a sale, so leftover time
        /// carries into the next item category.
        /// </summary>
        private int _miniTimer;
        /// <summary>
        /// Set when nothing remains to sell; from then on the payout phase runs.
        /// </summary>
        private bool _readyToTransfer;

        public WorldMapState(States stateEnum)
            : base(stateEnum)
        {
        }

        public override void Initialize()
        {
            // Every tile, text and overlay position below is an offset from this screen-centered
            // background.
            _background = new Sprite(GameMain.Instance.ContentManager.GetMapBackground());
            _background.Position = new Vector2(GameMain.Instance.ScreenWidth / 2, GameMain.Instance.ScreenHeight / 2);

            SoundManager.PlayMusic(Music.Map, true);

            // Tiles in a row sit 94 px apart, each row is shifted 47 px from its neighbour so the
            // tiles interlock, and rows are 80 px apart.
            _mapTiles = new List<MapTile>()
            {
                new MapTile(_background.Position + new Vector2(-200 , 240 )),
                new MapTile(_background.Position + new Vector2(-247 , 160 )), 
                new MapTile(_background.Position + new Vector2(-153 , 160 )), 
                new MapTile(_background.Position + new Vector2(-294 , 80  )), 
                new MapTile(_background.Position + new Vector2(-200 , 80  )),
                new MapTile(_background.Position + new Vector2(-106 , 80  )), 
                new MapTile(_background.Position + new Vector2(-341 , 0   )),    
                new MapTile(_background.Position + new Vector2(-247 , 0   )),    
                new MapTile(_background.Position + new Vector2(-153 , 0   )),    
                new MapTile(_background.Position + new Vector2(-59  , 0   )),    
                new MapTile(_background.Position + new Vector2(-294 , -80 )), 
                new MapTile(_background.Position + new Vector2(-200 , -80 )),
                new MapTile(_background.Position + new Vector2(-106 , -80 )),
                new MapTile(_background.Position + new Vector2(-247 , -160)), 
                new MapTile(_background.Position + new Vector2(-153 , -160)), 
                new MapTile(_background.Position + new Vector2(-200 , -240))  
            };

            // Only the bottom tile starts unlocked; finishMap unlocks the rest as maps are
            // finished.
            _mapTiles[0].IsAvailable = true;

            // Every tile first gets the same placeholder map and the locked icon, so code that
            // reads mapTile.Map finds a map on each tile, including those not given a real map
            // below.
            foreach (MapTile mapTile in _mapTiles)
            {
                mapTile.Map = Map.LoadMap("test1");
                mapTile.SetIcon(MapIcon.Locked);
            }

            WorldMapService worldMapService = new WorldMapService(Session.Instance.World);

            // On the first visit the start tile gets a fixed map and the flag is saved, so later
            // visits draw a random start map instead.
            if (!PlayerData.GetBool("WorldMapFirstTime"))
            {
                _mapTiles[0].Map = Map.LoadMap("MinesSearch01");
                PlayerData.SetBool("WorldMapFirstTime", true);
            }
            else
            {
                _mapTiles[0].Map = worldMapService.GetRandomMap();
            }
            // Only tiles 1 to 4 get random maps, and tile 7 gets the boss map with its own icon;
            // the other tiles keep the placeholder.
            _mapTiles[1].Map = worldMapService.GetRandomMap();
            _mapTiles[2].Map = worldMapService.GetRandomMap();
            _mapTiles[3].Map = worldMapService.GetRandomMap();
            _mapTiles[4].Map = worldMapService.GetRandomMap();
            _mapTiles[7].SetIcon(worldMapService.GetBossMapIcon());
            _mapTiles[7].Map = worldMapService.GetBossMap();

            // Runs after the real maps are assigned, since borders depend on each tile's map file
            // name.
            updateTileBorders();

            _playerStatus = LanguagePack.Instance["player_status"];
            // Fills every label, weapons included, before any end-of-world sale can overwrite
            // them.
            UpdatePlayerStatus();
            _collectiblesIcons = new List<Sprite>();

            // Panel texts stay empty until a tile is hovered.
            _mapName = "";
            _mapTarget = "";
            _collectibles = "";

            // The end-of-world overlay is built now but only updated and drawn once
            // _isWorldFinished is set.
            _isWorldFinished = false;
            _finishedBackground = new Sprite(GameMain.Instance.ContentManager.GetMenuBackground());
            _finishedBackground.Position = _background.Position;
            _worldFinished = new TextButton(LanguagePack.Instance["world_finished"], _finishedBackground.Position + new Vector2(0, -140));
            _worldFinished.Color = Color.YellowGreen;

            _continueButton= new TextButton(LanguagePack.Instance["continue"], _finishedBackground.Position + new Vector2(0, 140));
            // Update activates Continue once the bag has been emptied into the safe.
            _continueButton.IsActive = false;

            _bagIcon = new Sprite(GameMain.Instance.ContentManager.GetBagIcon());
            _bagIcon.Position = _finishedBackground.Position + new Vector2(-100, -50);

            _safeIcon = new Sprite(GameMain.Instance.ContentManager.GetSafeIcon());
            _safeIcon.Position = _finishedBackground.Position + new Vector2(-100, +50);

            _finishedTimer = 0;
            _bagCoins = "";
            _safeCoins = "";
            _miniTimer = 0;
            _readyToTransfer = false;
        }

        public override void Update(GameTime gameTime)
        {
            if (!_isWorldFinished)
            {
                foreach (MapTile mapTile in _mapTiles)
                {
                    mapTile.Update(gameTime);
                }

                // updateMapTile runs only when the hovered tile changes, including to null when
                // the mouse leaves every tile, which clears the panel.
                MapTile tile = findActiveMapTile();

                if (tile != _activeTile)
                {
                    updateMapTile(tile);
                }

                // Only an unlocked tile starts a game: the tile is remembered for finishMap, a
                // session for just its map file is created, and the game state is reinitialized
                // and made current.
                if (GameMain.Instance.InputManager.LeftMouseButton.IsPressed && _activeTile != null && _activeTile.IsAvailable)
                {
                    _pickedTile = _activeTile;
                    Session.MakeOneMapSession(_activeTile.Map.FileName);
                    GameMain.Instance.StateManager.SetStateAndReinitialize(States.game);
                }

                // MapFinished is cleared after handling so each finished map unlocks its
                // successors only once.
                if (Session.Instance.MapFinished)
                {
                    finishMap();

                    // Finishing boss tile 7 ends the world, whatever other tiles remain.
                    if (_mapTiles[7].IsFinished)
                    {
                        _isWorldFinished = true;
                    }
                    Session.Instance.MapFinished = false;
                }
            }
            else
            {
                // End-of-world phase. The if-else chain below takes at most one sale step per
                // frame, in this order: weapons 1, 2 and 3 in the windows ending at 1000, 1500 and
                // 2000 ms, then potions, bombs, silver keys and gold keys one at a time, then all
                // money.
                _worldFinished.Update(gameTime);
                _continueButton.Update(gameTime);
                buildCoinStrings();

                _finishedTimer += gameTime.ElapsedGameTime.Milliseconds;

                // Each weapon sells once: setting its label to "Nothing" fails this check on later
                // frames, and its value comes from a freshly created weapon of the saved type. A
                // weapon whose label is already "Nothing" is skipped.
                if (_finishedTimer > 500 && _finishedTimer < 1000 && _weapon1 != LanguagePack.Instance["Nothing"])
                {
                    SoundManager.PlaySFX(SFX.Coin);
                    _weapon1 = LanguagePack.Instance["Nothing"];
                    _bagCoinsInt += WeaponFactory.CreateWeapon(PlayerData.SavedWeapon1, null, true).SellValue;

                }
                else if (_finishedTimer > 1000 && _finishedTimer < 1500 && _weapon2 != LanguagePack.Instance["Nothing"])
                {
                    SoundManager.PlaySFX(SFX.Coin);
                    _weapon2 = LanguagePack.Instance["Nothing"];
                    _bagCoinsInt += WeaponFactory.CreateWeapon(PlayerData.SavedWeapon2, null, true).SellValue;

                }
                else if (_finishedTimer > 1500 && _finishedTimer < 2000 && _weapon3 != LanguagePack.Instance["Nothing"])
                {
                    SoundManager.PlaySFX(SFX.Coin);
                    _weapon3 = LanguagePack.Instance["Nothing"];
                    _bagCoinsInt += WeaponFactory.CreateWeapon(PlayerData.SavedWeapon3, null, true).SellValue;

                }
                else if (_finishedTimer > 2000 && PlayerData.SavedPotions > 0)
                {
                    // Potions sell one per 500 ms of _miniTimer at 100 coins each, lowering the
                    // saved count; e.g. 3 potions take three sales and add 300, and bombs start
                    // only when none remain.
                    _miniTimer += gameTime.ElapsedGameTime.Milliseconds;

                    if (_miniTimer > 500)
                    {
                        _miniTimer = 0;
                        SoundManager.PlaySFX(SFX.Coin);
                        PlayerData.SavedPotions--;
                        _bagCoinsInt += 100;
                        // Passing true refreshes the counts without restoring the weapon labels
                        // already sold.
                        UpdatePlayerStatus(true);
                    }
                }
                else if (_finishedTimer > 2000 && PlayerData.SavedBombs > 0)
                {
                    // Bombs follow the same 500 ms pacing at 50 coins each, then silver keys at
                    // 100 and gold keys at 250.
                    _miniTimer += gameTime.ElapsedGameTime.Milliseconds;

                    if (_miniTimer > 500)
                    {
                        _miniTimer = 0;
                        SoundManager.PlaySFX(SFX.Coin);
                        PlayerData.SavedBombs--;
                        _bagCoinsInt += 50;
                        UpdatePlayerStatus(true);
                    }
                }
                else if (_finishedTimer > 2000 && PlayerData.SavedSilverKeys > 0)
                {
                    _miniTimer += gameTime.ElapsedGameTime.Milliseconds;

                    if (_miniTimer > 500)
                    {
                        _miniTimer = 0;
                        SoundManager.PlaySFX(SFX.Coin);
                        PlayerData.SavedSilverKeys--;
                        _bagCoinsInt += 100;
                        UpdatePlayerStatus(true);
                    }
                }
                else if (_finishedTimer > 2000 && PlayerData.SavedGoldKeys > 0)
                {
                    _miniTimer += gameTime.ElapsedGameTime.Milliseconds;

                    if (_miniTimer > 500)
                    {
                        _miniTimer = 0;
                        SoundManager.PlaySFX(SFX.Coin);
                        PlayerData.SavedGoldKeys--;
                        _bagCoinsInt += 250;
                        UpdatePlayerStatus(true);
                    }
                }
                else if (_finishedTimer > 2000 && PlayerData.SavedMoney > 0)
                {
                    // All saved money moves to the bag in one step once _miniTimer passes 1000 ms;
                    // zeroing SavedMoney ends this branch.
                    _miniTimer += gameTime.ElapsedGameTime.Milliseconds;

                    if (_miniTimer > 1000)
                    {
                        _bagCoinsInt += PlayerData.SavedMoney;
                        PlayerData.SavedMoney = 0;
                        SoundManager.PlaySFX(SFX.Coin);
                        UpdatePlayerStatus(true);
                    }
                }
                else if (_finishedTimer > 2000 && !_readyToTransfer)
                {
                    // Nothing left to sell: _finishedTimer restarts from 0, so the payout below
                    // begins once it passes 3000 ms.
                    _readyToTransfer = true;
                    _finishedTimer = 0;
                }

                if(_readyToTransfer)
                {
                    // transferMoney runs every frame after the pause, moving up to 111 coins per
                    // call.
                    if (_finishedTimer > 3000)
                    {
                        transferMoney();
                    }

                    if(_bagCoinsInt == 0)
                    {
                        _continueButton.IsActive = true;
                    }
                }

                // Clicking over Continue loads the lobby as a one-map session, reloads the
                // player's saved data by name and reinitializes the game state.
                if(GameMain.Instance.InputManager.LeftMouseButton.IsPressed && _continueButton.IsMouseOver)
                {
                    Session.MakeOneMapSession("Lobby");
                    PlayerData.LoadPlayerData(PlayerData.GetString(Data.Name));
                    GameMain.Instance.StateManager.SetStateAndReinitialize(States.game);
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = GameMain.Instance.SpriteBatch;

            // Draw order is back to front: background, tiles, panel texts and icons, then the
            // end-of-world overlay, which covers the map.
            _background.Draw(spriteBatch);

            foreach (MapTile mapTile in _mapTiles)
            {
                mapTile.Draw();
            }

            SpriteFont verdanaFont = GameMain.Instance.ContentManager.GetVerdanaFont();
            SpriteFont menuFont = GameMain.Instance.ContentManager.GetMenuFont();

            // Map info panel right of center; its texts are empty while no tile is hovered.
            spriteBatch.DrawString(menuFont, _mapName, _background.Position + new Vector2(50, -300), Color.Orange);
            spriteBatch.DrawString(verdanaFont, _mapTarget, _background.Position + new Vector2(70, -230), Color.Orange);
            spriteBatch.DrawString(verdanaFont, _collectibles, _background.Position + new Vector2(70, -150), Color.White);

            foreach(Sprite sprite in _collectiblesIcons)
            {
                sprite.Draw(spriteBatch);
            }

            // Inventory column: heading first, HP 40 px below it, then each following label 20 px
            // lower.
            spriteBatch.DrawString(verdanaFont, _playerStatus, _background.Position + new Vector2(250, 80), Color.White);
            spriteBatch.DrawString(verdanaFont, _HP, _background.Position + new Vector2(250, 80 + 40),  Color.White);
            spriteBatch.DrawString(verdanaFont, _weapon1,     _background.Position + new Vector2(250, 80 + 60),     Color.White);
            spriteBatch.DrawString(verdanaFont, _weapon2,     _background.Position + new Vector2(250, 80 + 80),     Color.White);
            spriteBatch.DrawString(verdanaFont, _weapon3,     _background.Position + new Vector2(250, 80 + 100),     Color.White);
            spriteBatch.DrawString(verdanaFont, _potions,     _background.Position + new Vector2(250, 80 + 120),     Color.White);
            spriteBatch.DrawString(verdanaFont, _bombs,       _background.Position + new Vector2(250, 80 + 140),    Color.White);
            spriteBatch.DrawString(verdanaFont, _silverkeys,  _background.Position + new Vector2(250, 80 + 160), Color.White);
            spriteBatch.DrawString(verdanaFont, _goldkeys,    _background.Position + new Vector2(250, 80 + 180),   Color.White);
            spriteBatch.DrawString(verdanaFont, _coins,       _background.Position + new Vector2(250, 80 + 200),        Color.White);

            if (_isWorldFinished)
            {
                _finishedBackground.Draw(spriteBatch);
                _worldFinished.Draw();
                _continueButton.Draw();

                _bagIcon.Draw(spriteBatch);
                _safeIcon.Draw(spriteBatch);

                SpriteFont inGameFont = GameMain.Instance.ContentManager.GetInGameFont();

                // Each coin text is drawn four times in black, shifted 3 px left, right, down and
                // up, then once in color on top, giving an outline; both texts sit 15 px right of
                // and 12 px above their icon's position.
                spriteBatch.DrawString(inGameFont, _bagCoins, _bagIcon.Position + new Vector2(15, -12) + new Vector2(3, 0), Color.Black);
                spriteBatch.DrawString(inGameFont, _bagCoins, _bagIcon.Position + new Vector2(15, -12) + new Vector2(-3, 0), Color.Black);
                spriteBatch.DrawString(inGameFont, _bagCoins, _bagIcon.Position + new Vector2(15, -12) + new Vector2(0, 3), Color.Black);
                spriteBatch.DrawString(inGameFont, _bagCoins, _bagIcon.Position + new Vector2(15, -12) + new Vector2(0, -3), Color.Black);
                spriteBatch.DrawString(inGameFont, _bagCoins, _bagIcon.Position + new Vector2(15, -12) , Color.Yellow);


                spriteBatch.DrawString(inGameFont, _safeCoins, _safeIcon.Position + new Vector2(15, -12) + new Vector2(3, 0), Color.Black);
                spriteBatch.DrawString(inGameFont, _safeCoins, _safeIcon.Position + new Vector2(15, -12) + new Vector2(-3, 0), Color.Black);
                spriteBatch.DrawString(inGameFont, _safeCoins, _safeIcon.Position + new Vector2(15, -12) + new Vector2(0, 3), Color.Black);
                spriteBatch.DrawString(inGameFont, _safeCoins, _safeIcon.Position + new Vector2(15, -12) + new Vector2(0, -3), Color.Black);
                spriteBatch.DrawString(inGameFont, _safeCoins, _safeIcon.Position + new Vector2(15, -12) , Color.LimeGreen);
            }

        }

        public override void Deinitialize() 
        {
        }

        /// <summary>
        /// Rebuilds the inventory labels from saved PlayerData as localized prefix plus value. Pass
        /// skipWeapons true during the end-of-world sale; otherwise the weapon labels, already set
        /// to "Nothing", are restored from the saved weapons, which the sale leaves unchanged.
        /// </summary>
        public void UpdatePlayerStatus(bool skipWeapons = false)
        {
            _HP = LanguagePack.Instance["HP"] + PlayerData.SavedHP;
            if(!skipWeapons)
            {
                _weapon1 = LanguagePack.Instance[PlayerData.SavedWeapon1.ToString()];
                _weapon2 = LanguagePack.Instance[PlayerData.SavedWeapon2.ToString()];
                _weapon3 = LanguagePack.Instance[PlayerData.SavedWeapon3.ToString()];
            }

            _potions = LanguagePack.Instance["potions"] + PlayerData.SavedPotions;
            _bombs = LanguagePack.Instance["bombs"] + PlayerData.SavedBombs;
            _silverkeys = LanguagePack.Instance["silver_keys"] + PlayerData.SavedSilverKeys;
            _goldkeys = LanguagePack.Instance["gold_keys"] + PlayerData.SavedGoldKeys;
            _coins = LanguagePack.Instance["coins"] + PlayerData.SavedMoney;
        }

        /// <summary>
        /// Returns the first tile in list order that reports IsMouseOver, or null when the mouse is
        /// over none.
        /// </summary>
        private MapTile findActiveMapTile()
        {
            foreach(MapTile mapTile in _mapTiles)
            {
                if (mapTile.IsMouseOver)
                {
                    return mapTile;
                }
            }
            return null;
        }

        /// <summary>
        /// Records the hovered tile and rebuilds the panel: localized map name, a target text
        /// chosen by MapType with a fallback key for other types, and one icon per collection of
        /// the map.
        /// </summary>
        private void updateMapTile(MapTile mapTile)
        {
            _activeTile = mapTile;

            if (mapTile != null)
            {
                if (mapTile.Map != null)
                {
                    _mapName = LanguagePack.Instance[mapTile.Map.Name];

                    switch (mapTile.Map.MapType)
                    {
                        case MapType.Search:
                            _mapTarget = LanguagePack.Instance["target_findgemtoopenexit"];
                            break;
                        case MapType.Rush:
                            _mapTarget = LanguagePack.Instance["target_rush"];
                            break;
                        case MapType.Charge:
                            _mapTarget = LanguagePack.Instance["target_charge"];
                            break;
                        case MapType.Collect:
                            _mapTarget = LanguagePack.Instance["target_collect"];
                            break;
                        case MapType.BossMap:
                            _mapTarget = LanguagePack.Instance["target_boss"];
                            break;
                        default:
                            _mapTarget = LanguagePack.Instance["target_nope"];
                            break;
                    }

                    _collectibles = LanguagePack.Instance["collections"];

                    _collectiblesIcons.Clear();
                    CollectiblesService collectiblesService = new CollectiblesService();
                    List<string> collections = collectiblesService.SearchByMap(mapTile.Map.FileName);
                    // Icons stack downward 40 px apart, starting 40 px under the collectibles
                    // label; e.g. three collections land at offsets 40, 80 and 120.
                    int offset = 0;
                    foreach (string collection in collections)
                    {
                        Sprite sprite = new Sprite(collectiblesService.GetCollectionSymbol(collection));
                        // A collection counts as found when PlayerData holds a true bool under its
                        // name; unfound ones are tinted dark grey.
                        if (!PlayerData.GetBool(collection))
                        {
                            sprite.Color = new Color(50,50,50);
                        }
                        sprite.Position = _background.Position + new Vector2(70, -150) + new Vector2(25, 40 + offset);
                        offset += 40;
                        _collectiblesIcons.Add(sprite);
                    }
                }
            }
            else
            {
                // No tile hovered: the panel is cleared.
                _mapName = "";
                _mapTarget = "";
                _collectibles = "";
                _collectiblesIcons.Clear();
            }
        }

        /// <summary>
        /// Handles a finished map: restores map music, refreshes the full inventory (weapons
        /// included) and the golden borders, then marks the picked tile finished and locked.
        /// _pickedTile must be in _mapTiles; otherwise IndexOf gives -1 and the indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void finishMap()
        {
            SoundManager.PlayMusic(Music.Map, true);

            UpdatePlayerStatus(false);
            updateTileBorders();
  
            int index = _mapTiles.IndexOf(_pickedTile);
            _mapTiles[index].IsAvailable = false;
            _mapTiles[index].IsFinished  = true;

            // Unlocks the successors of the finished tile. Finishing 3 or 4 leads straight to the
            // boss tile 7, and finishing 7 ends the world, so tiles 5, 6 and 8 to 15 are never
            // played.
            switch(index)
            {
                case 0:
                    _mapTiles[1].IsAvailable = true;
                    _mapTiles[2].IsAvailable = true;
                    break;
                case 1:
                    _mapTiles[3].IsAvailable = true;
                    _mapTiles[4].IsAvailable = true;
                    break;
                case 2:
                    _mapTiles[4].IsAvailable = true;
                    break;
                case 3:
                    _mapTiles[7].IsAvailable = true;
                    break;
                case 4:
                    _mapTiles[7].IsAvailable = true;
                    break;
                case 5:
                    _mapTiles[8].IsAvailable = true;
                    _mapTiles[9].IsAvailable = true;
                    break;
                case 6:
                    _mapTiles[10].IsAvailable = true;
                    break;
                case 7:
                    _mapTiles[10].IsAvailable = true;
                    _mapTiles[11].IsAvailable = true;
                    break;
                case 8:
                    _mapTiles[11].IsAvailable = true;
                    _mapTiles[12].IsAvailable = true;
                    break;
                case 9:
                    _mapTiles[12].IsAvailable = true;
                    break;
                case 10:
                    _mapTiles[13].IsAvailable = true;
                    break;
                case 11:
                    _mapTiles[13].IsAvailable = true;
                    _mapTiles[14].IsAvailable = true;
                    break;
                case 12:
                    _mapTiles[14].IsAvailable = true;
                    break;
                case 13:
                    _mapTiles[15].IsAvailable = true;
                    break;
                case 14:
                    _mapTiles[15].IsAvailable = true;
                    break;
            }
        }

        /// <summary>
        /// Zero-pads the saved coin total and the bag to six digits, e.g. 1234 becomes "001234";
        /// values longer than six digits get no padding and show in full.
        /// </summary>
        private void buildCoinStrings()
        {
            int intcoins = PlayerData.GetInt(Data.Coins);
            string coins = intcoins.ToString();
            int c = 6 - coins.Length;
            string s = "";
            for(int i = 0; i < c; i++)
            {
                s += "0";
            }
            s += coins;
            _safeCoins = s;


            coins =  _bagCoinsInt.ToString();
            c = 6 - coins.Length;
            s = "";
            for (int i = 0; i < c; i++)
            {
                s += "0";
            }
            s += coins;
            _bagCoins = s;
        }

        /// <summary>
        /// One payout step per call. The three checks run in sequence on the updated bag, so a
        /// large bag loses 100, 10 and 1 in the same call: e.g. 1250 becomes 1139, then 1028, then
        /// 917; at 100 or below it falls by 1 per call. The coin sound plays when the bag lands on
        /// a multiple of ten, and the new safe total is saved on every call.
        /// </summary>
        private void transferMoney()
        {
            int intcoins = PlayerData.GetInt(Data.Coins);

            if (_bagCoinsInt > 1000)
            {
                _bagCoinsInt -= 100;
                intcoins += 100;
            }
            if (_bagCoinsInt > 100)
            {
                _bagCoinsInt -= 10;
                intcoins += 10;
            }
            if (_bagCoinsInt > 0)
            {
                _bagCoinsInt -= 1;
                intcoins += 1;
                if(_bagCoinsInt % 10 == 0)
                    SoundManager.PlaySFX(SFX.Coin);
            }

            PlayerData.SetInt(Data.Coins, intcoins);
            
        }

        /// <summary>
        /// Gives a tile a golden border when its map has at least one collection and every one is
        /// found in PlayerData; tiles whose maps have no collections keep their current
        /// HasGoldenBorder. Each tile must have a map, since its file name is read.
        /// </summary>
        private void updateTileBorders()
        {

            foreach (MapTile mapTile in _mapTiles)
            {
                CollectiblesService collectiblesService = new CollectiblesService();
                List<string> collections = collectiblesService.SearchByMap(mapTile.Map.FileName);
                if (collections.Count > 0)
                {
                    bool isFound = true;
                    foreach (string collection in collections)
                    {
                        if (!PlayerData.GetBool(collection))
                        {
                            isFound = false;
                        }
                    }
                    mapTile.HasGoldenBorder = isFound;
                }
            }
        }
    }
}
