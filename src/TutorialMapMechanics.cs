/*
 * Runs the tutorial level's scripted flow on top of UniqueMapMechanics. Initialize hides every HUD
 * panel, fills the named sign boards and chests, and subscribes private callbacks to named map
 * triggers. It also creates the helper characters and a scroll portal, then builds four Cutscene
 * scripts and plays the first. The entity fields are shared between that setup and the callbacks,
 * which run later when a trigger fires or a cutscene reaches a CutsceneActionRunAction step; they
 * teleport actors, toggle lights, portals and HUD panels, and the last one ends the level. Update
 * heals the player through scripted lines, so Initialize must run before it.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using System.Collections.Generic;

namespace talvoVan
{
    /// <summary>
    /// Its fields are all assigned in Initialize; after that only _healLine changes, in Update,
    /// while the callbacks move entities without reassigning any field.
    /// </summary>
    public class TutorialMapMechanics : UniqueMapMechanics
    {
        /// <summary>
        /// Each script is filled with actions once, in Initialize, and started later by a single
        /// Play call.
        /// </summary>
        private Cutscene _startingCutscene, 
            _keyCutscene, 
            _earthquakeCutscene,
            _finalCutscene;

        /// <summary>
        /// _player and _exitPortal are looked up by name from the loaded map. _portal, _wizardLady
        /// and the three dwarves are created in Initialize and placed later by callbacks.
        /// </summary>
        private Entity _portal, _player, 
            _wizardLady, _exitPortal,
            _dwarf_1, _dwarf_2, _dwarf_3;

        /// <summary>
        /// Counts heals to build the next heal line's language key; between Update calls it stays
        /// within 0 to 31, so the key suffix never passes 32.
        /// </summary>
        private int _healLine;

        public TutorialMapMechanics(EntityComponentSystem entityComponentSystem) : base(entityComponentSystem)
        { }

        /// <summary>
        /// Order matters here. The HUD is hidden first, the entities that cutscene actions refer to
        /// are obtained before those actions are built, and the portal exists before the starting
        /// cutscene uses it. The starting cutscene is played just before the base Initialize runs.
        /// </summary>
        public override void Initialize()
        {
            hideUI();
            // Both entities must already exist in the map under these exact names, since later
            // steps, the callbacks and Update all dereference them.
            _player = _entityComponentSystem.GetEntity("Player");
            _exitPortal = _entityComponentSystem.GetEntity("ExitPortal");
            // These actors start at the origin. startingCutsceneMoveWizardToPortal,
            // keyCutsceneMoveWizard, earthquakeCutsceneMoveWizard, earthquakeCutsceneMovePlayer
            // and finalCutsceneSpawnDwarves teleport them where each scene needs them.
            _wizardLady = EnemyFactory.CreateWizardLady(0, 0);
            _dwarf_1 = EnemyFactory.CreateDwarfSoldier(0, 0);
            _dwarf_2 = EnemyFactory.CreateDwarfSoldier(0, 0);
            _dwarf_3 = EnemyFactory.CreateDwarfSoldier(0, 0);
            // Following is cleared so the camera can stay on the fixed point (1700, 1830), near
            // the scroll portal created at (1660, 1530). startingCutsceneSetCameraToFollowPlayer
            // restores following near the end of the starting cutscene.
            CameraSystem.Instance.FollowedEntity = null;
            CameraSystem.Instance.Camera.LookAt(new Vector2(1700, 1830));
            // The fade overlay starts at full alpha. The first fade action that follows it is the
            // starting cutscene's CutsceneActionFadeIn(3000), after a 1000 wait.
            CutsceneSystem.Instance.FadeOut.Alpha = 1;

            // Sign texts come from language keys tutorial1 to tutorial18, assigned in order to
            // boards found by exact entity name, so renaming a board in the map means changing its
            // string here.
            _entityComponentSystem.GetEntity("Board 21 16").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial1"];
            _entityComponentSystem.GetEntity("Board 30 16").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial2"];
            _entityComponentSystem.GetEntity("Board 37 13").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial3"];
            _entityComponentSystem.GetEntity("Board 45 11").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial4"];
            _entityComponentSystem.GetEntity("Board 51 12").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial5"];
            _entityComponentSystem.GetEntity("Board 61 12").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial6"];
            _entityComponentSystem.GetEntity("Board 64 24").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial7"];
            _entityComponentSystem.GetEntity("Board 56 24").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial8"];
            _entityComponentSystem.GetEntity("Board 51 22").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial9"];
            _entityComponentSystem.GetEntity("Board 45 26").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial10"];
            _entityComponentSystem.GetEntity("Board 39 26").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial11"];
            _entityComponentSystem.GetEntity("Board 35 26").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial12"];
            _entityComponentSystem.GetEntity("Board 28 26").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial13"];
            _entityComponentSystem.GetEntity("Board 22 34").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial14"];

            _entityComponentSystem.GetEntity("Board 43 60").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial15"];
            _entityComponentSystem.GetEntity("Board 35 44").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial16"];
            _entityComponentSystem.GetEntity("Board 42 44").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial17"];
            _entityComponentSystem.GetEntity("Board 47 42").GetComponent<BoardComponent>().Text = LanguagePack.Instance["tutorial18"];

            //triggers
            base._entityComponentSystem.GetEntity("Trigger 37 12").GetComponent<TriggerComponent>().TriggerFunction += triggerShowHP;
            // Each handler is added with +=, so it joins whatever TriggerFunction already holds
            // instead of replacing it. Each HUD callback hooked in this group turns back on one
            // panel that hideUI turned off.
            base._entityComponentSystem.GetEntity("Trigger 54 13").GetComponent<TriggerComponent>().TriggerFunction += triggerShowEnergy;
            base._entityComponentSystem.GetEntity("Trigger 57 23").GetComponent<TriggerComponent>().TriggerFunction += triggerShowPotions;
            base._entityComponentSystem.GetEntity("Trigger 52 21").GetComponent<TriggerComponent>().TriggerFunction += triggerShowBombs;
            base._entityComponentSystem.GetEntity("Trigger 40 26").GetComponent<TriggerComponent>().TriggerFunction += triggerShowWeapons;
            // These callbacks read the cutscene fields when they run, not now. Subscribing before
            // the scripts below are built is therefore fine, as long as no trigger fires during
            // Initialize.
            base._entityComponentSystem.GetEntity("Trigger 68 22").GetComponent<TriggerComponent>().TriggerFunction += triggerStartKeyCutscene;
            base._entityComponentSystem.GetEntity("Trigger 6 37").GetComponent<TriggerComponent>().TriggerFunction += triggerStartEarthquakeCutscene;
            base._entityComponentSystem.GetEntity("Trigger 69 70").GetComponent<TriggerComponent>().TriggerFunction += triggerStartFinalCutscene;
            base._entityComponentSystem.GetEntity("Trigger 42 59").GetComponent<TriggerComponent>().TriggerFunction += triggerShowGoldKeys;
            // The seven in-world line triggers map one to one onto keys tutorial_world_1 to
            // tutorial_world_7, and each shows a single line through TalkSystem without a
            // cutscene.
            base._entityComponentSystem.GetEntity("Trigger 20 67").GetComponent<TriggerComponent>().TriggerFunction += triggerInWorldLine1;
            base._entityComponentSystem.GetEntity("Trigger 32 62").GetComponent<TriggerComponent>().TriggerFunction += triggerInWorldLine2;
            base._entityComponentSystem.GetEntity("Trigger 44 54").GetComponent<TriggerComponent>().TriggerFunction += triggerInWorldLine3;
            base._entityComponentSystem.GetEntity("Trigger 28 54").GetComponent<TriggerComponent>().TriggerFunction += triggerInWorldLine4;
            base._entityComponentSystem.GetEntity("Trigger 24 47").GetComponent<TriggerComponent>().TriggerFunction += triggerInWorldLine5;
            base._entityComponentSystem.GetEntity("Trigger 53 38").GetComponent<TriggerComponent>().TriggerFunction += triggerInWorldLine6;
            base._entityComponentSystem.GetEntity("Trigger 60 51").GetComponent<TriggerComponent>().TriggerFunction += triggerInWorldLine7;

            //chests
            List<Item> content = _entityComponentSystem.GetEntity("Chest 61 24").GetComponent<ChestComponent>().Content;
            // The local list is the chest component's own list, so Clear discards whatever the map
            // put in the chest and the Adds define its full contents. Duplicates stay separate
            // entries, giving this chest three bombs and one health potion.
            content.Clear();
            content.Add(Item.Bomb);
            content.Add(Item.Bomb);
            content.Add(Item.Bomb);
            content.Add(Item.Health_potion);

            // Reassigning the local only changes which chest's list the following Clear and Add
            // calls edit.
            content = _entityComponentSystem.GetEntity("Chest 38 26").GetComponent<ChestComponent>().Content;
            content.Clear();
            content.Add(Item.Simple_bow);

            content = _entityComponentSystem.GetEntity("Chest 41 60").GetComponent<ChestComponent>().Content;
            content.Clear();
            content.Add(Item.Key_gold);

            content = _entityComponentSystem.GetEntity("Chest 32 44").GetComponent<ChestComponent>().Content;
            content.Clear();
            content.Add(Item.Fire_Staff);

            //portal
            _portal = AttackFactory.CreateScrollPortal(new Vector2(1660, 1530));

            //cutscenes
                //starting
                _startingCutscene = new Cutscene();
                _startingCutscene.Actors.Add(_player);
                _startingCutscene.Actors.Add(_wizardLady);

                // The opening wait and fade-in play while the camera sits on the fixed point set
                // above; the portal light callback follows after a further 3000 wait.
                _startingCutscene.AddAction(new CutsceneActionWait(1000));
                _startingCutscene.AddAction(new CutsceneActionFadeIn(3000));
                _startingCutscene.AddAction(new CutsceneActionWait(3000));
                // This callback and startingCutsceneTurnPortalLightOff bracket the portal's lit
                // period. The light goes on before the "spawn" animation and off right after the
                // "despawn" animation action.
                _startingCutscene.AddAction(new CutsceneActionRunAction(startingCutsceneTurnPortalLightOn));
                // The spawn animation and a 1000 wait go in as one AddActionsList group, and
                // "normal" is added as a separate action after that group.
                _startingCutscene.AddActionsList(new List<CutsceneAction>()
                {
                    new CutsceneActionPlayAnimation(_portal, "spawn"),
                    new CutsceneActionWait(1000)
                });
                _startingCutscene.AddAction(new CutsceneActionPlayAnimation(_portal, "normal"));
                
                _startingCutscene.AddAction(new CutsceneActionWait(2000));
                // Teleports the player onto the portal's position at the moment this step runs, so
                // the player moves that follow start from the portal.
                _startingCutscene.AddAction(new CutsceneActionRunAction(startingCutsceneMovePlayerToPortal));

                _startingCutscene.AddAction(new CutsceneActionWait(2000));
                _startingCutscene.AddAction(new CutsceneActionMove(_player, 350, 500));
                _startingCutscene.AddAction(new CutsceneActionWait(1000));
                _startingCutscene.AddAction(new CutsceneActionMove(_player, -350, 1000));
                _startingCutscene.AddAction(new CutsceneActionWait(1000));
                _startingCutscene.AddAction(new CutsceneActionMove(_player, 350, 700));

                _startingCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_starting_cutscene_1"], 1200, LinePortrait.Tutorial_lady));
                // The wizard is placed on the portal only after the first dialogue line, and
                // before the player's last moves and the portal's despawn.
                _startingCutscene.AddAction(new CutsceneActionRunAction(startingCutsceneMoveWizardToPortal));

                _startingCutscene.AddAction(new CutsceneActionMove(_player, 250, 300));
                _startingCutscene.AddAction(new CutsceneActionMove(_player, -1, 100));
                // _portal.Position is a Vector2 struct, so this sound's position is copied now,
                // during Initialize, and is not read again when the action plays.
                _startingCutscene.AddAction(new CutsceneActionPlaySFX(SFX.Portal_burn, _portal.Position));
                _startingCutscene.AddAction(new CutsceneActionPlayAnimation(_portal, "despawn"));
                _startingCutscene.AddAction(new CutsceneActionRunAction(startingCutsceneTurnPortalLightOff));
                _startingCutscene.AddAction(new CutsceneActionWait(1000));

                // Indenting these Talk calls changes nothing: every call is a plain AddAction in
                // sequence, and only the portrait argument picks the speaker, as with key 11
                // below, which uses WizardLady without the indent.
                _startingCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_starting_cutscene_2"], 2000, LinePortrait.Tutorial_lady));
                    _startingCutscene.AddAction(new CutsceneActionTalk(
                        LanguagePack.Instance["tutorial_starting_cutscene_3"], 1000, LinePortrait.WizardLady));
                    _startingCutscene.AddAction(new CutsceneActionTalk(
                        LanguagePack.Instance["tutorial_starting_cutscene_4"], 3000, LinePortrait.WizardLady));
                _startingCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_starting_cutscene_5"], 2000, LinePortrait.Tutorial_lady));
                _startingCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_starting_cutscene_6"], 1200, LinePortrait.Tutorial_lady));
                    _startingCutscene.AddAction(new CutsceneActionTalk(
                        LanguagePack.Instance["tutorial_starting_cutscene_7"], 2800, LinePortrait.WizardLady));
                _startingCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_starting_cutscene_8"], 1700, LinePortrait.Tutorial_lady));
                    _startingCutscene.AddAction(new CutsceneActionTalk(
                        LanguagePack.Instance["tutorial_starting_cutscene_9"], 800, LinePortrait.WizardLady));
                    _startingCutscene.AddAction(new CutsceneActionTalk(
                        LanguagePack.Instance["tutorial_starting_cutscene_10"], 1500, LinePortrait.WizardLady));
                _startingCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_starting_cutscene_11"], 1000, LinePortrait.WizardLady));
                _startingCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_starting_cutscene_12"], 1500, LinePortrait.Tutorial_lady));
                    _startingCutscene.AddAction(new CutsceneActionTalk(
                        LanguagePack.Instance["tutorial_starting_cutscene_13"], 2000, LinePortrait.WizardLady));
                    _startingCutscene.AddAction(new CutsceneActionTalk(
                        LanguagePack.Instance["tutorial_starting_cutscene_14"], 2500, LinePortrait.WizardLady));
                _startingCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_starting_cutscene_15"], 800, LinePortrait.Tutorial_lady));
                _startingCutscene.AddAction(new CutsceneActionMove(_player, 100, 2500));
                _startingCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_starting_cutscene_16"], 800, LinePortrait.Tutorial_lady));
                _startingCutscene.AddAction(new CutsceneActionMove(_player, -1, 100));
                _startingCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_starting_cutscene_17"], 1500, LinePortrait.Tutorial_lady));
                    _startingCutscene.AddAction(new CutsceneActionTalk(
                        LanguagePack.Instance["tutorial_starting_cutscene_18"], 2000, LinePortrait.WizardLady));
                _startingCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_starting_cutscene_19"], 1000, LinePortrait.Tutorial_lady));

                // The camera moves to (2056, 2052) over 500 before following is handed back to the
                // player, so the camera stays under script control until this point.
                _startingCutscene.AddAction(new CutsceneActionMoveCamera(new Vector2(2056f, 2052f), 500));
                _startingCutscene.AddAction(new CutsceneActionRunAction(startingCutsceneSetCameraToFollowPlayer));
                _startingCutscene.AddAction(new CutsceneActionMove(_player, 300, 3000));

                //keys
                _keyCutscene = new Cutscene();
                // The key cutscene is started only by triggerStartKeyCutscene and ends by
                // revealing the silver key panel through keyCutsceneShowKeys.
                _keyCutscene.Actors.Add(_player);
                _keyCutscene.Actors.Add(_wizardLady);

                _keyCutscene.AddAction(new CutsceneActionWait(1000));
                _keyCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_key_cutscene_1"], 500, LinePortrait.Tutorial_lady));

                // The wizard is first teleported to (8428, 2007), so her moves in this scene do
                // not depend on where the starting cutscene left her.
                _keyCutscene.AddAction(new CutsceneActionRunAction(keyCutsceneMoveWizard));
                _keyCutscene.AddAction(new CutsceneActionMove(_wizardLady, 300, 2000));
                _keyCutscene.AddAction(new CutsceneActionMove(_wizardLady, -1, 100));

                _keyCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_key_cutscene_2"], 2000, LinePortrait.Tutorial_lady));
                _keyCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_key_cutscene_3"], 3000, LinePortrait.WizardLady));
                _keyCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_key_cutscene_4"], 2000, LinePortrait.Tutorial_lady));
                // AddActionsList passes a WizardLady line, a wizard move and a player move as one
                // group. The Talk after it is a separate action that comes after the whole group.
                _keyCutscene.AddActionsList(new List<CutsceneAction>()
                {
                    new CutsceneActionTalk(LanguagePack.Instance["tutorial_key_cutscene_5"], 2500, LinePortrait.WizardLady),
                    new CutsceneActionMove(_wizardLady, -270, 3500),
                    new CutsceneActionMove(_player, -1, 100),
                });
                _keyCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_key_cutscene_6"], 1000, LinePortrait.WizardLady));
                _keyCutscene.AddAction(new CutsceneActionMove(_wizardLady, 1, 100));
                _keyCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_key_cutscene_7"], 3000, LinePortrait.WizardLady));
                _keyCutscene.AddActionsList(new List<CutsceneAction>()
                {
                    new CutsceneActionTalk(LanguagePack.Instance["tutorial_key_cutscene_8"], 1500, LinePortrait.Tutorial_lady),
                    new CutsceneActionMove(_player, -270, 1000),
                });
                _keyCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_key_cutscene_9"], 1500, LinePortrait.Tutorial_lady));

                _keyCutscene.AddAction(new CutsceneActionWait(1500));
                _keyCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_key_cutscene_10"], 2000, LinePortrait.WizardLady));
                _keyCutscene.AddAction(new CutsceneActionWait(1500));
                _keyCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_key_cutscene_11"], 1500, LinePortrait.Tutorial_lady));
                // keyCutsceneShowKeys is the only place that turns the silver key panel back on
                // after hideUI.
                _keyCutscene.AddAction(new CutsceneActionRunAction(keyCutsceneShowKeys));

                //Earthquake
                _earthquakeCutscene = new Cutscene();
                // The earthquake cutscene teleports the wizard as its first action. It then
                // relocates both actors between a CutsceneActionFadeOut(3000) and a
                // CutsceneActionFadeIn(2000) before the remaining dialogue.
                _earthquakeCutscene.Actors.Add(_player);
                _earthquakeCutscene.Actors.Add(_wizardLady);

                _earthquakeCutscene.AddAction(new CutsceneActionRunAction(earthquakeCutsceneMoveWizard));
                _earthquakeCutscene.AddAction(new CutsceneActionPlaySFX(SFX.Earthquake));
                _earthquakeCutscene.AddAction(new CutsceneActionCameraShake(2000));
                _earthquakeCutscene.AddAction(new CutsceneActionMove(_player, 1, 100));
                _earthquakeCutscene.AddActionsList(new List<CutsceneAction>()
                {
                    new CutsceneActionMove(_wizardLady, -300, 2000),
                    new CutsceneActionTalk(LanguagePack.Instance["tutorial_earthquake_cutscene_1"], 500, LinePortrait.Tutorial_lady),
                });
                _earthquakeCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_earthquake_cutscene_2"], 500, LinePortrait.WizardLady));
                // The second quake sound, a 3000 shake and a 3000 fade-out are added as one group
                // right before earthquakeCutsceneMovePlayer.
                _earthquakeCutscene.AddActionsList(new List<CutsceneAction>()
                {
                    new CutsceneActionPlaySFX(SFX.Earthquake),
                    new CutsceneActionCameraShake(3000),
                    new CutsceneActionFadeOut(3000)
                });

                // The teleport sits after the fade-out group and before a 1000 wait and the 2000
                // fade-in, so the position change happens between the two fades.
                _earthquakeCutscene.AddAction(new CutsceneActionRunAction(earthquakeCutsceneMovePlayer));
                _earthquakeCutscene.AddAction(new CutsceneActionWait(1000));
                _earthquakeCutscene.AddAction(new CutsceneActionFadeIn(2000));
                _earthquakeCutscene.AddAction(new CutsceneActionWait(1000));
                _earthquakeCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_earthquake_cutscene_3"], 1000, LinePortrait.Tutorial_lady));
                _earthquakeCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_earthquake_cutscene_4"], 1000, LinePortrait.Tutorial_lady));
                _earthquakeCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_earthquake_cutscene_5"], 1500, LinePortrait.Tutorial_lady));
                _earthquakeCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_earthquake_cutscene_6"], 2000, LinePortrait.WizardLady));
                _earthquakeCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_earthquake_cutscene_7"], 500, LinePortrait.Tutorial_lady));
                _earthquakeCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_earthquake_cutscene_8"], 1000, LinePortrait.Tutorial_lady));
                _earthquakeCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_earthquake_cutscene_9"], 500, LinePortrait.Tutorial_lady));
                _earthquakeCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_earthquake_cutscene_10"], 700, LinePortrait.WizardLady));
                _earthquakeCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_earthquake_cutscene_11"], 1500, LinePortrait.WizardLady));
                _earthquakeCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_earthquake_cutscene_12"], 1000, LinePortrait.Tutorial_lady));
                _earthquakeCutscene.AddAction(new CutsceneActionMove(_player, -300, 1000));
                _earthquakeCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_earthquake_cutscene_13"], 1000, LinePortrait.Tutorial_lady));

                //Final cutscene
                _finalCutscene = new Cutscene();
                // The dwarves join the actor list during Initialize, before the scene plays. They
                // stay at the origin until finalCutsceneSpawnDwarves runs as the scene's third
                // action.
                _finalCutscene.Actors.Add(_player);
                _finalCutscene.Actors.Add(_wizardLady);

                _finalCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_final_cutscene_1"], 1500, LinePortrait.Tutorial_lady));
                _finalCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_final_cutscene_2"], 1000, LinePortrait.WizardLady));
                _finalCutscene.AddAction(new CutsceneActionRunAction(finalCutsceneSpawnDwarves));
                _finalCutscene.Actors.Add(_dwarf_1);
                _finalCutscene.Actors.Add(_dwarf_2);
                _finalCutscene.Actors.Add(_dwarf_3);

                _finalCutscene.AddAction(new CutsceneActionWait(2000));
                // Dwarf dialogue uses the Dwarf portrait; this group puts the first dwarf line
                // together with the dwarves' first moves.
                _finalCutscene.AddActionsList(new List<CutsceneAction>()
                {
                    new CutsceneActionMove(_dwarf_1, 150, 4000),
                    new CutsceneActionMove(_dwarf_2, 150, 4000),
                    new CutsceneActionMove(_dwarf_3, 150, 4000),

                    new CutsceneActionTalk(LanguagePack.Instance["tutorial_final_cutscene_3"], 1000, LinePortrait.Dwarf)
                });
                _finalCutscene.AddActionsList(new List<CutsceneAction>()
                {
                    new CutsceneActionMove(_player, -1, 100),

                    new CutsceneActionMove(_dwarf_1, 150, 1000),
                    new CutsceneActionMove(_dwarf_2, 150, 1000),
                    new CutsceneActionMove(_dwarf_3, 150, 1000),

                    new CutsceneActionTalk(LanguagePack.Instance["tutorial_final_cutscene_4"], 1500, LinePortrait.Tutorial_lady)
                });
                _finalCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_final_cutscene_5"], 1200, LinePortrait.Dwarf));
                _finalCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_final_cutscene_6"], 1200, LinePortrait.Dwarf));
                _finalCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_final_cutscene_7"], 1500, LinePortrait.Tutorial_lady));
                _finalCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_final_cutscene_8"], 1300, LinePortrait.Dwarf));
                _finalCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_final_cutscene_9"], 1000, LinePortrait.Tutorial_lady));
                _finalCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_final_cutscene_10"], 2000, LinePortrait.WizardLady));
                _finalCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_final_cutscene_11"], 2500, LinePortrait.WizardLady));
                _finalCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_final_cutscene_12"], 700, LinePortrait.Tutorial_lady));
                _finalCutscene.AddAction(new CutsceneActionTalk(
                    LanguagePack.Instance["tutorial_final_cutscene_13"], 1000, LinePortrait.Dwarf));
                _finalCutscene.AddActionsList(new List<CutsceneAction>()
                {
                    new CutsceneActionMove(_player, -150, 1000),
                    new CutsceneActionMove(_dwarf_1, -150, 1000),
                    new CutsceneActionMove(_dwarf_2, -150, 1000),
                    new CutsceneActionMove(_dwarf_3, -150, 1000),
                    new CutsceneActionMove(_wizardLady, -100, 1000)
                });
                // The exit portal is switched on inside this group, alongside the second batch of
                // moves, rather than as a separate step.
                _finalCutscene.AddActionsList(new List<CutsceneAction>()
                {
                    new CutsceneActionMove(_player, -150, 2000),
                    new CutsceneActionMove(_dwarf_1, -150, 2000),
                    new CutsceneActionMove(_dwarf_2, -150, 2000),
                    new CutsceneActionMove(_dwarf_3, -150, 2000),
                    new CutsceneActionRunAction(finalCutsceneTurnPortalOn)
                });
                // The closing group adds a 2000 fade-out alongside the last moves. A 1000 wait
                // then comes before finalCutsceneEndLevel, which replaces the game state.
                _finalCutscene.AddActionsList(new List<CutsceneAction>()
                {
                    new CutsceneActionMove(_player, -150, 2000),
                    new CutsceneActionMove(_dwarf_1, -150, 2000),
                    new CutsceneActionMove(_dwarf_2, -150, 2000),
                    new CutsceneActionMove(_dwarf_3, -150, 2000),
                    new CutsceneActionMove(_wizardLady, -200, 1000),
                    new CutsceneActionFadeOut(2000),
                });
                _finalCutscene.AddAction(new CutsceneActionWait(1000));
                _finalCutscene.AddAction(new CutsceneActionRunAction(finalCutsceneEndLevel));

            _healLine = 0; //turtoria has 32 heal lines

            // Play is called before base.Initialize runs; the other three scripts wait for their
            // triggers.
            _startingCutscene.Play();

            base.Initialize();
        }

        /// <summary>
        /// Checks the player's HP on every call. Whenever it is below 25, Update plays the healing
        /// sound at the player, heals by 100 and loads the next scripted heal line with the
        /// WizardLady portrait.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // The test is strict: HP 25 is left alone, while 24 triggers a heal.
            if (_player.GetComponent<PlayerComponent>().HP < 25)
            {
                SoundManager.PlaySFX(SFX.Healing_spell, _player.Position);
                _player.GetComponent<PlayerComponent>().GetHealed(100);
                // The increment runs before the key is built, so the first heal uses
                // tutorial_heal_1, not tutorial_heal_0.
                _healLine++;
                TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["tutorial_heal_" + _healLine]
                    , 1000, LinePortrait.WizardLady));
                // The decrement comes after the line is loaded. The thirty-second heal shows
                // tutorial_heal_32 and leaves _healLine at 31, and every later heal increments it
                // back to 32 and shows tutorial_heal_32 again, so the key never reaches 33.
                if (_healLine == 32) _healLine--;
            }
        }
        /// <summary>
        /// Runs as the final cutscene's last action. The one-map session named "KingCutscene" is
        /// prepared first, then the game state is set and reinitialized.
        /// </summary>
        private void finalCutsceneEndLevel()
        {
            Session.MakeOneMapSession("KingCutscene");
            GameMain.Instance.StateManager.SetStateAndReinitialize(States.game);
        }

        /// <summary>
        /// Requires the exit portal's UpdateAI to be an ExitPortalAI; for any other type the as
        /// cast yields null and setting IsOn throws a NullReferenceException. The opening sound
        /// uses the portal's position at the moment this runs.
        /// </summary>
        private void finalCutsceneTurnPortalOn()
        {
            (_exitPortal.GetComponent<EntityUpdateAIComponent>().UpdateAI as ExitPortalAI).IsOn = true;
            SoundManager.PlaySFX(SFX.Portal_opening, _exitPortal.Position);
        }

        /// <summary>
        /// Places the three dwarves in one row at y 7888 and x 7254, 7376 and 7470, where the final
        /// cutscene's moves begin.
        /// </summary>
        private void finalCutsceneSpawnDwarves()
        {
            _dwarf_1.Position = new Vector2(7254, 7888);
            _dwarf_2.Position = new Vector2(7376, 7888);
            _dwarf_3.Position = new Vector2(7470, 7888);
        }

        /// <summary>
        /// Only the LightComponent flag is switched off; the scroll portal entity itself is left in
        /// place.
        /// </summary>
        private void startingCutsceneTurnPortalLightOff()
        {
            _portal.GetComponent<LightComponent>().IsActive = false;
        }
        private void startingCutsceneTurnPortalLightOn()
        {
            _portal.GetComponent<LightComponent>().IsActive = true;
            SoundManager.PlaySFX(SFX.Portal_opening, _portal.Position);
        }
        /// <summary>
        /// Like the other HUD reveal callbacks it only sets a flag to true, so firing it again has
        /// no further effect.
        /// </summary>
        private void triggerShowGoldKeys()
        {
            GameUISystem.Instance.GoldKeyVisible = true;
        }
        

        /// <summary>
        /// Called first in Initialize. Each flag cleared here is set true again by exactly one
        /// callback: the trigger callbacks reveal most panels, earthquakeCutsceneMovePlayer reveals
        /// coins and keyCutsceneShowKeys reveals the silver key.
        /// </summary>
        private void hideUI()
        {
            GameUISystem.Instance.BombsVisible = false;
            GameUISystem.Instance.EnergyBarVisible = false;
            GameUISystem.Instance.GoldKeyVisible = false;
            GameUISystem.Instance.HealthBarVisible = false;
            GameUISystem.Instance.PotionsVisible = false;
            GameUISystem.Instance.SilverKeyVisible = false;
            GameUISystem.Instance.WeaponsVisible = false;
            GameUISystem.Instance.CoinsGUIVisible = false;
        }

        private void triggerShowHP()
        {
            GameUISystem.Instance.HealthBarVisible = true;
        }
        private void triggerShowEnergy()
        {
            GameUISystem.Instance.EnergyBarVisible = true;
        }
        private void triggerShowPotions()
        {
            GameUISystem.Instance.PotionsVisible = true;
        }
        private void triggerShowBombs()
        {
            GameUISystem.Instance.BombsVisible = true;
        }
        private void triggerShowWeapons()
        {
            GameUISystem.Instance.WeaponsVisible = true;
        }
        /// <summary>
        /// These three only call Play on a prebuilt cutscene, read from its field when the trigger
        /// fires, so the script must already be built by then.
        /// </summary>
        private void triggerStartKeyCutscene()
        {
            _keyCutscene.Play();
        }
        private void triggerStartEarthquakeCutscene()
        {
            _earthquakeCutscene.Play();
        }
        private void triggerStartFinalCutscene()
        {
            _finalCutscene.Play();
        }

        /// <summary>
        /// Copies the portal's position at call time, so the player lands wherever the portal is
        /// when this step runs.
        /// </summary>
        private void startingCutsceneMovePlayerToPortal()
        {
            _player.Position = _portal.Position;
        }
        private void startingCutsceneMoveWizardToPortal()
        {
            _wizardLady.Position = _portal.Position;
        }
        /// <summary>
        /// Hands the camera back to follow mode; until this runs, nothing in this class makes the
        /// camera track the player.
        /// </summary>
        private void startingCutsceneSetCameraToFollowPlayer()
        {
            CameraSystem.Instance.FollowedEntity = _player;
        }
        /// <summary>
        /// Teleports the wizard to a fixed world point, so the key scene's moves start from the
        /// same place regardless of where she ended earlier.
        /// </summary>
        private void keyCutsceneMoveWizard()
        {
            _wizardLady.Position = new Vector2(8428, 2007);
        }
        private void keyCutsceneShowKeys()
        {
            GameUISystem.Instance.SilverKeyVisible = true;
        }
        /// <summary>
        /// Runs as the earthquake scene's first action, before the quake sound, putting the wizard
        /// at (2683, 4446).
        /// </summary>
        private void earthquakeCutsceneMoveWizard()
        {
            _wizardLady.Position = new Vector2(2683f, 4446);
        }
        /// <summary>
        /// Moves the player to (1114, 8692) and the wizard to (8718, 8506) while the earthquake
        /// scene sits between its two fades.
        /// </summary>
        private void earthquakeCutsceneMovePlayer()
        {
            _player.Position = new Vector2(1114, 8692);
            _wizardLady.Position = new Vector2(8718, 8506);
            //Add Coins, simulates leaving the cave
            GameUISystem.Instance.CoinsGUIVisible = true;
        }
        /// <summary>
        /// Each in-world line is a single call to LoadLine. The number is how long the line takes
        /// to reveal, using the same unit as the cutscene dialogue.
        /// </summary>
        private void triggerInWorldLine1()
        {
            // Like the heal lines in Update, these go straight to TalkSystem.LoadLine rather than
            // through a Cutscene.
            TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["tutorial_world_1"]
                , 600, LinePortrait.Tutorial_lady));
        }
        private void triggerInWorldLine2()
        {
            TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["tutorial_world_2"]
                , 1200, LinePortrait.WizardLady));
        }
        private void triggerInWorldLine3()
        {
            TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["tutorial_world_3"]
                , 1500, LinePortrait.Tutorial_lady));
        }
        private void triggerInWorldLine4()
        {
            TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["tutorial_world_4"]
                , 1000, LinePortrait.Tutorial_lady));
        }
        private void triggerInWorldLine5()
        {
            TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["tutorial_world_5"]
                , 1000, LinePortrait.WizardLady));
        }
        private void triggerInWorldLine6()
        {
            TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["tutorial_world_6"]
                , 1000, LinePortrait.Tutorial_lady));
        }
        private void triggerInWorldLine7()
        {
            TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["tutorial_world_7"]
                , 1200, LinePortrait.WizardLady));
        }
    }
}
