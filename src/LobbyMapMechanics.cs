/*
 * Sets up the lobby map when it loads, then watches each frame for the player using the exit
 * portal or a secret spot. Initialize unlocks the two starting weapons, syncs the coin counter,
 * turns the exit portal on and stocks the shop pedestals. It then spawns a snail for each
 * collected snail collectible and builds two cutscenes: a start cutscene that plays at once, and a
 * portal cutscene kept for later. On the first visit only, the start cutscene gets the wizard
 * lady's guided tour. In Update, pressing Action at the lit portal calls prepareWorldMap, which
 * copies the player's loadout into PlayerData, records the chosen world and plays the portal
 * cutscene; that cutscene's last step calls goToStateManager to switch to the world map.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MonoGame.Extended.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace talvoVan
{
    /// <summary>
    /// Lobby behaviour, hooked into the map lifecycle through the Initialize and Update overrides
    /// of UniqueMapMechanics.
    /// </summary>
    class LobbyMapMechanics : UniqueMapMechanics
    {
        /// <summary>
        /// Played at the end of Initialize on every load; its action list gets the tour added only
        /// when the Lobby_firstTime flag is still false.
        /// </summary>
        Cutscene _startCutscene;
        /// <summary>
        /// Only prepareWorldMap plays this. Its final step changes the game state, so the loadout
        /// must already be saved when it starts.
        /// </summary>
        Cutscene _portalCutscene;

        /// <summary>
        /// Created in Initialize before either cutscene is built, because the move actions in the
        /// start cutscene refer to this entity.
        /// </summary>
        Entity _wizardLady;

        /// <summary>
        /// Does no work of its own; all map setup waits until Initialize.
        /// </summary>
        public LobbyMapMechanics(EntityComponentSystem entityComponentSystem) : base(entityComponentSystem)
        {
        }

        /// <summary>
        /// The order matters: entities and PlayerData flags are read first, the cutscenes are built
        /// next, and the start cutscene is played last, once all of its actions have been added.
        /// </summary>
        public override void Initialize()
        {
            // Used only to list the collectible keys of the "snail" collection for the snail
            // spawning below.
            CollectiblesService collectiblesService = new CollectiblesService();
            SoundManager.PlayMusic(Music.Lobby, true);

            // ====
            // Unlock starting weapons
            PlayerData.UnlockWeapon(WeaponEnum.Simple_bow);
            // Runs on every lobby load, not only on the first visit, so these two weapons are
            // unlocked whatever the save contains.
            PlayerData.UnlockWeapon(WeaponEnum.Fire_Staff);
            // ====

            _wizardLady = EnemyFactory.CreateWizardLady(2618, 1322);

            // The stored coin count feeds both UI values below.
            int coins = PlayerData.GetInt(Data.Coins);
            GameUISystem.Instance.CoinsReal = coins;
            // The visible count starts one below the real count, so the two differ right after
            // load; for example, 120 stored coins gives CoinsReal 120 and CoinsVisible 119.
            GameUISystem.Instance.CoinsVisible = coins - 1;
            // Tells GameUISystem it is showing the lobby; the other map classes here never set
            // this flag.
            GameUISystem.Instance.IsLobbyMap = true;

            // Portal ON
            (_entityComponentSystem.GetEntity("Portal 18").GetComponent<EntityUpdateAIComponent>().UpdateAI as ExitPortalAI).IsOn = true;

            // Memorized pedestal
            _entityComponentSystem.GetEntity("Shop Pedestal 14 11").GetComponent<ShopPedestalComponent>().SetMemorizedPedestal(_entityComponentSystem);

            // Pedestals are found by exact entity name, which includes a column and row; these
            // four on row 8 each get one consumable item.
            _entityComponentSystem.GetEntity("Shop Pedestal 47 8").GetComponent<ShopPedestalComponent>().SetItem(Item.Health_potion, _entityComponentSystem);
            _entityComponentSystem.GetEntity("Shop Pedestal 49 8").GetComponent<ShopPedestalComponent>().SetItem(Item.Bomb, _entityComponentSystem);
            _entityComponentSystem.GetEntity("Shop Pedestal 51 8").GetComponent<ShopPedestalComponent>().SetItem(Item.Key_silver, _entityComponentSystem);
            _entityComponentSystem.GetEntity("Shop Pedestal 53 8").GetComponent<ShopPedestalComponent>().SetItem(Item.Key_gold, _entityComponentSystem);

            // Each weapon pedestal pairs a WeaponEnum with its Item value, and the two must name
            // the same weapon. The starting bow and staff are offered here as well.
            _entityComponentSystem.GetEntity("Shop Pedestal 8 16").GetComponent<ShopPedestalComponent>().SetWeapon(WeaponEnum.Iron_sword, Item.Iron_sword, _entityComponentSystem);
            _entityComponentSystem.GetEntity("Shop Pedestal 10 16").GetComponent<ShopPedestalComponent>().SetWeapon(WeaponEnum.Simple_bow, Item.Simple_bow, _entityComponentSystem);
            _entityComponentSystem.GetEntity("Shop Pedestal 12 16").GetComponent<ShopPedestalComponent>().SetWeapon(WeaponEnum.Fire_Staff, Item.Fire_Staff, _entityComponentSystem);
            _entityComponentSystem.GetEntity("Shop Pedestal 14 16").GetComponent<ShopPedestalComponent>().SetWeapon(WeaponEnum.Crossbow, Item.Crossbow, _entityComponentSystem);
            _entityComponentSystem.GetEntity("Shop Pedestal 16 16").GetComponent<ShopPedestalComponent>().SetWeapon(WeaponEnum.Dwarven_axe, Item.Dwarven_Axe, _entityComponentSystem);
            _entityComponentSystem.GetEntity("Shop Pedestal 18 16").GetComponent<ShopPedestalComponent>().SetWeapon(WeaponEnum.Mage_Crossbow, Item.Mage_Crossbow, _entityComponentSystem);

            // The "snail" collection name passed here is the same key the snail loop below passes
            // to SearchByCollection.
            _entityComponentSystem.GetEntity("Shop Pedestal 51 16").GetComponent<ShopPedestalComponent>().SetCollectionWeapon(WeaponEnum.SnailHeart, Item.SnailHeart, "snail", _entityComponentSystem);

            // Snails
            foreach (string collectible in collectiblesService.SearchByCollection("snail"))
            {
                // Each collectible key the player has flagged true spawns one snail; with none
                // collected, no snails appear.
                if (PlayerData.GetBool(collectible))
                {
                    // Random.Next(500) returns 0 to 499, so the offset runs from -250 to 249 and
                    // snails spawn between x 6725 and 7224 at y 2100.
                    int randomX = GameMain.Instance.Random.Next(500) - 250;
                    EnemyFactory.CreateLobbySnail(6975 + randomX, 2100);
                }
            }

            //Secret
            if(PlayerData.GetBool("Secret01_Stone") == false)
            {
                // The stones are removed until Secret01_Stone is set. MinesRush03 sets that flag
                // when the player examines the stone near (7625, 1200).
                _entityComponentSystem.GetEntity("Stones 42 16").Destroy(0);
            }

            // Start cutscene ==================================================
            _startCutscene = new Cutscene();

            // The player is listed as an actor in both cutscenes.
            _startCutscene.Actors.Add(_entityComponentSystem.GetEntity("Player"));

            // The fade is forced fully opaque before the start cutscene, so the FadeIn step below
            // starts from a covered screen.
            CutsceneSystem.Instance.FadeOut.Alpha = 1f;
            // Every start cutscene opens with these four steps: a short wizard lady move, a wait,
            // a fade-in and another wait. The first-visit tour is added after them.
            _startCutscene.AddAction(new CutsceneActionMove(_wizardLady, -5, 100));
            _startCutscene.AddAction(new CutsceneActionWait(1000));
            _startCutscene.AddAction(new CutsceneActionFadeIn(1000));
            // A repeat visit ends its start cutscene here.
            _startCutscene.AddAction(new CutsceneActionWait(500));
            // End cutscene ------------------------------------------------------

            // Portal cutscene ==================================================
            _portalCutscene = new Cutscene();

            _portalCutscene.Actors.Add(_entityComponentSystem.GetEntity("Player"));

            // Waits, fades out, waits again and only then changes state, so the world map is
            // loaded while the screen is dark.
            _portalCutscene.AddAction(new CutsceneActionWait(1000));
            _portalCutscene.AddAction(new CutsceneActionFadeOut(1000));
            _portalCutscene.AddAction(new CutsceneActionWait(100));
            // goToStateManager is the last action, so it runs only after the full fade-out and
            // both waits.
            _portalCutscene.AddAction(new CutsceneActionRunAction(goToStateManager));
            // End cutscene ------------------------------------------------------

            if (!PlayerData.GetBool("Lobby_firstTime"))
            {
                // The flag is set while the tour is being built, before it plays, so later loads
                // skip this whole branch.
                PlayerData.SetBool("Lobby_firstTime", true);

                // These steps are appended after the four common opening actions added above.
                _startCutscene.AddAction(new CutsceneActionMove(_wizardLady, -300, 2900));

                // Talk -------------------------------------------------------
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_01"], 1000, LinePortrait.WizardLady));
                // Each line's text comes from LanguagePack by key; the dialogue steps run in the
                // order they are added.
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_02"], 1500, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_03"], 500, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_04"], 2000, LinePortrait.WizardLady));
                //--------------------------------------------------------------

                _startCutscene.AddAction(new CutsceneActionMove(_wizardLady, 5, 100));
                // The pause falls between two small moves in opposite directions (+5, then -5).
                _startCutscene.AddAction(new CutsceneActionWait(2000));
                _startCutscene.AddAction(new CutsceneActionMove(_wizardLady, -5, 100));

                // Talk -------------------------------------------------------
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_05"], 1500, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_06"], 1000, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_07"], 1500, LinePortrait.WizardLady));
                //--------------------------------------------------------------

                _startCutscene.AddAction(new CutsceneActionFadeOut(300));
                // Following is cleared while the screen is faded out; the MoveCamera steps that
                // follow then drive the camera until setCameraToFollowPlayer restores it.
                _startCutscene.AddAction(new CutsceneActionRunAction(setCameraToNotFollowPlayer));
                // The camera moves to (1500, 2150) over 500 during the fade-out, so the jump away
                // from the player is not seen.
                _startCutscene.AddAction(new CutsceneActionMoveCamera(new Vector2(1500, 2150), 500));
                // Fades back in at the new camera position before the next block of tour dialogue.
                _startCutscene.AddAction(new CutsceneActionFadeIn(300));

                // Talk -------------------------------------------------------
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_08"], 2000, LinePortrait.WizardLady));
                // Dialogue continues at the first tour position before the camera moves to (6420,
                // 1770).
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_10"], 2500, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_12"], 2500, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_13"], 500, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_14"], 2500, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_16"], 1500, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_17"], 1300, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_18"], 2500, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_20"], 800, LinePortrait.WizardLady));
                //--------------------------------------------------------------

                _startCutscene.AddAction(new CutsceneActionMoveCamera(new Vector2(6420, 1770), 1000));

                // Talk -------------------------------------------------------
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_21"], 3000, LinePortrait.WizardLady));
                // Lines spoken while the camera rests at (6420, 1770).
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_23"], 3000, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_25"], 1500, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_26"], 2500, LinePortrait.WizardLady));
                //--------------------------------------------------------------

                _startCutscene.AddAction(new CutsceneActionMoveCamera(new Vector2(6420, 870), 700));

                // Talk -------------------------------------------------------
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_27"], 1000, LinePortrait.WizardLady));
                // Lines spoken at (6420, 870), before the camera's last tour move to (3030, 1150).
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_28"], 3500, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_30"], 2000, LinePortrait.WizardLady));
                //--------------------------------------------------------------

                _startCutscene.AddAction(new CutsceneActionMoveCamera(new Vector2(3030, 1150), 700));

                // Talk -------------------------------------------------------
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_31"], 1500, LinePortrait.WizardLady));
                // The longest dialogue block, spoken at (3030, 1150).
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_32"], 2200, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_34"], 1000, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_35"], 3200, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_37"], 5000, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_40"], 5000, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_43"], 2000, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_44"], 1500, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_45"], 3500, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_47"], 3000, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_49"], 3000, LinePortrait.WizardLady));
                //--------------------------------------------------------------


                _startCutscene.AddAction(new CutsceneActionFadeOut(300));
                // Camera following is restored between a fade-out and a fade-in, so the snap back
                // to the player is hidden.
                _startCutscene.AddAction(new CutsceneActionRunAction(setCameraToFollowPlayer));
                _startCutscene.AddAction(new CutsceneActionFadeIn(300));


                // Talk -------------------------------------------------------
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_51"], 1000, LinePortrait.WizardLady));
                // The wizard lady moves -300 over 1400 between two lines of the closing dialogue.
                _startCutscene.AddAction(new CutsceneActionMove(_wizardLady, -300, 1400));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_52"], 2500, LinePortrait.WizardLady));
                _startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["lobby_firsttime_53"], 1000, LinePortrait.WizardLady));
                //--------------------------------------------------------------

            }

            // Played on every load; repeat visits get only the short opening sequence.
            _startCutscene.Play();

            // The base setup runs here, after all the lobby-specific setup above.
            base.Initialize();
        }

        /// <summary>
        /// Runs the base update first, then checks the two Action interactions while a Player
        /// entity exists.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // The player is looked up by name every frame; the null check skips both interactions
            // on any frame where the lookup returns nothing.
            Entity player = _entityComponentSystem.GetEntity("Player");

            if(player != null)
            {
                CollisionComponent playerCC = player.GetComponent<CollisionComponent>();
                CollisionComponent exitPortalCC = _entityComponentSystem.GetEntity("Portal 18").GetComponent<CollisionComponent>();
                // The portal entity is looked up again every frame to read both its collision box
                // and its IsOn state.
                ExitPortalAI exitPortalAI = _entityComponentSystem.GetEntity("Portal 18").GetComponent<EntityUpdateAIComponent>().UpdateAI as ExitPortalAI;

                // Mines portal
                if (playerCC.IsColliding(exitPortalCC) &&
                    GameMain.Instance.InputManager[InputType.Action].IsPressed &&
                    exitPortalAI.IsOn)
                {
                    // This portal only leads to the Mine world; the three-part condition means
                    // touching the portal, pressing Action and the portal being on.
                    prepareWorldMap(World.Mine);
                }

                //Secret
                if (Vector2.Distance(player.Position, new Vector2(5445, 2110)) < 100 &&
                    GameMain.Instance.InputManager[InputType.Action].IsPressed && 
                    PlayerData.GetBool("Secret01_Stone"))
                {
                    // The hint appears only after the stone secret is found; it is drawn 300 units
                    // left of the spot (5445 becomes 5145) and passed 5000 as its last argument.
                    TextInWorldSystem.Instance.AddText(new TextInWorldObject(LanguagePack.Instance["Secret01_lobby"], new Vector2(5145, 2110), Color.Beige, 5000));
                }
            }
        }

        /// <summary>
        /// Snapshots the player's state into PlayerData and sets the session world, then starts the
        /// portal cutscene, which performs the actual state change.
        /// </summary>
        void prepareWorldMap(World world)
        {
            // Weapon slots 1 to 3 are read below; slot 0 is not saved here.
            PlayerComponent playerComponent = _entityComponentSystem.GetEntity("Player").GetComponent<PlayerComponent>();

            // save weapons
            PlayerData.SetInt(Data.MemorizedWeapon1, (int)playerComponent.Weapons[1].WeaponEnum);
            // The slots are written twice: as int values under the MemorizedWeapon data keys, and
            // as enum values in the SavedWeapon properties below.
            PlayerData.SetInt(Data.MemorizedWeapon2, (int)playerComponent.Weapons[2].WeaponEnum);
            PlayerData.SetInt(Data.MemorizedWeapon3, (int)playerComponent.Weapons[3].WeaponEnum);

            // HP, bombs, potions, weapons, money and both key counts are copied, as in
            // TestMapMechanics.progressToNextLevel.
            PlayerData.SavedHP = playerComponent.HP;
            PlayerData.SavedBombs = playerComponent.Bombs;
            PlayerData.SavedPotions = playerComponent.Potions;
            PlayerData.SavedWeapon1 = playerComponent.Weapons[1].WeaponEnum;
            PlayerData.SavedWeapon2 = playerComponent.Weapons[2].WeaponEnum;
            PlayerData.SavedWeapon3 = playerComponent.Weapons[3].WeaponEnum;
            PlayerData.SavedMoney = playerComponent.Money;
            PlayerData.SavedSilverKeys = playerComponent.SilverKeys;
            PlayerData.SavedGoldKeys = playerComponent.GoldKeys;

            // The world is set before the cutscene starts, so it is already in place when
            // goToStateManager switches states.
            Session.Instance.World = world;

            // Plays the portal cutscene, which fades out and only then calls goToStateManager.
            _portalCutscene.Play();
        }

        /// <summary>
        /// Called only as the last step of the portal cutscene.
        /// </summary>
        void goToStateManager()
        {
            GameMain.Instance.IsMouseVisible = true;
            // Shows the mouse and switches to the world map with SetStateAndReinitialize, whereas
            // TestMapMechanics uses plain SetState.
            GameMain.Instance.StateManager.SetStateAndReinitialize(States.world_map);
           
		}

        /// <summary>
        /// Run as a cutscene step to hand the camera back to the Player entity.
        /// </summary>
        void setCameraToFollowPlayer()
        {
            // The player is looked up by name at the moment the step runs.
            CameraSystem.Instance.FollowedEntity = _entityComponentSystem.GetEntity("Player");
        }

        /// <summary>
        /// Clearing the followed entity lets the MoveCamera steps position the camera freely during
        /// the tour.
        /// </summary>
        void setCameraToNotFollowPlayer()
        {
            CameraSystem.Instance.FollowedEntity = null;
        }
    }
}
