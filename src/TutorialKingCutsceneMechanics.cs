/*
 * Plays a scripted scene as soon as the map initializes: Initialize spawns the wizard lady, king
 * and knight, fixes the camera on a set point instead of following an entity, starts the fade
 * overlay at full alpha, queues the cutscene's actions and plays it at once. Only the wizard lady
 * and the player are registered as actors; the king is turned by flipping his sprite through two
 * run-action callbacks. The final action builds a one-map session named Lobby and reinitializes
 * the game state.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
	public class TutorialKingCutsceneMechanics : UniqueMapMechanics
	{
		/// <summary>
		/// Cutscene object
		/// </summary>
		private Cutscene _cutscene;

		/// <summary>
		/// Wizard Lady entity
		/// </summary>
		private Entity _wizardLady;

		/// <summary>
		/// King entity
		/// </summary>
		private Entity _king;

		/// <summary>
		/// Knight entity
		/// </summary>
		private Entity _knight;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="entityComponentSystem"></param>
		public TutorialKingCutsceneMechanics(EntityComponentSystem entityComponentSystem) : base(entityComponentSystem) { }

		/// <summary>
		/// Initialize 
		/// </summary>
		public override void Initialize()
		{
			// Create game entities
			_wizardLady = EnemyFactory.CreateWizardLady(3624, 2549);
			_king = EnemyFactory.CreateKing(3200, 2549);
			// The king and knight are created here but are not added to the cutscene's actors
			// below.
			_knight = EnemyFactory.CreateKnight(2900, 2549);

			// Change camera settings
			CameraSystem.Instance.FollowedEntity = null;
			// FollowedEntity is cleared before LookAt so the camera stays on this fixed point
			// instead of tracking an entity.
			CameraSystem.Instance.Camera.LookAt(new Vector2(3266, 2511));

			// Set fade value
			CutsceneSystem.Instance.FadeOut.Alpha = 1;

			// Create cutscene
			_cutscene = new Cutscene();

			// Add actors
			_cutscene.Actors.Add(_wizardLady);
			_cutscene.Actors.Add(_entityComponentSystem.GetEntity("Player"));
			
			// Add actions
			_cutscene.AddAction(new CutsceneActionPlayMusic(Music.KingCutscene, false));
			// The wizard lady's first move is queued before the fade-in, while the overlay is
			// still at the alpha of 1 set above.
			_cutscene.AddAction(new CutsceneActionMove(_wizardLady, -1, 100));
			_cutscene.AddAction(new CutsceneActionWait(2000));
			_cutscene.AddAction(new CutsceneActionFadeIn(3000));
			_cutscene.AddAction(new CutsceneActionWait(1000));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_1"], 1000, LinePortrait.WizardLady));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_2"], 1500, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_3"], 1300, LinePortrait.WizardLady));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_4"], 900, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_5"], 2000, LinePortrait.WizardLady));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_6"], 500, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionWait(1000));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_7"], 1500, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_8"], 1500, LinePortrait.WizardLady));
			_cutscene.AddAction(new CutsceneActionWait(2000));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_9"], 2500, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_10"], 4000, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_12"], 2000, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionWait(3000));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_13"], 2500, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_14"], 2500, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_15"], 1500, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionWait(2000));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_16"], 2000, LinePortrait.WizardLady));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_18"], 800, LinePortrait.WizardLady));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_19"], 500, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_20"], 1000, LinePortrait.Knight));
			// turnKingLeft and turnKingRight bracket a single king line, flipping his sprite and
			// restoring it before the four-second wait.
			_cutscene.AddAction(new CutsceneActionRunAction(turnKingLeft));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_21"], 500, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionRunAction(turnKingRight));
			_cutscene.AddAction(new CutsceneActionWait(4000));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_22"], 3000, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_24"], 1500, LinePortrait.WizardLady));
			_cutscene.AddAction(new CutsceneActionMove(_wizardLady, 300, 5000));
			// The king is flipped left again after the wizard lady's second move, with no later
			// flip back, so he stays flipped through the closing lines.
			_cutscene.AddAction(new CutsceneActionRunAction(turnKingLeft));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_25"], 2000, LinePortrait.Knight));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_26"], 2700, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_28"], 1000, LinePortrait.Knight));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_29"], 1300, LinePortrait.King));
			_cutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["king_cutscene_30"], 1000, LinePortrait.Knight));
			// The fade-out is queued before finishLevel, so the state change comes after the
			// screen has faded.
			_cutscene.AddAction(new CutsceneActionFadeOut(2000));
			_cutscene.AddAction(new CutsceneActionRunAction(finishLevel));

			// Play cutscene
			_cutscene.Play();
		}

		/// <summary>
		/// Make session and send player to lobby
		/// </summary>
		private void finishLevel()
		{
			// The session is set up before SetStateAndReinitialize, so it is in place when the
			// game state reinitializes.
			Session.MakeOneMapSession("Lobby");
			GameMain.Instance.StateManager.SetStateAndReinitialize(States.game);
		}

		/// <summary>
		/// Turn king left
		/// </summary>
		private void turnKingLeft()
		{
			// Only the sprite's SpriteEffects changes; the king's position and other components
			// are left as they are.
			_king.GetComponent<TransformableComponent<Sprite>>().Target.Effect = Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;
		}

		/// <summary>
		/// Turn king right
		/// </summary>
		private void turnKingRight()
		{
			// SpriteEffects.None restores the unflipped sprite that was shown before turnKingLeft.
			_king.GetComponent<TransformableComponent<Sprite>>().Target.Effect = Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
		}
	}
}
