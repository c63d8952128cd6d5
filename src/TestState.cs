/*
 * Runs a sandbox state for trying out entities, parenting, input and sound. Initialize builds one
 * entity system with an immediate-mode sprite system. It creates an entity "main" with two sprites
 * and an entity "child" parented to it. The camera is pointed at main. A looping sound instance is
 * set up, with a listener fixed at the screen centre. Each frame Update maps inputs to test
 * actions. It then moves the sound emitter to main's position and updates the entity system.
 * Deinitialize disposes the sound instance.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Entities.Systems;
using MonoGame.Extended.Sprites;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using Microsoft.Xna.Framework.Audio;

namespace talvoVan
{
    public class TestState : State
    {
        private int testInt;
        private EntityComponentSystem ecs;
        private Entity main;
        private Entity child;
        private Camera2D camera;
        private SoundEffectInstance _effectInstance;
        private AudioListener _listener;
        private AudioEmitter _emitter;

        public TestState(States stateEnum) : base(stateEnum) { }

        public override void Initialize()
        {
            testInt = 0;
            ecs = new EntityComponentSystem();
            camera = new Camera2D(GameMain.Instance.GraphicsDevice);
            SpriteBatchSystem spriteBatchSystem = new SpriteBatchSystem(GameMain.Instance.GraphicsDevice, camera);
            // Immediate mode draws each sprite in the order it is submitted instead of batching
            // and sorting.
            spriteBatchSystem.SortMode = SpriteSortMode.Immediate;
            ecs.RegisterSystem(spriteBatchSystem);
            main = ecs.CreateEntity("main", new Vector2(200, 200), 0 );

           
            Sprite backgroundSprite = new Sprite(GameMain.Instance.ContentManager.GetWorldBackground(World.Mine));
            main.AttachComponent(new TransformableComponent<Sprite>(backgroundSprite));
            child = ecs.CreateEntity("child");
            Sprite uiSprite = new Sprite(GameMain.Instance.ContentManager.GetMapEditorUIBackground());
            main.AttachComponent(new TransformableComponent<Sprite>(uiSprite));
            // With the background as its parent, the UI sprite's transform follows the
            // background's.
            uiSprite.Parent = backgroundSprite;
            child.AttachComponent(new TransformableComponent<Sprite>(uiSprite));
            // Parenting ties child's transform to main, so moving or rotating main carries child
            // with it.
            child.Parent = main;
            backgroundSprite.Rotation = 50;
            child.Position = new Vector2(10, 10);
            camera.LookAt(main.Position);
            // The sound manager gets this camera before any PlaySFX call in Update.
            SoundManager.Camera = camera;
            SoundEffect effect = GameMain.Instance.Content.Load<SoundEffect>("SFX/coin");
            _effectInstance = effect.CreateInstance();
            // Looping keeps the instance going until it is stopped or disposed.
            _effectInstance.IsLooped = true;
            _emitter = new AudioEmitter();
            _listener = new AudioListener();
            // The listener sits at screen centre with z = 0. The emitter is later placed relative
            // to it.
            _listener.Position = new Vector3(GameMain.Instance.ScreenWidth / 2, GameMain.Instance.ScreenHeight / 2, 0);
            


        }

        public override void Update(GameTime gameTime)
        {
            // Menu quits the whole game, not just this state.
            if (inputManager[InputType.Menu].IsPressed)
            {
                
                GameMain.Instance.Exit();
            }
            // The counter rises by one for every frame MapInfo is held.
            if (inputManager[InputType.MapInfo].IsHeld)
            {
                testInt++;
            }
            if (inputManager[InputType.Up].IsHeld)
            {
                var mainEntity = ecs.GetEntity("main");
                // Moves main 5 units along +y each frame Up is held. After 10 frames, (200, 200)
                // becomes (200, 250).
                mainEntity.Position += new Vector2(0, 5);
            }
            if (inputManager[InputType.Down].IsPressed)
            {
                // Plays the coin effect at main's current position.
                SoundManager.PlaySFX(SFX.Coin, ecs.GetEntity("main").Position);
            }
            if(inputManager[InputType.Left].IsPressed)
            {
                SoundManager.PlayMusic(Music.KingCutscene, false);
            }
            if(inputManager[InputType.Right].IsPressed)
            {
                SoundManager.StopMusic();
            }
            // Each release of the left mouse button turns main by 1 radian.
            if (inputManager.LeftMouseButton.IsReleased)
            {
                main.Rotation += 1;
                
            }
            // The emitter is moved first, then Apply3D recomputes the instance's positional sound
            // against the listener. In the reverse order it would lag a frame behind main.
            _emitter.Position = new Vector3(ecs.GetEntity("main").Position, 0);
            _effectInstance.Apply3D(_listener, _emitter);
            // The entity system updates after all of this frame's input changes.
            ecs.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            ecs.Draw(gameTime);
        }

        public override void Deinitialize()
        {
            // Assumes Initialize has run; otherwise the instance is null.
            _effectInstance.Dispose();
        }
    }
}
