/*
 * Builds placed world objects as entities in the shared EntityComponentSystem. Each method turns a
 * grid cell (X, Y) into a world position, then attaches a sprite and whichever collision, physics,
 * light, AI, destruction or marker components that object needs. Textures come from the game's
 * ContentManager, looked up by TileEnum or by a misc name, and several builders pick a random
 * atlas region through GameMain.Instance.Random so repeated objects vary. Cells are 128 pixels
 * square, and most builders start from the cell centre before nudging the entity vertically. The
 * factory keeps no state beyond the two references set in its constructor, so its methods can be
 * called in any order.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Animations.SpriteSheets;
using MonoGame.Extended.Sprites;
using MonoGame.Extended.TextureAtlases;
using talvoVan;

namespace talvoVan
{
    public class ObjectFactory
    {
        /// <summary>
        /// Every entity built here is created through this system, including the three cloud
        /// entities spawned alongside the throne room.
        /// </summary>
        private EntityComponentSystem _entityComponentSystem;
        private ContentManager _contentManager;

        /// <summary>
        /// Reads the content manager from the GameMain singleton at construction time, so
        /// GameMain.Instance and its ContentManager must already exist; the reference is cached, so
        /// a later replacement of that manager is not seen here.
        /// </summary>
        public ObjectFactory(EntityComponentSystem entityComponentSystem)
        {
            this._entityComponentSystem = entityComponentSystem;
            this._contentManager = GameMain.Instance.ContentManager;
        }

        /// <summary>
        /// Centres the pillar in its cell: for X=2, Y=5 the position is (2*128+64, 5*128+64) =
        /// (320, 704), and the entity is named "Pillar 2 5".
        /// </summary>
        public Entity CreateWoodenPillar(int X, int Y)
        {
            Entity entity = _entityComponentSystem.CreateEntity("Pillar " + X + " " + Y, new Vector2(X*128+64,Y*128+64), 0);
            Sprite newSprite = new Sprite(_contentManager.GetObject(TileEnum.wooden_pillar).Texture);
            // The sprite starts from the atlas texture but is narrowed to region 0, so only the
            // first region of the pillar atlas is drawn rather than the whole sheet.
            newSprite.TextureRegion = _contentManager.GetObject(TileEnum.wooden_pillar)[0];
            newSprite.Depth = 0.71f;
            entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));

            // Region 0 also seeds the destruction particles; every particle component in this
            // factory uses these same numeric arguments.
            entity.AttachComponent(new ParticlesOnDestructionComponent(_contentManager.GetObject(TileEnum.wooden_pillar)[0],128.0f,128.0f,50,20.0f,35.0f));

            // PillarComponent receives the same sprite instance that the transformable component
            // draws, together with the grid cell and the tile type.
            entity.AttachComponent(new PillarComponent(newSprite,X,Y, TileEnum.wooden_pillar));
            return entity;
        }

        /// <summary>
        /// Roof supports are deduplicated by name: if an entity called "Roof support X Y" already
        /// exists, nothing is created and null is returned, so callers must handle a null result.
        /// The lookup string and the creation string use the same format and must stay identical
        /// for the check to work.
        /// </summary>
        public Entity CreateWoodenRoofSupports(int X, int Y, Entity parent)
        {
            Entity entity = null;
            if(_entityComponentSystem.GetEntity("Roof support " + X + " " + Y)==null)
            {
                entity = _entityComponentSystem.CreateEntity("Roof support " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64), 0);
                Sprite newSprite = new Sprite(_contentManager.GetObject(TileEnum.wooden_roof_supports).Texture);
                newSprite.Depth = 0.72f;
                // Next(1000) yields 0..999. Values 851..999 (149 of 1000) pick region 2, 501..850
                // (350) pick region 1, and 0..500 (501) pick region 0, so about half of all
                // supports use the first variant.
                int randomRegion = GameMain.Instance.Random.Next(1000);
                if (randomRegion > 850)
                {
                    newSprite.TextureRegion = _contentManager.GetObject(TileEnum.wooden_roof_supports)[2];
                }
                else if (randomRegion > 500)
                {
                    newSprite.TextureRegion = _contentManager.GetObject(TileEnum.wooden_roof_supports)[1];
                }
                else
                {
                    newSprite.TextureRegion = _contentManager.GetObject(TileEnum.wooden_roof_supports)[0];
                }
                entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));
                // Debris always comes from region 0, whichever variant was drawn above.
                entity.AttachComponent(new ParticlesOnDestructionComponent(_contentManager.GetObject(TileEnum.wooden_roof_supports)[0], 128.0f, 128.0f, 50, 20.0f, 35.0f));
                // The parent entity is passed straight into RoofSupportComponent and is not
                // checked for null here.
                entity.AttachComponent(new RoofSupportComponent(parent));
            }
            return entity;
        }

        public Entity CreateChest(int X, int Y, bool isGold = false)
        {
            // The +64-64 cancels, so chests sit on the top edge of their cell rather than at its
            // centre: Y=3 gives y=384 instead of 448.
            Entity entity = _entityComponentSystem.CreateEntity("Chest " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 +64-64), 0);

            TextureAtlas source;
            // The gold flag selects the atlas. Both chest atlases need at least five regions,
            // because the opening animation below indexes frames 0 to 4.
            if (!isGold)
            {
                source = _contentManager.GetObject(TileEnum.chest_silver);
                
            }
            else
            {
                source = _contentManager.GetObject(TileEnum.chest_gold);
                
            }
            var spriteSheetAnimationFactory = new SpriteSheetAnimationFactory(source);
            // "closed" shows only frame 0 and does not loop. "opening" runs frames 0 to 4 at 0.05
            // s each, about 0.25 s in total, and does not loop either.
            spriteSheetAnimationFactory.Add("closed", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false));
            spriteSheetAnimationFactory.Add("opening", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4 }, 0.05f, false));
            var animatedSprite = new AnimatedSprite(spriteSheetAnimationFactory);
            // No Play call is made here, unlike the candle and lamp builders, which start their
            // animation immediately.
            animatedSprite.Depth = 0.700003f;
            entity.AttachComponent(new TransformableComponent<Sprite>(animatedSprite));

            entity.AttachComponent(new CollisionComponent(new Size2(128.0f,128.0f), true, 200.0f));
            entity.AttachComponent(new PhysicsComponent(50,true,false,2.0f,15));
            entity.AttachComponent(new ChestComponent(isGold));

            // The content service is handed the finished entity, with every component above
            // already attached, along with an argument of 1 and the same gold flag.
            RandomChestContentService.FillWithRandomItems(entity, 1, isGold);
            

            return entity;

        }

        public Entity CreateBoard(int X, int Y)
        {
            // Like chests, boards sit on the top edge of their cell: Y=2 gives y=256.
            Entity entity = _entityComponentSystem.CreateEntity("Board " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64-64), 0);

            TextureAtlas source = _contentManager.GetObject(TileEnum.board);
            Sprite newSprite = new Sprite(source.Texture);
            newSprite.Depth = 0.95f;
            entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));

            BoardComponent boardComponent = new BoardComponent(); 
            // Text starts as a placeholder naming the cell, e.g. "Empty board X: 4 Y: 7" for X=4,
            // Y=7; the property is settable, so it can be replaced after creation.
            boardComponent.Text = "Empty board X: " + X + " Y: " + Y;
            entity.AttachComponent(boardComponent);
            // The collision box is a full cell wide but only half a cell (64) tall.
            entity.AttachComponent(new CollisionComponent(new Size2(128.0f, 64.0f), true, 200.0f));
            return entity;
        }

        internal Entity CreateShopPedestal(int x, int y)
        {
            // Centred in its cell, with a sprite covering the whole pedestal texture because no
            // region is selected.
            Entity entity = _entityComponentSystem.CreateEntity("Shop Pedestal " + x + " " + y, new Vector2(x * 128 + 64, y * 128 + 64), 0);
            Sprite pedestalSprite = new Sprite(_contentManager.GetObject(TileEnum.shop_pedestal).Texture);
            pedestalSprite.Depth = 0.722f;
            entity.AttachComponent(new TransformableComponent<Sprite>(pedestalSprite));

            // Collision is a 64 by 64 box with the flag false, whereas chests and boards pass
            // true.
            entity.AttachComponent(new CollisionComponent(new Size2(64.0f, 64.0f), false, 200.0f));

            entity.AttachComponent(new ShopPedestalComponent());
            

            return entity;
        }

        internal Entity CreateCandle(int X, int Y)
        {
            // Candles sit on the top edge of their cell, like chests and boards.
            Entity entity = _entityComponentSystem.CreateEntity("Candle " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 +64-64), 0);

            var spriteSheetAnimationFactory = new SpriteSheetAnimationFactory(_contentManager.GetObject(TileEnum.candle));
            // Six frames at 0.1 s each, looping, give a 0.6 s flicker cycle; the candle atlas
            // therefore needs at least six regions.
            spriteSheetAnimationFactory.Add("on", new SpriteSheetAnimationData(new[] { 0,1,2,3,4,5 }, 0.1f, true));
            var animatedSprite = new AnimatedSprite(spriteSheetAnimationFactory);
            animatedSprite.Depth = 0.72f;
            // Play is called right away, so the flame animates from the first frame the entity
            // exists.
            animatedSprite.Play("on");
            entity.AttachComponent(new TransformableComponent<Sprite>(animatedSprite));
            entity.AttachComponent(new LightComponent(600, 0.4f, Color.LightGoldenrodYellow, true));
            

            return entity;

        }

        internal Entity CreateThroneRoom(int X, int Y)
        {
            // The name is fixed as "ThroneRoom" whatever the coordinates, and the room is anchored
            // on the top edge of its cell.
            Entity entity = _entityComponentSystem.CreateEntity("ThroneRoom", new Vector2(X * 128 + 64, Y * 128 + 64 - 64), 0);
            Sprite throneRoomSprite = new Sprite(_contentManager.GetObject(TileEnum.throne_room).Texture);
            // The tiny depth offsets fix the order among the scene's layers: room +0.000001,
            // clouds +0.000002, sky +0.000003, so the clouds fall between the room art and the
            // sky. Keep the offsets distinct to preserve that order.
            throneRoomSprite.Depth = 0.75f+0.000001f;
            Sprite skySprite = new Sprite(_contentManager.GetMisc("throne_room_sky").Texture);
            skySprite.Depth = 0.75f + 0.000003f;




            // Both sprites are attached to the same entity, so the room art and the sky share one
            // position.
            entity.AttachComponent(new TransformableComponent<Sprite>(throneRoomSprite));
            entity.AttachComponent(new TransformableComponent<Sprite>(skySprite));
            entity.AttachComponent(new LightComponent(650.0f, 0.9f, Color.White ,false));

            #region Cloud 1
            // Clouds are separate unnamed entities placed relative to the room's position at
            // creation time: for a room at (640, 1280), this cloud starts at (610, 1330). They are
            // not returned, so the caller only receives the room entity.
            Entity cloud1 = _entityComponentSystem.CreateEntity(entity.Position+ new Vector2(-30,50), 0);
            Sprite cloudSprite = new Sprite(_contentManager.GetMisc("cloud_01").Texture);
            cloudSprite.Depth = 0.75f + 0.000002f;
            cloud1.AttachComponent(new TransformableComponent<Sprite>(cloudSprite));
            // Each cloud gets its own CloudAI bound to its own entity, so the three clouds are
            // updated independently.
            cloud1.AttachComponent(new EntityUpdateAIComponent(new CloudAI(cloud1)));
            #endregion

            #region Cloud 2
            Entity cloud2 = _entityComponentSystem.CreateEntity(entity.Position + new Vector2(-300, -50), 0);
            Sprite cloudSprite2 = new Sprite(_contentManager.GetMisc("cloud_02").Texture);
            cloudSprite2.Depth = 0.75f + 0.000002f;
            cloud2.AttachComponent(new TransformableComponent<Sprite>(cloudSprite2));
            cloud2.AttachComponent(new EntityUpdateAIComponent(new CloudAI(cloud2)));
            #endregion

            #region Cloud 3
            Entity cloud3 = _entityComponentSystem.CreateEntity(entity.Position + new Vector2(100, -150), 0);
            Sprite cloudSprite3 = new Sprite(_contentManager.GetMisc("cloud_03").Texture);
            cloudSprite3.Depth = 0.75f + 0.000002f;
            cloud3.AttachComponent(new TransformableComponent<Sprite>(cloudSprite3));
            cloud3.AttachComponent(new EntityUpdateAIComponent(new CloudAI(cloud3)));
            #endregion
            return entity;

        }

        internal Entity CreateHangingLamp(int X, int Y)
        {
            // Hung from the top edge of its cell, like the candle.
            Entity entity = _entityComponentSystem.CreateEntity("HangingLamp " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64 - 64), 0);

            var spriteSheetAnimationFactory = new SpriteSheetAnimationFactory(_contentManager.GetObject(TileEnum.lamp_hanging));
            // The frame order 0, 1, 2, 1 steps back through frame 1 before looping, so the light
            // rises and falls without jumping from 2 to 0. Four frames at 0.1 s give a 0.4 s
            // cycle.
            spriteSheetAnimationFactory.Add("on", new SpriteSheetAnimationData(new[] { 0,1,2, 1 }, 0.1f, true));
            var animatedSprite = new AnimatedSprite(spriteSheetAnimationFactory);
            animatedSprite.Depth = 0.72f;
            animatedSprite.Play("on");
            entity.AttachComponent(new TransformableComponent<Sprite>(animatedSprite));
            entity.AttachComponent(new LightComponent(700, 0.5f, Color.LightGoldenrodYellow, true));
            entity.AttachComponent(new DestroyableComponent());


            return entity;

        }

        internal Entity CreateExitPortal(int X, int Y, World world)
        {
            // Placed 30 pixels above the top edge of its cell: Y=4 gives y=482. The entity name is
            // fixed as "ExitPortal".
            Entity entity = _entityComponentSystem.CreateEntity("ExitPortal", new Vector2(X * 128 + 64, Y * 128 - 30), 0);
            LightComponent lightComponent = new LightComponent(1000, 0.9f, Color.Cyan, false);

            TextureAtlas tileSheet = null;

            // The atlas is chosen by world, and World.Mine maps to the exit_portal_mine sheet.
            if (world == World.Mine)
            {
                tileSheet =  _contentManager.GetObject(TileEnum.exit_portal_mine);
            }

            var spriteSheetAnimationFactory = new SpriteSheetAnimationFactory(tileSheet);
            // Three states: "off" holds frame 0; "turn_on" plays frames 0 to 3 once at 0.1 s each
            // (0.4 s); "on" loops frames 4 to 6 at 0.25 s each (0.75 s). The atlas needs at least
            // seven regions.
            spriteSheetAnimationFactory.Add("off", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, true));
            spriteSheetAnimationFactory.Add("turn_on", new SpriteSheetAnimationData(new[] { 0,1,2,3 }, 0.1f, false));
            spriteSheetAnimationFactory.Add("on", new SpriteSheetAnimationData(new[] { 4, 5,6 }, 0.25f, true));
            var animatedSprite = new AnimatedSprite(spriteSheetAnimationFactory);
            animatedSprite.Depth = 0.725f;
            // The sprite starts in "off" and the light is switched inactive before it is attached,
            // so the sprite and the light both begin in the unlit state.
            animatedSprite.Play("off");
            entity.AttachComponent(new TransformableComponent<Sprite>(animatedSprite));
            lightComponent.IsActive = false;
            entity.AttachComponent(lightComponent);
            // The collision box is 276 pixels tall, taller than two 128-pixel cells.
            entity.AttachComponent(new CollisionComponent(new Size2(100.0f, 276.0f), false, 200.0f));

            // ExitPortalAI is given this entity, which carries the sprite and light set up above.
            entity.AttachComponent(new EntityUpdateAIComponent(new ExitPortalAI(entity)));

            return entity;

        }

        internal Entity CreateStandingLamp(int X, int Y)
        {
            // Centred in its cell and animated exactly like the hanging lamp. Unlike the hanging
            // lamp, it also gets a DecorationComponent holding the cell coordinates.
            Entity entity = _entityComponentSystem.CreateEntity("HangingLamp " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64), 0);
            var spriteSheetAnimationFactory = new SpriteSheetAnimationFactory(_contentManager.GetObject(TileEnum.lamp_standing));
            spriteSheetAnimationFactory.Add("on", new SpriteSheetAnimationData(new[] { 0, 1, 2, 1 }, 0.1f, true));
            var animatedSprite = new AnimatedSprite(spriteSheetAnimationFactory);
            animatedSprite.Depth = 0.72f;
            animatedSprite.Play("on");
            entity.AttachComponent(new TransformableComponent<Sprite>(animatedSprite));
            entity.AttachComponent(new LightComponent(700, 0.5f, Color.LightGoldenrodYellow, true));
            entity.AttachComponent(new DestroyableComponent());
            entity.AttachComponent(new DecorationComponent(X, Y));
            return entity;
        }

        public Entity CreateWoodenBox(int X, int Y)
        {
            // Lowered 11 pixels below the cell centre: X=1, Y=2 gives (192, 331).
            Entity entity = _entityComponentSystem.CreateEntity("WoodenBox " + X + " " + Y, new Vector2(X*128+64,Y*128+64+11), 0);


            TextureAtlas source = _contentManager.GetObject(TileEnum.wooden_box);
            Sprite newSprite = new Sprite(source.Texture);
            entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));
            newSprite.Depth = 0.721f;


            entity.AttachComponent(new DestroyableComponent());
            entity.AttachComponent(new ParticlesOnDestructionComponent(_contentManager.GetObject(TileEnum.wooden_box)[0],128.0f,128.0f,50,20.0f,35.0f));
            // DecorationComponent keeps the grid cell, as for the stones, pile, minecart, table,
            // chair and standing lamp.
            entity.AttachComponent(new DecorationComponent(X, Y));
            return entity;
        }

        internal Entity CreateStones(int X, int Y)
        {
            // Stones are lowered 21 pixels below the cell centre.
            Entity entity = _entityComponentSystem.CreateEntity("Stones " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64 + 21), 0);


            TextureAtlas source = _contentManager.GetObject(TileEnum.stones);
            Sprite newSprite = new Sprite(source.Texture);
            entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));
            newSprite.Depth = 0.72256f;


            entity.AttachComponent(new DestroyableComponent());
            entity.AttachComponent(new ParticlesOnDestructionComponent(_contentManager.GetObject(TileEnum.stones)[0], 128.0f, 128.0f, 50, 20.0f, 35.0f));
            entity.AttachComponent(new DecorationComponent(X, Y));
            return entity;
        }

        public Entity CreateWoodenBoxPile(int X, int Y)
        {
            // The pile is anchored on the top edge of its cell (Y*128) rather than the centre.
            Entity entity = _entityComponentSystem.CreateEntity("WoodenBoxPile " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128), 0);


            TextureAtlas source = _contentManager.GetObject(TileEnum.wooden_box_pile);
            Sprite newSprite = new Sprite(source.Texture);
            entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));
            newSprite.Depth = 0.722f;


            entity.AttachComponent(new DestroyableComponent());
            entity.AttachComponent(new ParticlesOnDestructionComponent(_contentManager.GetObject(TileEnum.wooden_box)[0], 128.0f, 128.0f, 50, 20.0f, 35.0f));
            entity.AttachComponent(new DecorationComponent(X, Y));
            return entity;
        }

        internal Entity CreateMinecart(int X, int Y)
        {
            // Raised 22 pixels above the cell centre: Y=3 gives y=426.
            Entity entity = _entityComponentSystem.CreateEntity("Minecart " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64-22), 0);


            TextureAtlas source = _contentManager.GetObject(TileEnum.minecart);
            Sprite newSprite = new Sprite(source.Texture);
            entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));
           
            newSprite.Depth = 0.7121f;
            // Next(100) yields 0..99. Values 51..99 (49 of 100) pick region 0 and 0..50 (51) pick
            // region 1, a near even split.
            if (GameMain.Instance.Random.Next(100) > 50)
            {
                newSprite.TextureRegion = source[0];
            } else
            {
                newSprite.TextureRegion = source[1];
            }


            entity.AttachComponent(new DestroyableComponent());
            entity.AttachComponent(new ParticlesOnDestructionComponent(_contentManager.GetObject(TileEnum.minecart)[0], 128.0f, 128.0f, 50, 20.0f, 35.0f));
            entity.AttachComponent(new DecorationComponent(X, Y));
            return entity;
        }

        internal Entity CreateWoodenTable(int X, int Y)
        {
            Entity entity = _entityComponentSystem.CreateEntity("WoodenTable " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64-12), 0);


            TextureAtlas source = _contentManager.GetObject(TileEnum.wooden_table);
            Sprite newSprite = new Sprite(source.Texture);
            entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));

            newSprite.Depth = 0.7122f;
            // The thresholds split 0..99 into four bands: 76..99 (24 values) gives region 0,
            // 51..75 (25) region 1, 26..50 (25) region 2, and 0..25 (26) region 3. The table atlas
            // needs at least four regions.
            int getRandom = GameMain.Instance.Random.Next(100);
            if (getRandom > 75)
            {
                newSprite.TextureRegion = source[0];
            }
            else if (getRandom > 50)
            {
                newSprite.TextureRegion = source[1];
            }
            else if(getRandom>25)
            {
                newSprite.TextureRegion = source[2];
            }
            else
            {
                newSprite.TextureRegion = source[3];
            }

            entity.AttachComponent(new DestroyableComponent());
            entity.AttachComponent(new ParticlesOnDestructionComponent(_contentManager.GetObject(TileEnum.wooden_table)[0], 128.0f, 128.0f, 50, 20.0f, 35.0f));
            entity.AttachComponent(new DecorationComponent(X, Y));
            return entity;
        }



        internal Entity CreateWoodenChair(int X, int Y, bool isFlipped)
        {
            // Centred in its cell, with a sprite covering the whole chair texture.
            Entity entity = _entityComponentSystem.CreateEntity("Minecart " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64), 0);

            TextureAtlas source = _contentManager.GetObject(TileEnum.wooden_chair);
            Sprite newSprite = new Sprite(source.Texture);
            entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));

            newSprite.Depth = 0.7223f;
            if (isFlipped)
            {
                // Horizontal flipping lets one texture face either direction.
                newSprite.Effect = SpriteEffects.FlipHorizontally;
            }
            
            

            entity.AttachComponent(new DestroyableComponent());
            entity.AttachComponent(new ParticlesOnDestructionComponent(_contentManager.GetObject(TileEnum.wooden_table)[0], 128.0f, 128.0f, 50, 20.0f, 35.0f));
            entity.AttachComponent(new DecorationComponent(X, Y));
            return entity;
        }

        public Entity CreateFloatingCrystal(int X, int Y)
        {
            // Centred in its cell; the sprite covers the whole crystal texture.
            Entity entity = _entityComponentSystem.CreateEntity("Floating crystal " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64), 0);


            TextureAtlas source = _contentManager.GetObject(TileEnum.lobby_floating_crystal);
            Sprite newSprite = new Sprite(source.Texture);
            entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));
            // 0.7212 + 0.00025 = 0.72145, which places the crystal between the exit pedestal
            // (0.72144) and the lobby sign (0.72146) in depth order.
            newSprite.Depth = 0.7212f+0.00025f;

            entity.AttachComponent(new LightComponent(500.0f, 0.65f, Color.LightBlue, true));

            // FloatingAI is bound to this entity with the arguments 20 and 3000.
            entity.AttachComponent(new EntityUpdateAIComponent(new FloatingAI(entity, 20, 3000)));



            return entity;

        }

        public Entity CreateLobbySign(int X, int Y, int type)
        {
            // (Y*128+64)+64 = Y*128+128, the bottom edge of the cell: Y=1 gives y=256.
            Entity entity = _entityComponentSystem.CreateEntity("Lobby sign " + X + " " + Y, new Vector2(X * 128 + 64, (Y * 128 + 64)+64), 0);

            Sprite newSprite =null;

            // type selects the sign atlas: 0 collections_sign, 1 mines_sign, 2 shop_general_sign,
            // 3 shop_weapons_sign.
            switch (type)
            {
                case 0:
                    newSprite = new Sprite(_contentManager.GetObject(TileEnum.collections_sign).Texture);

                    break;
                case 1:
                    newSprite = new Sprite(_contentManager.GetObject(TileEnum.mines_sign).Texture);
                    break;
                case 2:
                    newSprite = new Sprite(_contentManager.GetObject(TileEnum.shop_general_sign).Texture);
                    break;
                case 3:
                    newSprite = new Sprite(_contentManager.GetObject(TileEnum.shop_weapons_sign).Texture);
                    break;
            }
         

            newSprite.Depth = 0.72146f;
            entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));



            return entity;

        }

        internal Entity CreateLobbyPortal(int X, int Y)
        {
            // Built like the exit portal, but it always uses the exit_portal_mine atlas and its
            // name carries only X, e.g. "Portal 5".
            Entity entity = _entityComponentSystem.CreateEntity("Portal " +X, new Vector2(X * 128 + 64, Y * 128 - 30), 0);
            LightComponent lightComponent = new LightComponent(1000, 0.9f, Color.Cyan, false);


            var spriteSheetAnimationFactory = new SpriteSheetAnimationFactory(_contentManager.GetObject(TileEnum.exit_portal_mine));
            spriteSheetAnimationFactory.Add("off", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, true));
            spriteSheetAnimationFactory.Add("turn_on", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3 }, 0.1f, false));
            spriteSheetAnimationFactory.Add("on", new SpriteSheetAnimationData(new[] { 4, 5, 6 }, 0.25f, true));
            var animatedSprite = new AnimatedSprite(spriteSheetAnimationFactory);
            animatedSprite.Depth = 0.725f;
            // Starts in "off" with an inactive light, matching the exit portal's initial state.
            animatedSprite.Play("off");
            entity.AttachComponent(new TransformableComponent<Sprite>(animatedSprite));
            lightComponent.IsActive = false;
            entity.AttachComponent(lightComponent);
            entity.AttachComponent(new CollisionComponent(new Size2(100.0f, 276.0f), false,200.0f));

            // Uses the same ExitPortalAI as the exit portal, bound to this entity.
            entity.AttachComponent(new EntityUpdateAIComponent(new ExitPortalAI(entity)));

            return entity;

        }

        public Entity CreateExitCrystal(int X, int Y)
        {
            // Centred, with the fixed name "ExitCrystal".
            Entity entity = _entityComponentSystem.CreateEntity("ExitCrystal", new Vector2(X * 128 + 64, Y * 128 + 64), 0);

            
            TextureAtlas source = _contentManager.GetObject(TileEnum.exit_crystal);
            Sprite newSprite = new Sprite(source.Texture);
            // At 0.59999 its depth is below every other sprite depth in this factory (all 0.7 or
            // more), so it sorts apart from them.
            newSprite.Depth = 0.59999f;
            entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));
            // The collision box is 52 by 96 with the flag true, like chests and mushrooms.
            entity.AttachComponent(new CollisionComponent(new Size2(52.0f, 96.0f),true, 200.0f));
            entity.AttachComponent(new LightComponent(400.0f, 0.4f, Color.GreenYellow, true));



            return entity;

        }

        public Entity CreateExitPedestal(int X, int Y)
        {
            // Placed 15 pixels below the top edge of its cell: Y=4 gives y=527.
            Entity entity = _entityComponentSystem.CreateEntity("ExitPedestal", new Vector2(X * 128 + 64, Y * 128 + 15), 0);


            TextureAtlas source = _contentManager.GetObject(TileEnum.exit_pedestal);
            Sprite newSprite = new Sprite(source.Texture);
            // Only region 0 of the pedestal atlas is drawn.
            newSprite.TextureRegion = source[0];
            newSprite.Depth = 0.72144f;


            entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));
            entity.AttachComponent(new CollisionComponent(new Size2(84.0f, 176.0f), false,200.0f));
            LightComponent lightComponent = new LightComponent(400.0f, 0.65f, Color.GreenYellow, true);
            // The light is built but switched inactive before it is attached, so the pedestal
            // starts unlit.
            lightComponent.IsActive = false;

            entity.AttachComponent(lightComponent);


            return entity;

        }

        public Entity CreateMushroom(int X, int Y)
        {
            // Mushrooms are lowered 21 pixels below the cell centre, like stones.
            Entity entity = _entityComponentSystem.CreateEntity("Mushroom " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64 + 21), 0);


            TextureAtlas source = _contentManager.GetObject(TileEnum.mushroom);
            Sprite newSprite = new Sprite(source.Texture);

            // Next(3) returns 0, 1 or 2 with equal chance and is used directly as the region
            // index, so the mushroom atlas needs at least three regions.
            int randomMushroom = GameMain.Instance.Random.Next(3);
            newSprite.TextureRegion = source[randomMushroom];
            // 0.723 + 0.00045 = 0.72345; the explosive mushroom uses the same depth.
            newSprite.Depth = 0.723f+0.00045f;
            entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));

            entity.AttachComponent(new CollisionComponent(new Size2(36.0f, 48.0f), true, 200.0f));
            // These physics arguments are the same ones used for chests.
            entity.AttachComponent(new PhysicsComponent(50, true, false, 2.0f, 15));

            // The hittable component receives the tile type, so the mushroom and the explosive
            // mushroom are told apart by TileEnum rather than by name.
            entity.AttachComponent(new HittableObjectComponent(TileEnum.mushroom,10,true));

            return entity;

        }

        public Entity CreateExplosiveMushroom(int X, int Y)
        {
            // Uses the same "Mushroom X Y" name pattern and the same position offset as the plain
            // mushroom.
            Entity entity = _entityComponentSystem.CreateEntity("Mushroom " + X + " " + Y, new Vector2(X * 128 + 64, Y * 128 + 64 + 21), 0);


            TextureAtlas source = _contentManager.GetObject(TileEnum.mushroom_explosive);
            // Unlike the plain mushroom, no region is chosen, so the sprite covers the whole
            // explosive texture.
            Sprite newSprite = new Sprite(source.Texture);
            newSprite.Depth = 0.723f+0.00045f;
            entity.AttachComponent(new TransformableComponent<Sprite>(newSprite));

            entity.AttachComponent(new CollisionComponent(new Size2(36.0f, 48.0f), true, 200.0f));
            entity.AttachComponent(new PhysicsComponent(50, true, false, 2.0f, 15));

            // This is the only mushroom builder that attaches destruction particles; they are
            // drawn from region 0 of the explosive atlas.
            entity.AttachComponent(new ParticlesOnDestructionComponent(_contentManager.GetObject(TileEnum.mushroom_explosive)[0], 128.0f, 128.0f, 50, 20.0f, 35.0f));

            // The hit argument 10 and the flag true match the plain mushroom; only the tile type
            // differs.
            entity.AttachComponent(new HittableObjectComponent(TileEnum.mushroom_explosive, 10, true));

            return entity;

        }


    }
}
