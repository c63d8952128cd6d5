/*
 * The EnemyFactory is used to create NPCs/Enemies objects with corresponding AI, Particles, Light, Collision and Others components
*/
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Animations.SpriteSheets;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Particles;
using MonoGame.Extended.Sprites;
using MonoGame.Extended.TextureAtlases;
using Microsoft.Xna.Framework.Graphics;

namespace talvoVan
{
    /// <summary>
    /// Builds each kind of NPC by creating an entity and attaching sprite, collision, physics,
    /// animation, enemy and particle components to it. Instance methods take tile coordinates and
    /// use the systems passed to the constructor. Static methods take world coordinates and use the
    /// static EntityComponentSystem and EntityManager properties, so those must be assigned before
    /// any static method runs. The static methods that tint sprites also need the shared Random,
    /// which only the constructor creates.
    /// </summary>
    public class EnemyFactory
    {
        /// <summary>
        /// Read only by the static Create methods. It is separate from the _entityComponentSystem
        /// field, so static and instance methods can create entities in different systems.
        /// </summary>
        public static MonoGame.Extended.Entities.EntityComponentSystem EntityComponentSystem { get; set; }
        /// <summary>
        /// Handed to the DwarfSoldierAI and DwarfArcherAI built by the static dwarf methods.
        /// </summary>
        public static EntityManager EntityManager { get; set; }
        /// <summary>
        /// Each read returns a new, slightly larger draw depth, so a sprite made later gets a
        /// higher value than one made earlier. The counter is static and shared by every instance
        /// and static method. Example: after the constructor sets 0.600001, the first read returns
        /// about 0.600002 and the next about 0.600003. The steps are only approximately 0.000001
        /// because of float rounding.
        /// </summary>
        public static float Depth
        {
            get
            {
                // The increment comes before the return, so reading the property has a side
                // effect. Two consecutive reads never return the same value.
                _depth += 0.000001f;
                return _depth;
            }
        }

        /// <summary>
        /// Set once by the constructor; every instance Create method creates its entities here.
        /// </summary>
        private MonoGame.Extended.Entities.EntityComponentSystem _entityComponentSystem;
        
        private ContentManager _contentManager;

        /// <summary>
        /// Passed to the dwarf soldier and archer AIs built by the instance methods.
        /// </summary>
        private EntityManager _entityManager;
        
        /// <summary>
        /// Static so getRandomColor can serve static methods too. It stays null until the first
        /// instance is constructed, and each new instance replaces it.
        /// </summary>
        private static Random _random;
        
        /// <summary>
        /// Backing value for Depth. If no instance has been constructed it starts at 0, so static
        /// creation hands out depths from about 0.000001 upward.
        /// </summary>
        private static float _depth;

        /// <summary>
        /// Constructing a factory resets the shared depth counter and the shared Random, which also
        /// affects the static Create methods. After a reset, depths restart at about 0.600002, so
        /// sprites from an earlier factory can share depth values with new ones.
        /// </summary>
        public EnemyFactory(MonoGame.Extended.Entities.EntityComponentSystem entityComponentSystem, EntityManager entityManager)
        {
            _entityComponentSystem = entityComponentSystem;
            _entityManager = entityManager;
            _random = new Random();
            _contentManager = GameMain.Instance.ContentManager;
            // Depth reads start from this value, so the first sprite made after construction gets
            // about 0.600002.
            _depth = 0.600001f;
        }

        //provides a random colour
        private static Color getRandomColor()
        {
            // Next(256) returns 0 to 255 inclusive, covering every byte value for red, green and
            // blue. This Color constructor leaves alpha fully opaque. Example: draws of 12, 200
            // and 255 give the opaque colour (12, 200, 255).
            return new Color(_random.Next(256), _random.Next(256), _random.Next(256));
        }

        //dwarf comumn
        public Entity CreateDwarf(int X, int Y)
        {
            // Converts tile coordinates to world coordinates at 128 units per tile, centred
            // horizontally and 32 units down from the tile top. Example: X = 3, Y = 2 gives
            // (3*128+64, 2*128+32) = (448, 288). The coordinates are embedded in the name, so two
            // dwarfs on one tile get the same name.
            var entity = _entityComponentSystem.CreateEntity("Dwarf enemy " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 32), 0);

            // For Dwarf_soldier, GetNPC must return a list whose element 0 is the atlas for the
            // animated body and whose elements 1 to 3 are the chest, head and shoulder textures.
            // Any other layout makes these casts throw InvalidCastException, or indexing fail if
            // the list is shorter.
            var factory = new SpriteSheetAnimationFactory((TextureAtlas) ((List<object>) GameMain.Instance.ContentManager.GetNPC(NPC.Dwarf_soldier))[0]);
            // The animation data arguments are the frame indices, seconds per frame, then the
            // looping, reversed and ping-pong flags. Here idle and jumping show frame 0 once
            // without looping.
            factory.Add("idle", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            // Six frames at 0.1 s loop every 0.6 s; moving_faster plays the same frames at 0.05 s,
            // a 0.3 s cycle.
            factory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.1f, true, false, false));
            factory.Add("moving_faster", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.05f, true, false, false));
            factory.Add("jumping", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            // Each Depth read here advances the shared counter, so body, chest, head and shoulder
            // receive four increasing depths in creation order. The body, chest and shoulder each
            // get an independent random tint, while the head is left untinted.
            var body = new AnimatedSprite(factory) {Depth = Depth, Color = getRandomColor()} ;
            var chest = new Sprite((Texture2D) ((List<object>) GameMain.Instance.ContentManager.GetNPC(NPC.Dwarf_soldier))[1]) {Depth = Depth, Color = getRandomColor() };
            var head = new Sprite((Texture2D) ((List<object>) GameMain.Instance.ContentManager.GetNPC(NPC.Dwarf_soldier))[2]) {Depth = Depth };
            var shoulder = new Sprite((Texture2D) ((List<object>) GameMain.Instance.ContentManager.GetNPC(NPC.Dwarf_soldier))[3]) {Depth = Depth, Color = getRandomColor() };
            
            // The attach order is chest, head, shoulder, then body. The body was created first,
            // so it has the lowest depth of the four.
            entity.AttachComponent(new TransformableComponent<Sprite>(chest));
            entity.AttachComponent(new TransformableComponent<Sprite>(head));
            entity.AttachComponent(new TransformableComponent<Sprite>(shoulder));
            entity.AttachComponent(new TransformableComponent<Sprite>(body));
            // The collision box is exactly one tile, 128 by 128.
            entity.AttachComponent(new CollisionComponent(new Size2(128, 128)));
            entity.AttachComponent(new PhysicsComponent(150, true, false, 2f, 30));
            // The dictionary holds the same Sprite objects already attached as
            // TransformableComponents, so changes made through either component are seen by both.
            // The keys are the labels under which the parts are registered.
            entity.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>
            {
                { "chest", chest},
                { "legs", body },
                { "head", head },
                { "shoulder", shoulder }
            }));
            //attach particles
            var particles = new ParticlesOnDestructionComponent(head.TextureRegion, 128, 128, 30, 45, 50);
            // The particle source is the head's texture region. The two HslColor values bound the
            // particle colours: hue 0 to 0.12, saturation 0.7 to 1, lightness 0.2 to 0.4. Every
            // ParticlesOnDestructionComponent in this class uses these same bounds.
            particles.HslColorMin = new HslColor(0f, 0.7f, 0.2f);
            particles.HslColorMax = new HslColor(0.12f, 1.0f, 0.4f);
            entity.AttachComponent(particles);
            
            // The returned entity has no EnemyComponent or AI yet. CreateDwarfSoldier and
            // CreateDwarfArcher each add one, which lets both share this body.
            return entity;
        }
        //soldier comumn

        public Entity CreateDwarfSoldier(int X, int Y)
        {
            // Builds the shared dwarf body first, then attaches the soldier behaviour. The AI
            // receives the finished entity and this instance's systems.
            var enemy = CreateDwarf(X, Y);
            enemy.AttachComponent(new EnemyComponent(NPC.Dwarf_soldier,100,new DwarfSoldierAI(enemy,_entityComponentSystem,_entityManager), 5, 10, 50));
            return enemy;
        }

        /// <summary>
        /// Identical to the soldier except for the NPC.Dwarf_archer tag and the DwarfArcherAI
        /// passed to the EnemyComponent.
        /// </summary>
        public Entity CreateDwarfArcher(int X, int Y)
        {
            var enemy = CreateDwarf(X, Y);
            enemy.AttachComponent(new EnemyComponent(NPC.Dwarf_archer, 100, new DwarfArcherAI(enemy, _entityComponentSystem, _entityManager), 5, 10, 50));
            return enemy;
        }
        
        //guinea comumn

        public Entity CreateGuinea(int X, int Y)
        {
            // Uses the unnamed CreateEntity overload and centres the guinea in its tile both ways.
            // Example: X = 1, Y = 0 gives (192, 64). It gets only a sprite, collision and physics,
            // with no animation, EnemyComponent or particles.
            var entity = _entityComponentSystem.CreateEntity(new Vector2(X * 128 + 64, Y * 128 + 64), 0);
            
            // Here GetNPC is cast to a single TextureAtlas, and the sprite shows the atlas's whole
            // underlying Texture rather than one region of it.
            var sprite = new Sprite(((TextureAtlas)GameMain.Instance.ContentManager.GetNPC(NPC.Guinea)).Texture){Depth = Depth};

            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));
            // The collision box is sized from the sprite's texture region, so it follows the
            // texture's pixel size instead of a fixed tile size.
            entity.AttachComponent(new CollisionComponent(new Size2(sprite.TextureRegion.Width, sprite.TextureRegion.Height)));
            entity.AttachComponent(new PhysicsComponent(50, true, false, 2f, 15));
            
            return entity;
        }
        
        //snial and dwarf alchemist comumn

        public Entity CreateSnailAndDwarfAlchemist(int X, int Y)
        {
            
            
            // The alchemist is placed two tiles left of the snail and aligned to the tile top.
            // Example: X = 5, Y = 1 puts the alchemist at (3*128+64, 128) = (448, 128), while the
            // snail lands at (704, 192).
            var alchemist = _entityComponentSystem.CreateEntity("Dwarf Alchemist " + X + " " + Y, new Vector2((X-2) * 128 + 64, Y * 128), 0);
            var alchemistFactory = new SpriteSheetAnimationFactory((TextureAtlas)GameMain.Instance.ContentManager.GetNPC(NPC.Dwarf_alchemist));
            alchemistFactory.Add("idle", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            alchemistFactory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.1f, true, false, false));
            alchemistFactory.Add("jumping", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            // drinking plays frames 6 to 10 once and finishes on frame 0, the idle frame, because
            // looping is off.
            alchemistFactory.Add("drinking", new SpriteSheetAnimationData(new[] { 6,7,8,9,10,0 }, 0.2f, false, false, false));
            // This is a single untinted sprite, registered under "body" below, rather than the
            // dwarf soldier's four tinted parts.
            var alchemistSprite = new AnimatedSprite(alchemistFactory){Depth = Depth};
            
            alchemist.AttachComponent(new CollisionComponent(new Size2(128, 128)));
            alchemist.AttachComponent(new PhysicsComponent(100, true, false, 2f, 15));
            alchemist.AttachComponent(new TransformableComponent<Sprite>(alchemistSprite));
            // This call passes 9000, the constructor's default, which the plain dwarf and snake
            // calls leave out.
            alchemist.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>
            {
                { "body", alchemistSprite }
            },9000));
            
            //attach particles
            var particles = new ParticlesOnDestructionComponent(alchemistSprite.TextureRegion, 128, 128, 30, 45, 50);
            particles.HslColorMin = new HslColor(0f, 0.7f, 0.2f);
            particles.HslColorMax = new HslColor(0.12f, 1.0f, 0.4f);
            alchemist.AttachComponent(particles);
            
            //snail
            var snail = _entityComponentSystem.CreateEntity("Snail " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64), 0);
            
            // For Snail, GetNPC must return a list of two atlases: element 0 for the ball sprite
            // and element 1 for the eye. The snail is a second entity in the same system, but only
            // the alchemist is returned. The snail is handed to DwarfAlchemistAI below and carries
            // no EnemyComponent of its own.
            var snailFactory = new SpriteSheetAnimationFactory(((List<TextureAtlas>) GameMain.Instance.ContentManager.GetNPC(NPC.Snail))[0]);
            snailFactory.Add("normal", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            // hiding runs frames 2 to 6 once. showing runs 5, 4, 3, 2 and ends on frame 0, so it
            // reverses hiding and lands back on the normal frame; frame 1 appears in neither
            // animation.
            snailFactory.Add("hiding", new SpriteSheetAnimationData(new[] { 2,3,4,5,6 }, 0.1f, false, false, false));
            snailFactory.Add("showing", new SpriteSheetAnimationData(new[] { 5,4,3,2 ,0}, 0.1f, false, false, false));
            // The ball is flipped horizontally and gets a lower depth than the eye because its
            // Depth is read first.
            var snailBall = new AnimatedSprite(snailFactory){Depth = Depth, Effect = SpriteEffects.FlipHorizontally};
            
            snail.AttachComponent(new TransformableComponent<Sprite>(snailBall));
            
            // The eye atlas gets the same three animation names as the ball, so any of those names
            // is valid on both sprites.
            var eyeFactory = new SpriteSheetAnimationFactory(((List<TextureAtlas>) GameMain.Instance.ContentManager.GetNPC(NPC.Snail))[1]);
            eyeFactory.Add("normal", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            eyeFactory.Add("hiding", new SpriteSheetAnimationData(new[] { 2,3,4,5,6 }, 0.1f, false, false, false));
            eyeFactory.Add("showing", new SpriteSheetAnimationData(new[] { 5,4,3,2 ,0}, 0.1f, false, false, false));
            // Only the eye is tinted; the ball keeps its default colour.
            var eye = new AnimatedSprite(eyeFactory){Depth = Depth, Color = getRandomColor(), Effect = SpriteEffects.FlipHorizontally};
            snail.AttachComponent(new TransformableComponent<Sprite>(eye));
            
            // The snail's 92 by 88 box is smaller than a tile, unlike the alchemist's 128 by 128.
            snail.AttachComponent(new CollisionComponent(new Size2(92, 88)));
            snail.AttachComponent(new PhysicsComponent(55, true, false, 2f, 15));
            
            // The snail entity must already exist at this point, because DwarfAlchemistAI takes it
            // along with the alchemist and the alchemist's sprite.
            alchemist.AttachComponent(new EnemyComponent(NPC.Dwarf_alchemist, 120, new DwarfAlchemistAI(alchemist, snail, alchemistSprite), 6, 10, 99999));
            
            
            return alchemist;
            
            
        }
        
        //snake comumn

        public Entity CreateSnake(int X, int Y)
        {
            // Centred in its tile both ways. Example: X = 2, Y = 4 gives (320, 576).
            var snake = _entityComponentSystem.CreateEntity("Snake " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64), 0);
            
            var snakeFactory = new SpriteSheetAnimationFactory(((List<TextureAtlas>) GameMain.Instance.ContentManager.GetNPC(NPC.Snake))[0]);
            snakeFactory.Add("idle", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            // moving plays 0, 1, 2, 1 and then wraps back to 0, so the gait swings back and forth
            // in a 0.4 s loop; moving_faster takes 0.2 s.
            snakeFactory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1,2,1 }, 0.1f, true, false, false));
            snakeFactory.Add("moving_faster", new SpriteSheetAnimationData(new[] { 0, 1,2,1 }, 0.05f, true, false, false));
            snakeFactory.Add("jumping", new SpriteSheetAnimationData(new[] { 0}, 0.2f, false, false, false));
            var snakeBody = new AnimatedSprite(snakeFactory){Depth = Depth, Color = getRandomColor()};
            
            // The local variable is reused for the eye atlas. The body sprite already holds the
            // first factory object, so reassigning the variable leaves its animations unchanged.
            snakeFactory = new SpriteSheetAnimationFactory(((List<TextureAtlas>) GameMain.Instance.ContentManager.GetNPC(NPC.Snake))[1]);
            snakeFactory.Add("idle", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            // rolls_eyes loops eight frames at 0.05 s, a 0.4 s cycle.
            snakeFactory.Add("rolls_eyes", new SpriteSheetAnimationData(new[] { 0,1,2,3,4,5,6,7 }, 0.05f, true, false, false));
            var snakeEye = new AnimatedSprite(snakeFactory){Depth = Depth};
            
            snake.AttachComponent(new TransformableComponent<Sprite>(snakeBody));
            snake.AttachComponent(new TransformableComponent<Sprite>(snakeEye));
            // The 128 by 84 box is one tile wide but shorter than a tile.
            snake.AttachComponent(new CollisionComponent(new Size2(128, 84)));
            snake.AttachComponent(new PhysicsComponent(75, true, false, 2f, 30));
            snake.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>
            {
                { "legs", snakeBody},
                { "eye", snakeEye }
            }));
            
            
            
            // SnakeAI receives the eye sprite directly, the same object registered under "eye"
            // above.
            snake.AttachComponent(new EnemyComponent(NPC.Snake, 50, new SnakeAI(snake,snakeEye), 3,7,0));
            
            
            // The particle source is the snake body's texture region.
            var particles = new ParticlesOnDestructionComponent(snakeBody.TextureRegion, 128, 128, 30, 45, 50);
            particles.HslColorMin = new HslColor(0f, 0.7f, 0.2f);
            particles.HslColorMax = new HslColor(0.12f, 1.0f, 0.4f);
            snake.AttachComponent(particles);
            
            return snake;
        }

        //bat comumn

        public Entity CreateBat(int X, int Y)
        {
            var entity = _entityComponentSystem.CreateEntity("Bat " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64), 0);
            
            // Here GetNPC is cast to one TextureAtlas, and its factory feeds both sprites below.
            var factory = new SpriteSheetAnimationFactory((TextureAtlas)GameMain.Instance.ContentManager.GetNPC(NPC.Bat));
            factory.Add("fly", new SpriteSheetAnimationData(new[] { 0, 1, 2, 1 }, 0.2f, true, false, false));
            
            // body gets no Depth and is not attached to the entity; only its TextureRegion is read
            // later, as the particle source. As a result, each bat advances the depth counter
            // once.
            var body = new AnimatedSprite(factory);
            var wings = new AnimatedSprite(factory){Depth = Depth};

            // wings starts looping fly at creation: 0, 1, 2, 1 at 0.2 s per frame, 0.8 s per
            // cycle.
            wings.Play("fly");

            entity.AttachComponent(new CollisionComponent(new Size2(100, 70)));
            entity.AttachComponent(new PhysicsComponent(25, true, false, 2f, 30));
            entity.AttachComponent(new TransformableComponent<Sprite>(wings));
            // The wings sprite is the one registered under the key "body".
            entity.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>
            {
                { "body", wings}
            },9000));
            
            // BatAI receives only the entity.
            entity.AttachComponent(new EnemyComponent(NPC.Bat, 50, new BatAI(entity), 3,7,0));
            
            
            var particles = new ParticlesOnDestructionComponent(body.TextureRegion, 128, 128, 30, 45, 50);
            particles.HslColorMin = new HslColor(0f, 0.7f, 0.2f);
            particles.HslColorMax = new HslColor(0.12f, 1.0f, 0.4f);
            entity.AttachComponent(particles);
            
            return entity;
        }

        /// <summary>
        /// Static; X and Y are used as a world position, so callers pass pixel positions rather
        /// than tile indices. It builds a sprite, collision, physics and animated physics, but no
        /// EnemyComponent, AI or particles.
        /// </summary>
        public static Entity CreateWizardLady(float X, float Y)
        {
            var entity = EntityComponentSystem.CreateEntity("Wizard Lady", new Vector2(X, Y), 0);
            
            var factory = new SpriteSheetAnimationFactory((TextureAtlas) GameMain.Instance.ContentManager.GetNPC(NPC.WizardLady));
            // idle alternates frames 0 and 6 every 0.9 s. moving loops 0, 1, 2, 4, 5 at 0.08 s, a
            // 0.4 s cycle that skips frame 3.
            factory.Add("idle", new SpriteSheetAnimationData(new[] { 0, 6 }, 0.9f, true, false, false));
            factory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 4, 5}, 0.08f, true, false, false));
            factory.Add("jumping", new SpriteSheetAnimationData(new[] { 8 }, 0.2f, false, false, false));

            var body = new AnimatedSprite(factory){Depth = Depth};
            
            entity.AttachComponent(new TransformableComponent<Sprite>(body));
            // 128 by 192 is one tile wide and one and a half tiles tall.
            entity.AttachComponent(new CollisionComponent(new Size2(128, 192)));
            entity.AttachComponent(new PhysicsComponent(100, true, false, 2f, 15));
            entity.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>
            {
                { "legs", body}
            },9000));
            return entity;
        }

        /// <summary>
        /// Repeats CreateDwarf plus CreateDwarfSoldier for world coordinates, using the static
        /// systems and the NPC.Dwarf_spawned tag instead of Dwarf_soldier, and leaves the entity
        /// unnamed. A change to the dwarf body has to be made in CreateDwarf and in both static
        /// dwarf methods to keep them alike.
        /// </summary>
        public static Entity CreateDwarfSoldier(float X, float Y)
        {
            // The position is used as given; CreateDwarf would have converted from tiles and added
            // 64 and 32.
            var entity = EntityComponentSystem.CreateEntity(new Vector2(X, Y), 0);
            
            var factory = new SpriteSheetAnimationFactory((TextureAtlas) ((List<object>) GameMain.Instance.ContentManager.GetNPC(NPC.Dwarf_soldier))[0]);
            factory.Add("idle", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            factory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.1f, true, false, false));
            factory.Add("moving_faster", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.05f, true, false, false));
            factory.Add("jumping", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            // getRandomColor needs _random, which only the constructor assigns. If no instance
            // exists yet, this line throws NullReferenceException.
            var body = new AnimatedSprite(factory) {Depth = Depth, Color = getRandomColor()} ;
            var chest = new Sprite((Texture2D) ((List<object>) GameMain.Instance.ContentManager.GetNPC(NPC.Dwarf_soldier))[1]) {Depth = Depth, Color = getRandomColor() };
            var head = new Sprite((Texture2D) ((List<object>) GameMain.Instance.ContentManager.GetNPC(NPC.Dwarf_soldier))[2]) {Depth = Depth };
            var shoulder = new Sprite((Texture2D) ((List<object>) GameMain.Instance.ContentManager.GetNPC(NPC.Dwarf_soldier))[3]) {Depth = Depth, Color = getRandomColor() };
            
            entity.AttachComponent(new TransformableComponent<Sprite>(chest));
            entity.AttachComponent(new TransformableComponent<Sprite>(head));
            entity.AttachComponent(new TransformableComponent<Sprite>(shoulder));
            entity.AttachComponent(new TransformableComponent<Sprite>(body));
            entity.AttachComponent(new CollisionComponent(new Size2(128, 128)));
            entity.AttachComponent(new PhysicsComponent(150, true, false, 2f, 30));
            entity.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>
            {
                { "chest", chest},
                { "legs", body },
                { "head", head },
                { "shoulder", shoulder }
            }));
            //attach particles
            var particles = new ParticlesOnDestructionComponent(head.TextureRegion, 128, 128, 30, 45, 50);
            particles.HslColorMin = new HslColor(0f, 0.7f, 0.2f);
            particles.HslColorMax = new HslColor(0.12f, 1.0f, 0.4f);
            entity.AttachComponent(particles);
            
            // The AI gets the static EntityComponentSystem and EntityManager, which may differ
            // from those of any factory instance.
            entity.AttachComponent(new EnemyComponent(NPC.Dwarf_spawned,100, new DwarfSoldierAI(entity, EntityComponentSystem,EntityManager), 5, 10, 50));
            return entity;
        }
        
        /// <summary>
        /// Same body as the static soldier, also tagged Dwarf_spawned. Only the DwarfArcherAI
        /// passed to the EnemyComponent differs.
        /// </summary>
        public static Entity CreateDwarfArcher(float X, float Y)
        {
            var entity = EntityComponentSystem.CreateEntity(new Vector2(X, Y), 0);
            
            var factory = new SpriteSheetAnimationFactory((TextureAtlas) ((List<object>) GameMain.Instance.ContentManager.GetNPC(NPC.Dwarf_soldier))[0]);
            factory.Add("idle", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            factory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.1f, true, false, false));
            factory.Add("moving_faster", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.05f, true, false, false));
            factory.Add("jumping", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            var body = new AnimatedSprite(factory) {Depth = Depth, Color = getRandomColor()} ;
            var chest = new Sprite((Texture2D) ((List<object>) GameMain.Instance.ContentManager.GetNPC(NPC.Dwarf_soldier))[1]) {Depth = Depth, Color = getRandomColor() };
            var head = new Sprite((Texture2D) ((List<object>) GameMain.Instance.ContentManager.GetNPC(NPC.Dwarf_soldier))[2]) {Depth = Depth };
            var shoulder = new Sprite((Texture2D) ((List<object>) GameMain.Instance.ContentManager.GetNPC(NPC.Dwarf_soldier))[3]) {Depth = Depth, Color = getRandomColor() };
            
            entity.AttachComponent(new TransformableComponent<Sprite>(chest));
            entity.AttachComponent(new TransformableComponent<Sprite>(head));
            entity.AttachComponent(new TransformableComponent<Sprite>(shoulder));
            entity.AttachComponent(new TransformableComponent<Sprite>(body));
            entity.AttachComponent(new CollisionComponent(new Size2(128, 128)));
            entity.AttachComponent(new PhysicsComponent(150, true, false, 2f, 30));
            entity.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>
            {
                { "chest", chest},
                { "legs", body },
                { "head", head },
                { "shoulder", shoulder }
            }));
            //attach particles
            var particles = new ParticlesOnDestructionComponent(head.TextureRegion, 128, 128, 30, 45, 50);
            particles.HslColorMin = new HslColor(0f, 0.7f, 0.2f);
            particles.HslColorMax = new HslColor(0.12f, 1.0f, 0.4f);
            entity.AttachComponent(particles);
            
            entity.AttachComponent(new EnemyComponent(NPC.Dwarf_spawned, 100, new DwarfArcherAI(entity, EntityComponentSystem,EntityManager), 5, 10, 50));
            return entity;
        }

        /// <summary>
        /// Builds a named King with only a sprite, collision and physics; it gets no animated
        /// physics, EnemyComponent or particles.
        /// </summary>
        public static Entity CreateKing(float X, float Y)
        {
            var entity = EntityComponentSystem.CreateEntity("King", new Vector2(X, Y), 0);
            
            var factory = new SpriteSheetAnimationFactory((TextureAtlas) GameMain.Instance.ContentManager.GetNPC(NPC.King));
            factory.Add("idle", new SpriteSheetAnimationData(new[] { 0, 1 }, 0.9f, true, false, false));
            
            var body = new AnimatedSprite(factory){Depth = Depth};
            // idle, two frames at 0.9 s looping, starts at creation. No AnimatedPhysicsComponent
            // is attached to switch it.
            body.Play("idle");
            
            entity.AttachComponent(new TransformableComponent<Sprite>(body));
            entity.AttachComponent(new CollisionComponent(new Size2(128, 192)));
            entity.AttachComponent(new PhysicsComponent(100, true, false, 2f, 15));
            return entity;
        }

        /// <summary>
        /// Set up exactly like CreateKing except for the name and the Knight atlas.
        /// </summary>
        public static Entity CreateKnight(float X, float Y)
        {
            var entity = EntityComponentSystem.CreateEntity("Knight", new Vector2(X, Y), 0);
            
            var factory = new SpriteSheetAnimationFactory((TextureAtlas) GameMain.Instance.ContentManager.GetNPC(NPC.Knight));
            factory.Add("idle", new SpriteSheetAnimationData(new[] { 0, 1 }, 0.9f, true, false, false));
            
            var body = new AnimatedSprite(factory){Depth = Depth};
            body.Play("idle");
            
            entity.AttachComponent(new TransformableComponent<Sprite>(body));
            entity.AttachComponent(new CollisionComponent(new Size2(128, 192)));
            entity.AttachComponent(new PhysicsComponent(100, true, false, 2f, 15));
            return entity;
        }
        
        /// <summary>
        /// The spider starts in its hanging state: it plays the single hanging frame, and its
        /// physics component is marked as grappling.
        /// </summary>
        public Entity CreateSpider(int X, int Y)
        {
            var entity = _entityComponentSystem.CreateEntity("Spider " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64), 0);
            
            var factory = new SpriteSheetAnimationFactory((TextureAtlas)GameMain.Instance.ContentManager.GetNPC(NPC.Spider));
            factory.Add("idle", new SpriteSheetAnimationData(new[] { 0, 1 }, 0.2f, true, false, false));
            factory.Add("hanging", new SpriteSheetAnimationData(new[] { 2 }, 0.2f, false, false, false));
            var body = new AnimatedSprite(factory){Depth = Depth};
            body.Play("hanging");
            var p = new PhysicsComponent(50, true, false, 2f, 30);
            // IsGrappling is set before the component is attached, so the component is already in
            // that state when it joins the entity.
            p.IsGrappling = true;
            // 120 by 80 box, slightly narrower than a tile.
            entity.AttachComponent(new CollisionComponent(new Size2(120, 80)));
            entity.AttachComponent(p);
            entity.AttachComponent(new TransformableComponent<Sprite>(body));
            entity.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>
            {
                { "body", body}
            },9000));
            // SpiderAI receives only the entity.
            entity.AttachComponent(new EnemyComponent(NPC.Spider, 70, new SpiderAI(entity), 3,7,0));
            
            var particles = new ParticlesOnDestructionComponent(body.TextureRegion, 128, 128, 30, 45, 50);
            particles.HslColorMin = new HslColor(0f, 0.7f, 0.2f);
            particles.HslColorMax = new HslColor(0.12f, 1.0f, 0.4f);
            entity.AttachComponent(particles);
            
            return entity;
        }
        
        //snail friend comumn

        public static Entity CreateLobbySnail(int mapX, int mapY)
        {
            // The int map coordinates are used directly as a world position, without the 128-unit
            // tile conversion used by the instance methods.
            var entity = EntityComponentSystem.CreateEntity(new Vector2(mapX, mapY), 0);
            
            // The same two-atlas ball and eye setup as the alchemist's snail.
            var factory = new SpriteSheetAnimationFactory(((List<TextureAtlas>) GameMain.Instance.ContentManager.GetNPC(NPC.Snail))[0]);
            factory.Add("normal", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            factory.Add("hiding", new SpriteSheetAnimationData(new[] { 2,3,4,5,6 }, 0.1f, false, false, false));
            factory.Add("showing", new SpriteSheetAnimationData(new[] { 5,4,3,2 ,0}, 0.1f, false, false, false));
            var ball = new AnimatedSprite(factory){Depth = Depth, Effect = SpriteEffects.FlipHorizontally};
            
            entity.AttachComponent(new TransformableComponent<Sprite>(ball));
            
            factory = new SpriteSheetAnimationFactory(((List<TextureAtlas>) GameMain.Instance.ContentManager.GetNPC(NPC.Snail))[1]);
            factory.Add("normal", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            factory.Add("hiding", new SpriteSheetAnimationData(new[] { 2,3,4,5,6 }, 0.1f, false, false, false));
            factory.Add("showing", new SpriteSheetAnimationData(new[] { 5,4,3,2 ,0}, 0.1f, false, false, false));
            var eye = new AnimatedSprite(factory){Depth = Depth, Color = getRandomColor(), Effect = SpriteEffects.FlipHorizontally};
            
            entity.AttachComponent(new TransformableComponent<Sprite>(eye));
            entity.AttachComponent(new CollisionComponent(new Size2(92, 88)));
            entity.AttachComponent(new PhysicsComponent(55, true, false, 2f, 15));
            
            // Unlike the alchemist's snail, this one gets its own AI through an
            // EntityUpdateAIComponent wrapping LobbySnailAI. It has no EnemyComponent or
            // particles.
            entity.AttachComponent(new EntityUpdateAIComponent(new LobbySnailAI(entity,EntityComponentSystem)));
            return entity;
        }
        
        // rats comumn

        public Entity CreateRat(int X, int Y)
        {
            // Centred in its tile. Example: X = 0, Y = 0 gives (64, 64).
            var entity = _entityComponentSystem.CreateEntity("Rat " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64), 0);
            
            var factory = new SpriteSheetAnimationFactory((TextureAtlas)GameMain.Instance.ContentManager.GetNPC(NPC.Rat));
            // idle loops six frames (0, 1, 2, 1, 2, 0) at 0.2 s, a 1.2 s cycle. moving uses frames
            // 3 to 5 and jumping uses frame 6, so the rat atlas needs at least seven frames.
            factory.Add("idle", new SpriteSheetAnimationData(new[] { 0, 1, 2, 1, 2, 0 }, 0.2f, true, false, false));
            factory.Add("moving", new SpriteSheetAnimationData(new[] { 3, 4, 5, 4 }, 0.1f, true, false, false));
            factory.Add("moving_faster", new SpriteSheetAnimationData(new[] { 3, 4, 5, 4 }, 0.05f, true, false, false));
            factory.Add("jumping", new SpriteSheetAnimationData(new[] { 6 }, 0.2f, true, false, false));
            
            var body = new AnimatedSprite(factory){Depth = Depth};
            body.Play("idle");
            
            // The 140 by 52 box is wider than one tile and less than half a tile tall.
            entity.AttachComponent(new CollisionComponent(new Size2(140, 52)));
            entity.AttachComponent(new PhysicsComponent(40, true, false, 2f, 30));
            entity.AttachComponent(new TransformableComponent<Sprite>(body));
            entity.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>
            {
                { "legs", body}
            },9000));
            
            // RatAI receives only the entity.
            entity.AttachComponent(new EnemyComponent(NPC.Snake, 50, new RatAI(entity), 5,12, 0));
            
            var particles = new ParticlesOnDestructionComponent(body.TextureRegion, 128, 128, 30, 45, 50);
            particles.HslColorMin = new HslColor(0f, 0.7f, 0.2f);
            particles.HslColorMax = new HslColor(0.12f, 1.0f, 0.4f);
            entity.AttachComponent(particles);
            
            return entity;
        }

        /// <summary>
        /// Static world-coordinate version of the instance CreateSnake. It tints the body with
        /// getRandomColor, so it needs a prior instance for _random.
        /// </summary>
        public static Entity CreateSnake(float X, float Y)
        {
            var entity = EntityComponentSystem.CreateEntity(new Vector2(X, Y), 0);
            
            var factory = new SpriteSheetAnimationFactory(((List<TextureAtlas>) GameMain.Instance.ContentManager.GetNPC(NPC.Snake))[0]);
            factory.Add("idle", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            factory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1,2,1 }, 0.1f, true, false, false));
            factory.Add("moving_faster", new SpriteSheetAnimationData(new[] { 0, 1,2,1 }, 0.05f, true, false, false));
            factory.Add("jumping", new SpriteSheetAnimationData(new[] { 0}, 0.2f, false, false, false));
            var body = new AnimatedSprite(factory){Depth = Depth, Color = getRandomColor()};
            
            factory = new SpriteSheetAnimationFactory(((List<TextureAtlas>) GameMain.Instance.ContentManager.GetNPC(NPC.Snake))[1]);
            factory.Add("idle", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false, false, false));
            factory.Add("rolls_eyes", new SpriteSheetAnimationData(new[] { 0,1,2,3,4,5,6,7 }, 0.05f, true, false, false));
            var eye = new AnimatedSprite(factory){Depth = Depth};
            
            entity.AttachComponent(new TransformableComponent<Sprite>(body));
            entity.AttachComponent(new TransformableComponent<Sprite>(eye));
            entity.AttachComponent(new CollisionComponent(new Size2(128, 84)));
            entity.AttachComponent(new PhysicsComponent(75, true, false, 2f, 30));
            entity.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>
            {
                { "legs", body},
                { "eye", eye }
            }));
            
            
            
            // SnakeAI receives the eye sprite created above, the same object registered under
            // "eye".
            entity.AttachComponent(new EnemyComponent(NPC.Snake, 50, new SnakeAI(entity,eye), 3,7,0));
            
            
            var particles = new ParticlesOnDestructionComponent(body.TextureRegion, 128, 128, 30, 45, 50);
            particles.HslColorMin = new HslColor(0f, 0.7f, 0.2f);
            particles.HslColorMax = new HslColor(0.12f, 1.0f, 0.4f);
            entity.AttachComponent(particles);
            
            return entity;
        }

        /// <summary>
        /// Static world-coordinate version of the instance CreateBat. Again the unattached body
        /// serves only as the particle source.
        /// </summary>
        public static Entity CreateBat(float X, float Y)
        {
            var entity = EntityComponentSystem.CreateEntity(new Vector2(X, Y), 0);
            
            var factory = new SpriteSheetAnimationFactory((TextureAtlas)GameMain.Instance.ContentManager.GetNPC(NPC.Bat));
            factory.Add("fly", new SpriteSheetAnimationData(new[] { 0, 1, 2, 1 }, 0.2f, true, false, false));
            
            var body = new AnimatedSprite(factory);
            var wings = new AnimatedSprite(factory){Depth = Depth};

            wings.Play("fly");

            entity.AttachComponent(new CollisionComponent(new Size2(100, 70)));
            entity.AttachComponent(new PhysicsComponent(25, true, false, 2f, 30));
            entity.AttachComponent(new TransformableComponent<Sprite>(wings));
            entity.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>
            {
                { "body", wings}
            },9000));
            
            entity.AttachComponent(new EnemyComponent(NPC.Bat, 50, new BatAI(entity), 3,7,0));
            
            
            var particles = new ParticlesOnDestructionComponent(body.TextureRegion, 128, 128, 30, 45, 50);
            particles.HslColorMin = new HslColor(0f, 0.7f, 0.2f);
            particles.HslColorMax = new HslColor(0.12f, 1.0f, 0.4f);
            entity.AttachComponent(particles);
            
            return entity;
        }

        /// <summary>
        /// Static world-coordinate version of the instance CreateRat, with the same animations, box
        /// and components.
        /// </summary>
        public static Entity CreateRat(float X, float Y)
        {
            var entity = EntityComponentSystem.CreateEntity(new Vector2(X, Y), 0);
            
            var factory = new SpriteSheetAnimationFactory((TextureAtlas)GameMain.Instance.ContentManager.GetNPC(NPC.Rat));
            factory.Add("idle", new SpriteSheetAnimationData(new[] { 0, 1, 2, 1, 2, 0 }, 0.2f, true, false, false));
            factory.Add("moving", new SpriteSheetAnimationData(new[] { 3, 4, 5, 4 }, 0.1f, true, false, false));
            factory.Add("moving_faster", new SpriteSheetAnimationData(new[] { 3, 4, 5, 4 }, 0.05f, true, false, false));
            factory.Add("jumping", new SpriteSheetAnimationData(new[] { 6 }, 0.2f, true, false, false));
            
            var body = new AnimatedSprite(factory){Depth = Depth};
            body.Play("idle");
            
            entity.AttachComponent(new CollisionComponent(new Size2(140, 52)));
            entity.AttachComponent(new PhysicsComponent(40, true, false, 2f, 30));
            entity.AttachComponent(new TransformableComponent<Sprite>(body));
            entity.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>
            {
                { "legs", body}
            },9000));
            
            entity.AttachComponent(new EnemyComponent(NPC.Snake, 50, new RatAI(entity), 5,12, 0));
            
            var particles = new ParticlesOnDestructionComponent(body.TextureRegion, 128, 128, 30, 45, 50);
            particles.HslColorMin = new HslColor(0f, 0.7f, 0.2f);
            particles.HslColorMax = new HslColor(0.12f, 1.0f, 0.4f);
            entity.AttachComponent(particles);
            
            return entity;
        }

        //mage comumn

        public static Entity CreateTheMage(float X, float Y)
        {
            // Among the entities built here, the mage is the only one given a LightComponent.
            var entity = EntityComponentSystem.CreateEntity("The Mage", new Vector2(X, Y), 0);
            
            var factory = new SpriteSheetAnimationFactory((TextureAtlas)GameMain.Instance.ContentManager.GetNPC(NPC.TheMage));
            // idle loops four frames at 0.15 s, 0.6 s per cycle. prepare_to_jump plays frames 6 to
            // 9 once at 0.5 s each, 2 s in all.
            factory.Add("idle", new SpriteSheetAnimationData(new[] { 0,1,2,3 }, 0.15f, true, false, false));
            factory.Add("jumping", new SpriteSheetAnimationData(new[] { 5 }, 0.2f, true, false, false));
            factory.Add("prepare_to_jump", new SpriteSheetAnimationData(new[] { 6,7,8,9 }, 0.5f, false, false, false));
            
            var body = new AnimatedSprite(factory){Depth = Depth};
            body.Play("idle");
            
            entity.AttachComponent(new TransformableComponent<Sprite>(body));
            entity.AttachComponent(new LightComponent(1000f, 0.5f, Color.White, false, 0, 0));
            // The 104 by 168 box is narrower than a tile and taller than one.
            entity.AttachComponent(new CollisionComponent(new Size2(104, 168)));
            entity.AttachComponent(new PhysicsComponent(100, true, false, 2f, 15));
            entity.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>
            {
                { "body", body}
            },9000));
            // TheMageAI receives the static EntityComponentSystem along with the entity.
            entity.AttachComponent(new EnemyComponent(NPC.TheMage, 5000, new TheMageAI(entity, EntityComponentSystem), 3,9,9000));
            
            // The particle source is the mage body's texture region.
            var particles = new ParticlesOnDestructionComponent(body.TextureRegion, 128, 128, 30, 45, 50);
            particles.HslColorMin = new HslColor(0f, 0.7f, 0.2f);
            particles.HslColorMax = new HslColor(0.12f, 1.0f, 0.4f);
            entity.AttachComponent(particles);
            
            return entity;
        }
    }
}
