/*
 * Assembles a player entity from layered sprites picked by female or male body. Head, body, chest,
 * pants and boots are animated; face, eyes and hair are static. Each sprite is tinted and given a
 * draw depth, then attached with collision, physics, animation, player and light components.
 * CreateTutorialPlayer uses fixed appearance values, while CreatePlayer reads appearance, colours
 * and saved inventory from PlayerData and adds a particle component. The content manager is taken
 * from GameMain.Instance when the factory is built, so that instance must already exist. The
 * dictionary given to AnimatedPhysicsComponent holds the same sprite objects that are attached, so
 * flips and animation changes made through it reach the attached sprites.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Animations.SpriteSheets;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;
using MonoGame.Extended.TextureAtlases;
using System.Collections.Generic;

namespace talvoVan {
    public class PlayerFactory {

        EntityComponentSystem _entityComponentSystem;
        ContentManager _contentManager;

        public PlayerFactory(EntityComponentSystem entityComponentSystem) {
            _entityComponentSystem = entityComponentSystem;
            // GameMain.Instance is read only here, once; both create methods then use this stored
            // manager.
            _contentManager = GameMain.Instance.ContentManager;
        }

        public Entity CreateTutorialPlayer(int X, int Y) {
            // X and Y are grid cells of 128 pixels, and adding 64 places the entity at the cell
            // centre. For example, cell (3, 2) becomes (448, 320).
            Entity player = _entityComponentSystem.CreateEntity("Player", new Vector2(X * 128 + 64, Y * 128 + 64), 0f);

            // The tutorial player always uses the female body, outfit 1 and hairstyle 1, so the
            // male branches below are never taken here.
            bool isFemale = true;
            int outfitType = 1;
            int hair = 1;

            //Head
            List<TextureAtlas> list;
            // The body list is read by position: 0 body, 1 the sprite stored as head, 2 face, 3
            // eyes. The atlas order must match these reads.
            if (!isFemale) {
                list = _contentManager.GetMalePlayerBody();
            } else {
                list = _contentManager.GetFemalePlayerBody();
            }


            // A third SpriteSheetAnimationData argument of false makes idle and jumping
            // non-looping. Moving loops six frames at 0.08 s each, about 0.48 s per cycle. This is
            // the sprite the animation system plays under the "legs" key.
            SpriteSheetAnimationFactory animationFactory = new SpriteSheetAnimationFactory(list[1]);
            animationFactory.Add("idle", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false));
            animationFactory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.08f));
            animationFactory.Add("jumping", new SpriteSheetAnimationData(new[] { 6 }, 0.2f, false));
            AnimatedSprite head = new AnimatedSprite(animationFactory);

            //Body
            animationFactory = new SpriteSheetAnimationFactory(list[0]);
            // Idle alternates frames 0 and 4 every 0.9 s. Moving runs 0,1,2,3,2,1, so the cycle
            // swings back instead of jumping from frame 3 to 0.
            animationFactory.Add("idle", new SpriteSheetAnimationData(new[] { 0, 4 }, 0.9f));
            animationFactory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 2, 1 }, 0.08f));
            animationFactory.Add("jumping", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false));
            // AnimatedPhysicsSystem only plays animations on the "legs" sprite, so these sword
            // animations run only if some Play call uses these exact names.
            animationFactory.Add("sword_slash_prepare", new SpriteSheetAnimationData(new[] { 5 }, 0.2f));
            animationFactory.Add("sword_slash_release", new SpriteSheetAnimationData(new[] { 0 }, 0.2f));
            animationFactory.Add("sword_thrust_prepare", new SpriteSheetAnimationData(new[] { 0 }, 0.2f));
            animationFactory.Add("sword_thrust_release", new SpriteSheetAnimationData(new[] { 6 }, 0.2f));
            AnimatedSprite body = new AnimatedSprite(animationFactory);

            //Eyes
            Sprite eyes = new Sprite(list[3].Texture);

            //Face
            Sprite face = new Sprite(list[2].Texture);

            //Case of outfit
            List<TextureAtlas> outfitAtlases = null;
            // Outfit atlases are read as 0 chest, 1 boots, 2 pants, matching the factories below.
            if (isFemale) { outfitAtlases = _contentManager.GetFemaleOutfit(outfitType); }
            else { outfitAtlases = _contentManager.GetMaleOutfit(outfitType); }

            //Chest
            animationFactory = new SpriteSheetAnimationFactory(outfitAtlases[0]);
            animationFactory.Add("idle", new SpriteSheetAnimationData(new[] { 0, 4 }, 0.9f));
            animationFactory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 2, 1 }, 0.08f));
            animationFactory.Add("jumping", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false));
            animationFactory.Add("sword_slash_prepare", new SpriteSheetAnimationData(new[] { 5 }, 0.2f));
            animationFactory.Add("sword_slash_release", new SpriteSheetAnimationData(new[] { 0 }, 0.2f));
            animationFactory.Add("sword_thrust_prepare", new SpriteSheetAnimationData(new[] { 0 }, 0.2f));
            animationFactory.Add("sword_thrust_release", new SpriteSheetAnimationData(new[] { 6 }, 0.2f));
            AnimatedSprite chest = new AnimatedSprite(animationFactory);

            //Pants
            animationFactory = new SpriteSheetAnimationFactory(outfitAtlases[2]);
            animationFactory.Add("idle", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false));
            animationFactory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.08f));
            animationFactory.Add("jumping", new SpriteSheetAnimationData(new[] { 6 }, 0.2f, false));
            AnimatedSprite pants = new AnimatedSprite(animationFactory);

            //Boots
            animationFactory = new SpriteSheetAnimationFactory(outfitAtlases[1]);
            animationFactory.Add("idle", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false));
            animationFactory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.08f));
            animationFactory.Add("jumping", new SpriteSheetAnimationData(new[] { 6 }, 0.2f, false));
            AnimatedSprite boots = new AnimatedSprite(animationFactory);

            //Hair
            Sprite hairstyle;
            // The hair texture is picked by index from the set for the chosen sex.
            if (isFemale) { hairstyle = new Sprite(_contentManager.GetFemaleHairstyle(hair)); }
            else { hairstyle = new Sprite(_contentManager.GetMaleHairstyle(hair)); }

            //Set depth of textures
            head.Depth = 0.54f;
            // Depths order the layers from hair at 0.507 up to the head sprite at 0.54, with boots
            // at 0.536 just above pants at 0.535. Which end draws on top depends on the sprite
            // batch sort mode.
            pants.Depth = 0.535f;
            boots.Depth = 0.536f;
            body.Depth = 0.53f;
            chest.Depth = 0.525f;
            face.Depth = 0.52f;
            eyes.Depth = 0.51f;
            hairstyle.Depth = 0.507f;

            // Tutorial colours are fixed RGB values with full alpha. The skin tint below is shared
            // by head, body and face, while eyes keep their default colour.
            pants.Color = new Color(110, 0, 55);

            chest.Color = new Color(110, 0, 20);

            boots.Color = new Color(255, 0, 255);

            hairstyle.Color = new Color(255, 105, 0);

            //Skin - ORANGE
            Color color = new Color(250, 190, 135);
            head.Color = color;
            body.Color = color;
            face.Color = color;

            // Each sprite gets its own TransformableComponent, so the entity carries eight sprite
            // components.
            player.AttachComponent(new TransformableComponent<Sprite>(head));

            player.AttachComponent(new TransformableComponent<Sprite>(body));

            player.AttachComponent(new TransformableComponent<Sprite>(face));

            player.AttachComponent(new TransformableComponent<Sprite>(eyes));
            player.AttachComponent(new TransformableComponent<Sprite>(hairstyle));

            player.AttachComponent(new TransformableComponent<Sprite>(pants));
            player.AttachComponent(new TransformableComponent<Sprite>(chest));
            player.AttachComponent(new TransformableComponent<Sprite>(boots));

            // The collision size is 128 by 192: one cell wide and one and a half cells tall.
            player.AttachComponent(new CollisionComponent(new Size2(128, 192), true, 200));

            player.AttachComponent(new PhysicsComponent(200, true, false, 2f, 15));
            // Keys map to the sprite objects created above, not to parts of the same name. "legs"
            // is the list[1] sprite, "chest" the body, "head" the face and "outfitLegs" the pants.
            // AnimatedPhysicsSystem flips every entry and animates "legs".
            player.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>() { { "legs", head }, { "chest", body }, { "head", face }, { "eye", eyes }, { "hair", hairstyle }, { "outfitChest", chest }, { "outfitLegs", pants }, { "outfitBoots", boots } }, 9000));
            player.AttachComponent(new PlayerComponent(100, player, -1));
            // The PlayerComponent is built inline, so IsFemale is set by fetching it back from the
            // entity after attaching.
            player.GetComponent<PlayerComponent>().IsFemale = isFemale;
            player.AttachComponent(new LightComponent(500, 0.2f, Color.White, false, 0f, 0f));
            return player;
        }

        public Entity CreatePlayer(int X, int Y) {
            Entity player = _entityComponentSystem.CreateEntity("Player", new Vector2(X * 128 + 64, Y * 128 + 64), 0f);

            // Appearance is read from PlayerData at call time. Outfit and hair are passed on as
            // indices to the content manager.
            bool isFemale = PlayerData.GetBool(Data.IsFemale);
            int outfitType = PlayerData.GetInt(Data.Outfit);
            int hair = PlayerData.GetInt(Data.Hairstyle);

            //Head
            List<TextureAtlas> list;
            // Same body atlas layout as the tutorial player: 0 body, 1 the sprite keyed "legs", 2
            // face, 3 eyes.
            if (!isFemale) {
                list = _contentManager.GetMalePlayerBody();
            } else {
                list = _contentManager.GetFemalePlayerBody();
            }


            // The animation sets repeat the tutorial player's exactly; only colours and saved
            // state differ between the two methods.
            SpriteSheetAnimationFactory animationFactory = new SpriteSheetAnimationFactory(list[1]);
            animationFactory.Add("idle", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false));
            animationFactory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.08f));
            animationFactory.Add("jumping", new SpriteSheetAnimationData(new[] { 6 }, 0.2f, false));
            AnimatedSprite head = new AnimatedSprite(animationFactory);

            //Body
            animationFactory = new SpriteSheetAnimationFactory(list[0]);
            animationFactory.Add("idle", new SpriteSheetAnimationData(new[] { 0, 4 }, 0.9f));
            animationFactory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 2, 1 }, 0.08f));
            animationFactory.Add("jumping", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false));
            animationFactory.Add("sword_slash_prepare", new SpriteSheetAnimationData(new[] { 5 }, 0.2f));
            animationFactory.Add("sword_slash_release", new SpriteSheetAnimationData(new[] { 0 }, 0.2f));
            animationFactory.Add("sword_thrust_prepare", new SpriteSheetAnimationData(new[] { 0 }, 0.2f));
            animationFactory.Add("sword_thrust_release", new SpriteSheetAnimationData(new[] { 6 }, 0.2f));
            AnimatedSprite body = new AnimatedSprite(animationFactory);

            //Eyes
            Sprite eyes = new Sprite(list[3].Texture);

            //Face
            Sprite face = new Sprite(list[2].Texture);

            //Case of outfit
            List<TextureAtlas> outfitAtlases = null;
            if (isFemale) { outfitAtlases = _contentManager.GetFemaleOutfit(outfitType); }
            else { outfitAtlases = _contentManager.GetMaleOutfit(outfitType); }

            //Chest
            animationFactory = new SpriteSheetAnimationFactory(outfitAtlases[0]);
            animationFactory.Add("idle", new SpriteSheetAnimationData(new[] { 0, 4 }, 0.9f));
            animationFactory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 2, 1 }, 0.08f));
            animationFactory.Add("jumping", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false));
            animationFactory.Add("sword_slash_prepare", new SpriteSheetAnimationData(new[] { 5 }, 0.2f));
            animationFactory.Add("sword_slash_release", new SpriteSheetAnimationData(new[] { 0 }, 0.2f));
            animationFactory.Add("sword_thrust_prepare", new SpriteSheetAnimationData(new[] { 0 }, 0.2f));
            animationFactory.Add("sword_thrust_release", new SpriteSheetAnimationData(new[] { 6 }, 0.2f));
            AnimatedSprite chest = new AnimatedSprite(animationFactory);

            //Pants
            animationFactory = new SpriteSheetAnimationFactory(outfitAtlases[2]);
            animationFactory.Add("idle", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false));
            animationFactory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.08f));
            animationFactory.Add("jumping", new SpriteSheetAnimationData(new[] { 6 }, 0.2f, false));
            AnimatedSprite pants = new AnimatedSprite(animationFactory);

            //Boots
            animationFactory = new SpriteSheetAnimationFactory(outfitAtlases[1]);
            animationFactory.Add("idle", new SpriteSheetAnimationData(new[] { 0 }, 0.2f, false));
            animationFactory.Add("moving", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.08f));
            animationFactory.Add("jumping", new SpriteSheetAnimationData(new[] { 6 }, 0.2f, false));
            AnimatedSprite boots = new AnimatedSprite(animationFactory);

            //Hair
            Sprite hairstyle;
            if (isFemale) { hairstyle = new Sprite(_contentManager.GetFemaleHairstyle(hair)); }
            else { hairstyle = new Sprite(_contentManager.GetMaleHairstyle(hair)); }

            //Set depth of textures
            head.Depth = 0.54f;
            pants.Depth = 0.535f;
            boots.Depth = 0.536f;
            body.Depth = 0.53f;
            chest.Depth = 0.525f;
            face.Depth = 0.52f;
            eyes.Depth = 0.51f;
            hairstyle.Depth = 0.507f;

            // Each colour channel is read from PlayerData as a separate integer.
            pants.Color = new Color(PlayerData.GetInt(Data.BottomR), PlayerData.GetInt(Data.BottomG), PlayerData.GetInt(Data.BottomB));

            chest.Color = new Color(PlayerData.GetInt(Data.TopR), PlayerData.GetInt(Data.TopG), PlayerData.GetInt(Data.TopB));

            boots.Color = new Color(PlayerData.GetInt(Data.BootsR), PlayerData.GetInt(Data.BootsG), PlayerData.GetInt(Data.BootsB));

            hairstyle.Color = new Color(PlayerData.GetInt(Data.HairR), PlayerData.GetInt(Data.HairG), PlayerData.GetInt(Data.HairB));

            //Skin
            Color colorFlesh = new Color(PlayerData.GetInt(Data.SkinR), PlayerData.GetInt(Data.SkinG), PlayerData.GetInt(Data.SkinB));
            // One skin colour tints head, body and face, so they match whatever outfit is chosen.
            head.Color = colorFlesh;
            body.Color = colorFlesh;
            face.Color = colorFlesh;

            player.AttachComponent(new TransformableComponent<Sprite>(head));

            player.AttachComponent(new TransformableComponent<Sprite>(body));

            player.AttachComponent(new TransformableComponent<Sprite>(face));

            player.AttachComponent(new TransformableComponent<Sprite>(eyes));
            player.AttachComponent(new TransformableComponent<Sprite>(hairstyle));

            player.AttachComponent(new TransformableComponent<Sprite>(pants));
            player.AttachComponent(new TransformableComponent<Sprite>(chest));
            player.AttachComponent(new TransformableComponent<Sprite>(boots));

            player.AttachComponent(new CollisionComponent(new Size2(128, 192), true, 200));

            // Collision, physics, animation and light components take the same arguments as in the
            // tutorial player.
            player.AttachComponent(new PhysicsComponent(200, true, false, 2f, 15));
            player.AttachComponent(new AnimatedPhysicsComponent(new Dictionary<string, Sprite>() { { "legs", head }, { "chest", body }, { "head", face }, { "eye", eyes }, { "hair", hairstyle }, { "outfitChest", chest }, { "outfitLegs", pants }, { "outfitBoots", boots } }, 9000));
            // Here the PlayerComponent is kept in a variable and filled from saved state before it
            // is attached.
            PlayerComponent playerComponent = new PlayerComponent(100, player, -1);
            playerComponent.IsFemale = isFemale;

            // Saved HP, bombs, potions, money and keys replace whatever values the constructor
            // set.
            playerComponent.HP = PlayerData.SavedHP;
            playerComponent.Bombs = PlayerData.SavedBombs;
            playerComponent.Potions = PlayerData.SavedPotions;
            // Weapons are created from the saved ids and placed in slots 1 to 3. They must be
            // picked up before Weapons[1] is read.
            playerComponent.PickupWeapon(1, WeaponFactory.CreateWeapon(PlayerData.SavedWeapon1, player, false), true);
            playerComponent.PickupWeapon(2, WeaponFactory.CreateWeapon(PlayerData.SavedWeapon2, player, false), true);
            playerComponent.PickupWeapon(3, WeaponFactory.CreateWeapon(PlayerData.SavedWeapon3, player, false), true);
            // The slot-1 weapon is made active, whatever is held in the other slots.
            playerComponent.ActiveWeapon = playerComponent.Weapons[1];
            playerComponent.Money = PlayerData.SavedMoney;
            playerComponent.SilverKeys = PlayerData.SavedSilverKeys;
            playerComponent.GoldKeys = PlayerData.SavedGoldKeys;
            // The component is attached only after all its fields are set, so it is complete when
            // it joins the entity.
            player.AttachComponent(playerComponent);
            player.GetComponent<PlayerComponent>().IsFemale = isFemale;
            player.AttachComponent(new LightComponent(500, 0.2f, Color.White, false, 0f, 0f));
            // Only players built by this method get a ParticlesOnDestructionComponent, made from
            // the face sprite's texture region.
            player.AttachComponent(new ParticlesOnDestructionComponent(face.TextureRegion, 128, 128, 50, 20f, 35f));
            return player;
        }
    }
}
