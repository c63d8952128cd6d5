/*
 * Runs one boss map: Initialize spawns the mage and the lower laser, widens entity ranges, builds
 * the intro cutscene and hooks it and two dialogue lines onto map triggers, and Update then drives
 * the fight each frame. The intro cutscene's last step creates the upper laser and shows the boss
 * HP bar, so the laser-chasing code in Update stays idle until that step has run. Once the mage's
 * HP reaches zero, Update destroys both lasers, hides the bar, stops the music and then removes a
 * block of tiles one at a time before switching the exit portal on. Three flags make each
 * HP-threshold line play once.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended;
using System;

namespace talvoVan
{
	internal class TheMage : UniqueMapMechanics
	{
		// Entities
		private Entity _mage;

		// Tile destruction
		private bool _startTileDestruction;
		/// <summary>
		/// Set once the tile sweep has passed its last row, so Update stops touching tiles even
		/// though _startTileDestruction stays true.
		/// </summary>
		private bool _stopDestruction;
		/// <summary>
		/// Milliseconds gathered since the last tile was removed; it is reset to zero rather than
		/// reduced, so time beyond the threshold is dropped.
		/// </summary>
		private int _destructionTimer;
		/// <summary>
		/// Grid cursor of the next tile to remove: X walks from 9 to 12, then wraps back to 9 and Y
		/// advances by one.
		/// </summary>
		private int _destructionY;
		private int _destructionX;

		// Laser
		private Entity _upperLaser;
		/// <summary>
		/// Created in Initialize, while the upper laser only exists after the intro cutscene's last
		/// action; the death branch in Update destroys both.
		/// </summary>
		private Entity _lowerLaser;

		// Cutscene
		private Cutscene _startCutscene;

		// Dialog lines
		private bool _hp75line;
		private bool _hp50line;
		private bool _hp25line;

		// Value to make sure that tile destruction happens only once
		private bool _isBossAlive;

		public TheMage(EntityComponentSystem entityComponentSystem) : base(entityComponentSystem) { }

		public override void Initialize()
		{
			// Create The Mage
			_mage = EnemyFactory.CreateTheMage(1246, 2425);

			// Change range for the boss
			EntityRangeSystem.Instance.CloseRange = new Size2(3000, 1200);
			// Written on the shared EntityRangeSystem instance, not on the mage entity.
			EntityRangeSystem.Instance.LongRange = new Size2(3300, 1600);

			// Set start value for tile destruction
			_startTileDestruction = false;
			_stopDestruction = false;
			_destructionTimer = 0;
			// The sweep starts at tile (9, 21).
			_destructionY = 21;
			_destructionX = 9;

			// Set start dialog lines values
			_hp25line = false;
			_hp50line = false;
			_hp75line = false;

			// Create lower laser
			_lowerLaser = AttackFactory.CreateTheMageLaser(new Vector2(2500, 6188));

			// Create start cutscene
			_startCutscene = new Cutscene();
			// The cutscene's actions are queued in the order they are added here: move the player,
			// start music, lock the entrance, three lines, then afterCutscene.
			_startCutscene.Actors.Add(_entityComponentSystem.GetEntity("Player"));
			_startCutscene.Actors.Add(_mage);
			_startCutscene.AddAction(new CutsceneActionMove(_entityComponentSystem.GetEntity("Player"), -500, 4200));
			_startCutscene.AddAction(new CutsceneActionRunAction(startMusic));
			_startCutscene.AddAction(new CutsceneActionRunAction(lockTheEntrace));
			_startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["the_mage_01"], 1000, LinePortrait.The_Mage));
			_startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["the_mage_02"], 1200, LinePortrait.The_Mage));
			_startCutscene.AddAction(new CutsceneActionTalk(LanguagePack.Instance["the_mage_03"], 1500, LinePortrait.The_Mage));
			// Runs last, so the upper laser and the boss HP bar only appear after the three intro
			// lines.
			_startCutscene.AddAction(new CutsceneActionRunAction(afterCutscene));

			// Change start cutscene trigger function
			var triggerComponentStartCutscene = _entityComponentSystem.GetEntity("Trigger 33 15").GetComponent<TriggerComponent>();
			// The += adds startCutscene to whatever the trigger already calls rather than
			// replacing it.
			triggerComponentStartCutscene.TriggerFunction += startCutscene;

			// Change function for secret trigger
			_entityComponentSystem.GetEntity("Trigger 19 32").GetComponent<TriggerComponent>().TriggerFunction += line07;
			_entityComponentSystem.GetEntity("Trigger 19 41").GetComponent<TriggerComponent>().TriggerFunction += line08;

			// Set boss start value
			_isBossAlive = true;

			// Change text value of boards
			_entityComponentSystem.GetEntity("Board 37 48").GetComponent<BoardComponent>().Text = LanguagePack.Instance["beta_01"];
			_entityComponentSystem.GetEntity("Board 37 48").GetComponent<BoardComponent>().Color = Color.LimeGreen;
			_entityComponentSystem.GetEntity("Board 42 48").GetComponent<BoardComponent>().Text = LanguagePack.Instance["beta_02"];
			_entityComponentSystem.GetEntity("Board 42 48").GetComponent<BoardComponent>().Color = Color.LimeGreen;
			_entityComponentSystem.GetEntity("Board 47 48").GetComponent<BoardComponent>().Text = LanguagePack.Instance["beta_03"];
			_entityComponentSystem.GetEntity("Board 47 48").GetComponent<BoardComponent>().Color = Color.LimeGreen;
		}

		public override void Update(GameTime gameTime)
		{

			// Check that Mage is alive
			// And start tile destruction if Mage is died
			if(_mage.GetComponent<EnemyComponent>().HP <= 0 && _isBossAlive)
			{
				// Clearing this flag makes the block run once, since HP stays at or below zero on
				// every later frame.
				_isBossAlive = false;
				_startTileDestruction = true;
				_lowerLaser.Destroy();
				_upperLaser.Destroy();
				GameUISystem.Instance.BossHPVisible = false;
				SoundManager.StopMusic();
			}

			// If tile destruction is start
			// Destroy tile while _stopDestruction == false
			if(_startTileDestruction && !_stopDestruction)
			{
				// Wait
				_destructionTimer += gameTime.ElapsedGameTime.Milliseconds;
				// With frames of about 16 ms the timer reaches 64 ms on the fourth frame, so one
				// tile goes roughly every four frames.
				if (_destructionTimer > 50)
				{
					_destructionTimer = 0;

					// Destroy the tile
					var tile = _entityComponentSystem.GetEntity($"tile:X {_destructionX} Y {_destructionY}");
					// The null-conditional skips grid cells that have no tile entity.
					tile?.Destroy();

					// Switch next destructed tile
					++_destructionX;
					if(_destructionX > 12)
					{
						_destructionX = 9;
						// After X 12 the cursor wraps to X 9 on the next row, so (12, 21) is
						// followed by (9, 22).
						++_destructionY;
					}

					// Stop destruction
					if(_destructionY > 46)
					{
						// Destroy last tiles
						_stopDestruction = true;
						// Reached right after tile (12, 46), so rows 21 to 46 across columns 9 to
						// 12 give 104 tiles before these last two.
						_entityComponentSystem.GetEntity("tile:X 30 Y 47").Destroy();
						_entityComponentSystem.GetEntity("tile:X 30 Y 48").Destroy();

						// Turn on Exit Portal
						((ExitPortalAI)_entityComponentSystem.GetEntity("ExitPortal")
							.GetComponent<EntityUpdateAIComponent>().UpdateAI).IsOn = true;
					}
				}
			}

			// Update boss hp bar
			GameUISystem.Instance.UpdateBossHP(_mage);

			// Moving laser
			var player = _entityComponentSystem.GetEntity("Player");
			if (player != null && _upperLaser != null)
			{
				// A smaller Y means the player is above the laser, and it then climbs at 1000
				// units per second, for example 16 units in a 16 ms frame.
				if (player.Position.Y < _upperLaser.Position.Y)
				{
					_upperLaser.Position += new Vector2(0, -1000) * (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
				}
				else if (Math.Abs(_upperLaser.Position.Y - (_mage.Position.Y - 1000)) > 100)
				{
					// Otherwise the laser heads back toward a point 1000 units above the mage at
					// 500 units per second and stops moving once it is within 100 units of it.
					if (_upperLaser.Position.Y < _mage.Position.Y - 1000)
						_upperLaser.Position += new Vector2(0, 500) * (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
					else
						_upperLaser.Position += new Vector2(0, -500) * (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
				}
			}

			// Check boss HP for add lines
			var bossHPRatio = (float)_mage.GetComponent<EnemyComponent>().HP / _mage.GetComponent<EnemyComponent>().MaxHP;
			// The float cast avoids integer division; the three checks are independent, so a hit
			// taking the mage from 100 to 40 of 100 HP queues both the 75 and 50 lines in the same
			// frame.
			if (!_hp75line && bossHPRatio <= 0.75)
			{
				TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["the_mage_04"], 1000, LinePortrait.The_Mage));
				_hp75line = true;
			}
			if (!_hp50line && bossHPRatio <= 0.50)
			{
				TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["the_mage_05"], 1000, LinePortrait.The_Mage));
				_hp50line = true;
			}
			if (!_hp25line && bossHPRatio <= 0.25)
			{
				TalkSystem.Instance.LoadLine(new Line(LanguagePack.Instance["the_mage_06"], 1000, LinePortrait.The_Mage));
				_hp25line = true;
			}
		}

		private void afterCutscene()
		{
			_upperLaser = AttackFactory.CreateTheMageLaser(new Vector2(2500, 1120));
			GameUISystem.Instance.BossHPVisible = true;
		}

		private void startCutscene() { _startCutscene.Play();  }

		/// <summary>
		/// Places two solid ground tiles at grid cells (30, 15) and (30, 16) through a new
		/// EntityFactory.
		/// </summary>
		private void lockTheEntrace()
		{
			var entity_factory = new EntityFactory(World.Mine, _entityComponentSystem, null);
			entity_factory.CreateGroundTile(30, 15, TileEnum.solid_ground);
			entity_factory.CreateGroundTile(30, 16, TileEnum.solid_ground);
		}

		private void line07()
		{
			// Both secret-trigger lines are suppressed once the mage's HP is zero or less.
			if (_mage.GetComponent<EnemyComponent>().HP > 0)
			{
				TalkSystem.Instance.LoadLine(
					new Line(LanguagePack.Instance["the_mage_07"], 1000, LinePortrait.The_Mage));
			}
		}

		private void line08()
		{
			if (_mage.GetComponent<EnemyComponent>().HP > 0)
			{
				TalkSystem.Instance.LoadLine(
					new Line(LanguagePack.Instance["the_mage_08"], 1000, LinePortrait.The_Mage));
			}
		}

		private void startMusic()
		{
			SoundManager.PlayMusic(Music.TheMage, true);
		}
	}
}
