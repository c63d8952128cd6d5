/*
 * Runs an enemy portal through three stages held in _animationState: 0 dormant, 1 playing its
 * spawn animation, 2 spawning enemies. Activating it through IsActive makes the sprite visible,
 * plays the spawn animation and sound, lights it and, in the Mine world, makes it hittable. Update
 * moves to stage 2 after 1000 ms and then spawns on a random timer. Destroy plays the closing
 * sound and the despawn animation and removes the hittable component.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using System;

namespace talvoVan
{
    class EnemyPortalAI : UpdateAI
    {
        private bool _isActive;
        private int _animationState;
        private int _spawnAnimationTimer;
        private int _spawnEnemyTimer;
        /// <summary>
        /// Wait before the next spawn: 500 for the first, then a fresh random 1400 to 3499 ms after
        /// each spawn.
        /// </summary>
        private int _spawnEnemyTime;
        private int _spawnCounter;

        public int Tier { get; set; }
        public bool IsActive { get => _isActive; set => setActive(value); }

        public EnemyPortalAI(Entity entity, int tier) : base(entity)
        {
            Tier = tier;
            _animationState = 0;
            _spawnAnimationTimer = 0;
            _spawnEnemyTimer = 0;
            _spawnEnemyTime = 500;
            _spawnCounter = 0;
        }

        public override void Update(GameTime gameTime)
        {
            if(_animationState == 1)
            {
                _spawnAnimationTimer += gameTime.ElapsedGameTime.Milliseconds;
                if(_spawnAnimationTimer >= 1000)
                {
                    _animationState = 2;
                    (Entity.GetComponent<TransformableComponent<MonoGame.Extended.Sprites.Sprite>>().Target as AnimatedSprite).Play("normal");
                }
            }

            if(_animationState == 2)
            {
                _spawnEnemyTimer += gameTime.ElapsedGameTime.Milliseconds;
                // The first ten spawns wait _spawnEnemyTime; after that the wait becomes ten times
                // longer, for example 14 to 35 s.
                if((_spawnEnemyTimer > _spawnEnemyTime && _spawnCounter < 10)  || _spawnEnemyTimer > (_spawnEnemyTime * 10))
                {
                    // The counter and timer advance even in worlds where no enemy is created
                    // below.
                    _spawnCounter++;
                    //Spawn Entity

                    _spawnEnemyTimer = 0;
                    _spawnEnemyTime = GameMain.Instance.Random.Next(1400, 3500);


                    World world = Session.Instance.CurrentMap.World;

                    if (world == World.Mine)
                    {
                        // Next(1000) gives 0 to 999, so the odds are snake 30%, bat 20%, rat 20%,
                        // dwarf archer 15% and dwarf soldier 15%.
                        int rnd = GameMain.Instance.Random.Next(1000);
                        if (rnd < 300)
                        {
                            EnemyFactory.CreateSnake(Entity.Position.X, Entity.Position.Y);
                        }
                        else if (rnd < 500)
                        {
                            EnemyFactory.CreateBat(Entity.Position.X, Entity.Position.Y);
                        }
                        else if (rnd < 700)
                        {
                            EnemyFactory.CreateRat(Entity.Position.X, Entity.Position.Y);
                        } else if (rnd < 850)
                        {
                            EnemyFactory.CreateDwarfArcher(Entity.Position.X, Entity.Position.Y);
                        }
                        else
                        {
                            EnemyFactory.CreateDwarfSoldier(Entity.Position.X, Entity.Position.Y);
                        }
                    }
                }
            }
        }

        private void setActive(bool value)
        {
            _isActive = value;
            // Assigning false only records the flag; the stage is left as it is.
            if(value)
            {
                AnimatedSprite sprite = Entity.GetComponent<TransformableComponent<MonoGame.Extended.Sprites.Sprite>>().Target as AnimatedSprite;
                sprite.IsVisible = true;
                sprite.Play("spawn");
                SoundManager.PlaySFX(SFX.Portal_opening, Entity.Position);
                _animationState = 1;
                Entity.GetComponent<LightComponent>().IsActive = true;

                World world = Session.Instance.CurrentMap.World;

                if (world == World.Mine)
                {
                    Entity.AttachComponent(new HittableObjectComponent(TileEnum.charge_portal_trigger_t1, 55, false));
                }
            }
        }

        public void Destroy()
        {
            //Do Animation
            SoundManager.PlaySFX(SFX.Portal_burn, Entity.Position);
            // Detaches the component that setActive adds in the Mine world.
            Entity.DetachComponent(Entity.GetComponent<HittableObjectComponent>());
            (Entity.GetComponent<TransformableComponent<MonoGame.Extended.Sprites.Sprite>>().Target as AnimatedSprite).Play("despawn");
            Entity.Destroy(0.75f);
        }
    }
}
