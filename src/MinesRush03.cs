/*
 * Runs a one-time dwarf encounter and four examine-on-Action hints on this mine map. Initialize
 * spawns a dwarf soldier, sets a board's text, builds the dwarf cutscene and subscribes
 * triggerStartCutscene to one map trigger. When that trigger fires the first time, the cutscene
 * plays and the "secret01" flag is stored; after that, the dwarf is removed right away. Update
 * shows hint text near four fixed points, and the stone point also sets Secret01_Stone, the flag
 * LobbyMapMechanics reads to keep its stones and show its secret hint.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using System;
using System.Collections.Generic;

namespace talvoVan
{
    /// <summary>
    /// Map behaviour for this mine level; it shares the dwarf field between the cutscene actions
    /// and the trigger handler.
    /// </summary>
    class MinesRush03 : UniqueMapMechanics
    {
        /// <summary>
        /// Spawned on every load and removed by destroyDwarf, either as the cutscene's last step or
        /// at once when the trigger fires on a later visit.
        /// </summary>
        Entity _dwarf;
        /// <summary>
        /// Built in Initialize; played only by triggerStartCutscene, and only while "secret01" is
        /// unset.
        /// </summary>
        Cutscene _cutscene;

        public MinesRush03(EntityComponentSystem entityComponentSystem) : base(entityComponentSystem)
        {
        }

        public override void Initialize()
        {
            // Here the base setup runs first, before the dwarf, board and trigger are set up.
            base.Initialize();

            // The dwarf is created even when its cutscene has already been seen;
            // triggerStartCutscene removes it in that case.
            _dwarf = EnemyFactory.CreateDwarfSoldier(8900, 1000);

            _entityComponentSystem.GetEntity("Board 41 9").GetComponent<BoardComponent>().Text = LanguagePack.Instance["Secret01_board01"];

            TriggerComponent triggerBoard = _entityComponentSystem.GetEntity("Trigger 59 7").GetComponent<TriggerComponent>();
            // Subscribes with +=, so the handler runs each time the trigger raises
            // TriggerFunction.
            triggerBoard.TriggerFunction += triggerStartCutscene;


            Entity player = _entityComponentSystem.GetEntity("Player");

            #region Dwarf cutscene
            _cutscene = new Cutscene();

            _cutscene.Actors.Add(_dwarf);
            // Both the dwarf and the player are actors, and both are moved by the actions below.
            _cutscene.Actors.Add(player);

            // Opens with a small dwarf move (-1 over 100) before the player is moved 400 over
            // 2000.
            _cutscene.AddAction(new CutsceneActionMove(_dwarf, -1, 100));
            _cutscene.AddAction(new CutsceneActionMove(player, 400, 2000));
            _cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["Secret01_cutscene_01"], 1000, LinePortrait.Dwarf));
            _cutscene.AddAction(new CutsceneActionWait(1000));
            _cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["Secret01_cutscene_02"], 2000, LinePortrait.Dwarf));
            _cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["Secret01_cutscene_03"], 1500, LinePortrait.Dwarf));
            _cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["Secret01_cutscene_04"], 1500, LinePortrait.Dwarf));
            _cutscene.AddAction(new CutsceneActionMove(player, 200, 2000));
            _cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["Secret01_cutscene_05"], 1000, LinePortrait.Dwarf));
            _cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["Secret01_cutscene_06"], 1200, LinePortrait.Dwarf));
            _cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["Secret01_cutscene_07"], 1200, LinePortrait.Dwarf));
            _cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["Secret01_cutscene_08"], 2500, LinePortrait.Dwarf));
            _cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["Secret01_cutscene_09"], 1200, LinePortrait.Dwarf));
            _cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["Secret01_cutscene_10"], 2000, LinePortrait.Dwarf));
            // After the dialogue, the dwarf moves -600 over 2500.
            _cutscene.AddAction(new CutsceneActionMove(_dwarf, -600, 2500));
            // dwarfJump and a further -600 move over 3000 are passed together as one list rather
            // than as separate actions.
            _cutscene.AddActionsList(new List<CutsceneAction>
            {
                new CutsceneActionRunAction(dwarfJump),
                new CutsceneActionMove(_dwarf, -600, 3000)
            });
            // The last step removes the dwarf, so it does not stay on the map once the scene ends.
            _cutscene.AddAction(new CutsceneActionRunAction(destroyDwarf));
            #endregion
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // All four distance checks share one Action press, and each check is tested on its
            // own.
            if (GameMain.Instance.InputManager[InputType.Action].IsPressed)
            {
                Vector2 pos = _entityComponentSystem.GetEntity("Player").Position;

                if(Vector2.Distance(pos, new Vector2(7625, 1200)) < 200)
                {
                    TextInWorldSystem.Instance.AddText(new TextInWorldObject(LanguagePack.Instance["Secret01_stone"],
                        new Vector2(7625, 1200),
                        Color.Beige,
                        5000));
                    // Set every time the stone is examined; the lobby reads this flag on its next
                    // load and in its Update.
                    PlayerData.SetBool("Secret01_Stone", true);
                }
                // This spot uses a 50-unit radius; the other three use 200.
                if (Vector2.Distance(pos, new Vector2(8376, 1162)) < 50)
                {
                    // Each hint is drawn to the left of its spot: 300 here, 500 for the crystal
                    // and 150 for the table.
                    TextInWorldSystem.Instance.AddText(new TextInWorldObject(LanguagePack.Instance["Secret01_boxes"],
                        new Vector2(8376, 1162) - new Vector2(300, 0),
                        Color.Beige,
                        5000));
                }
                if (Vector2.Distance(pos, new Vector2(8512, 840)) < 200)
                {
                    TextInWorldSystem.Instance.AddText(new TextInWorldObject(LanguagePack.Instance["Secret01_crystal"],
                        new Vector2(8512, 840) - new Vector2(500, 0),
                        Color.Beige,
                        5000));
                }
                if (Vector2.Distance(pos, new Vector2(8930, 1200)) < 200)
                {
                    // The table hint passes 3000 as its last argument; the other three hints pass
                    // 5000.
                    TextInWorldSystem.Instance.AddText(new TextInWorldObject(LanguagePack.Instance["Secret01_table"],
                        new Vector2(8930, 1200) - new Vector2(150, 0),
                        Color.Beige,
                        3000));
                }
            }
        }

       /// <summary>
       /// The first time the trigger fires, the cutscene plays and the flag is stored. On any later
       /// firing, the dwarf is destroyed immediately.
       /// </summary>
       void triggerStartCutscene()
        {
            if(PlayerData.GetBool("secret01") == false)
            {
                _cutscene.Play();
                // Stored right after Play is called, so any later trigger call goes to the else
                // branch.
                PlayerData.SetBool("secret01", true);
            }
            else
            {
                destroyDwarf();
            }

        }

        /// <summary>
        /// Starts a jump by setting three physics fields together: an upward velocity of -1500
        /// (negative Y points up on screen) and the not-grounded, jumping state.
        /// </summary>
        void dwarfJump()
        {
            _dwarf.GetComponent<PhysicsComponent>().VelocityY = -1500;
            _dwarf.GetComponent<PhysicsComponent>().IsOnGround = false;
            _dwarf.GetComponent<PhysicsComponent>().IsJumping = true;
        }

        void destroyDwarf()
        {
            // Moves the dwarf to the origin before destroying it.
            _dwarf.Position = Vector2.Zero;
            _dwarf.Destroy(0);
        }
    }
}
