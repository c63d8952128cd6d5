/*
 * A test map with a trigger that ends the level and a snake dialogue cutscene. Initialize
 * subscribes progressToNextLevel to one trigger and builds the cutscene from inline English lines.
 * startCutscene is the only method here that plays that cutscene. progressToNextLevel copies the
 * player's loadout into PlayerData, marks the map finished and switches to the world map.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MonoGame.Extended.Entities;
using System.Collections.Generic;

namespace talvoVan
{
    public class TestMapMechanics : UniqueMapMechanics
    {
        /// <summary>
        /// Built in Initialize from the player and snake entities found by name.
        /// </summary>
        Cutscene _snakeCutscene;

        public TestMapMechanics(EntityComponentSystem entityComponentSystem) : base(entityComponentSystem)
        {
        }

        public override void Initialize()
        {
            TriggerComponent triggerDialog = _entityComponentSystem.GetEntity("Trigger 71 71").GetComponent<TriggerComponent>();
            // Reaching this trigger ends the map through progressToNextLevel.
            triggerDialog.TriggerFunction += progressToNextLevel;


            Entity player = _entityComponentSystem.GetEntity("Player");
            Entity snake = _entityComponentSystem.GetEntity("Snake 3 3");

            _snakeCutscene = new Cutscene();

            _snakeCutscene.Actors.Add(player);
            _snakeCutscene.Actors.Add(snake);

            // The first list entry pairs two moves: the player -500 over 1000 and the snake -100
            // over 5000.
            _snakeCutscene.AddActionsList(new List<CutsceneAction>
            {
                new CutsceneActionMove(player, -500, 1000),
                new CutsceneActionMove(snake, -100, 5000)
            });
            // A 1-unit snake move over 200 comes before the dialogue starts.
            _snakeCutscene.AddAction(new CutsceneActionMove(snake, 1, 200));
            // Lines are literal strings here rather than LanguagePack keys, and the two speakers
            // use different portraits.
            _snakeCutscene.AddAction(new CutsceneActionTalk("Hey snake, do you know why you can't trust snakes?", 3000, LinePortrait.Tutorial_lady));
            _snakeCutscene.AddAction(new CutsceneActionTalk("Eh?...",  1000, LinePortrait.Snake));
            _snakeCutscene.AddAction(new CutsceneActionTalk("Because they speak with forked tongues!", 3000, LinePortrait.Tutorial_lady));
            _snakeCutscene.AddAction(new CutsceneActionTalk("... don't.", 3000, LinePortrait.Snake));
            _snakeCutscene.AddAction(new CutsceneActionTalk("But, do you know how to measure a snake?", 3000, LinePortrait.Tutorial_lady));
            _snakeCutscene.AddAction(new CutsceneActionTalk("In inches! They don't have any feet!", 3000, LinePortrait.Tutorial_lady));
            _snakeCutscene.AddAction(new CutsceneActionTalk("*sigh*", 1000, LinePortrait.Snake));
            _snakeCutscene.AddAction(new CutsceneActionTalk("Oh c'mon! Do you knoooow...", 1000, LinePortrait.Tutorial_lady));
            _snakeCutscene.AddAction(new CutsceneActionTalk("...why did the snake laugh so hard she started to cry?", 2000, LinePortrait.Tutorial_lady));
            _snakeCutscene.AddAction(new CutsceneActionTalk("I don't want to.", 1500, LinePortrait.Snake));
            _snakeCutscene.AddAction(new CutsceneActionTalk("Because she thought the joke was hisss-terical!", 3000, LinePortrait.Tutorial_lady));
            _snakeCutscene.AddAction(new CutsceneActionTalk("I'm done.", 1500, LinePortrait.Snake));
            // The cutscene ends by moving the player 500 over 10000.
            _snakeCutscene.AddAction(new CutsceneActionMove(player, 500, 10000));

            // The base setup runs last, after the trigger and cutscene are set up.
            base.Initialize();
        }

        void startCutscene()
        {
            _snakeCutscene.Play();
        }

        /// <summary>
        /// Saves the same fields as LobbyMapMechanics.prepareWorldMap but does not write the
        /// MemorizedWeapon data keys.
        /// </summary>
        void progressToNextLevel()
        {
            PlayerComponent playerComponent = _entityComponentSystem.GetEntity("Player").GetComponent<PlayerComponent>();

            PlayerData.SavedHP = playerComponent.HP;
            PlayerData.SavedBombs = playerComponent.Bombs;
            PlayerData.SavedPotions = playerComponent.Potions;
            PlayerData.SavedWeapon1 = playerComponent.Weapons[1].WeaponEnum;
            PlayerData.SavedWeapon2 = playerComponent.Weapons[2].WeaponEnum;
            PlayerData.SavedWeapon3 = playerComponent.Weapons[3].WeaponEnum;
            PlayerData.SavedMoney = playerComponent.Money;
            PlayerData.SavedSilverKeys = playerComponent.SilverKeys;
            PlayerData.SavedGoldKeys = playerComponent.GoldKeys;

            // Marked before the state change, so the world map state can see the map as finished.
            Session.Instance.MapFinished = true;

            // Uses SetState without reinitializing and leaves the mouse setting unchanged, unlike
            // the lobby's goToStateManager.
            GameMain.Instance.StateManager.SetState(States.world_map);
        }
    }
}
