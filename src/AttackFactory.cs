// Replaces the class AttackFactory missing from the first commit, written from its callers
// (AxeDwarfAttackAction, SnailHeartEffect, StaffFireballsPortalAI, TutorialMapMechanics, TheMage)
// and the AIs and systems that drive what it builds.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Animations.SpriteSheets;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    /// <summary>
    /// Builds attack and portal entities. EntityComponentSystem must be set before any Create
    /// method is called.
    /// </summary>
    public class AttackFactory
    {
        public static EntityComponentSystem EntityComponentSystem { get; set; }

        /// <summary>
        /// A weapon spinning around origin on its owner for rotationTime milliseconds at
        /// rotationAngle radians per millisecond; RotatingAttacksSystem moves it and makes its hit
        /// areas.
        /// </summary>
        public static Entity CreateRotatingAttack(Texture2D texture, Vector2 position, Vector2 origin, bool isDirectionLeft, float rotationAngle, int rotationTime,
            Entity owner, float hitAreaOffset, float hitAreaWidth, float hitAreaHeight)
        {
            Entity entity = EntityComponentSystem.CreateEntity(position, 0);
            Sprite sprite = new Sprite(texture);
            sprite.Origin = origin;
            sprite.Depth = 0.59f;
            if (isDirectionLeft)
            {
                sprite.Effect = SpriteEffects.FlipHorizontally;
            }
            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));
            entity.AttachComponent(new RotatingAttackComponent(owner, isDirectionLeft, rotationAngle, rotationTime, hitAreaOffset, hitAreaWidth, hitAreaHeight));
            return entity;
        }

        /// <summary>
        /// The snail and its two rings around the player, faded in and out by SnailHeartAttackAI,
        /// which also makes the hit areas and removes the snail after 1.5 s; the rings go with it.
        /// </summary>
        public static Entity CreateSnailHeartAttack(Entity player)
        {
            ContentManager content = GameMain.Instance.ContentManager;
            Entity entity = EntityComponentSystem.CreateEntity(player.Position, 0);
            Entity smallRingEntity = EntityComponentSystem.CreateEntity(player.Position, 0);
            Entity bigRingEntity = EntityComponentSystem.CreateEntity(player.Position, 0);

            Sprite snail = new Sprite(content.GetEffect("snail_heart_snail").Texture) { Depth = 0.56f, Alpha = 0f };
            Sprite smallRing = new Sprite(content.GetEffect("snail_heart_ring_small").Texture) { Depth = 0.57f, Alpha = 0f };
            Sprite bigRing = new Sprite(content.GetEffect("snail_heart_ring_big").Texture) { Depth = 0.58f, Alpha = 0f };

            entity.AttachComponent(new TransformableComponent<Sprite>(snail));
            smallRingEntity.AttachComponent(new TransformableComponent<Sprite>(smallRing));
            bigRingEntity.AttachComponent(new TransformableComponent<Sprite>(bigRing));
            entity.AttachComponent(new EntityUpdateAIComponent(new SnailHeartAttackAI(entity, snail, smallRing, bigRing, smallRingEntity, bigRingEntity, player)));

            smallRingEntity.Destroy(1.5f);
            bigRingEntity.Destroy(1.5f);
            return entity;
        }

        /// <summary>
        /// A portal shooting fireballs to the facing side; FireballsPortalAI plays "gather_power",
        /// fires and then "despawn".
        /// </summary>
        public static Entity CreateFireballsPortal(Vector2 position, bool isFacingLeft)
        {
            Entity entity = EntityComponentSystem.CreateEntity(position, 0);
            var factory = new SpriteSheetAnimationFactory(GameMain.Instance.ContentManager.GetEffect("fireballs_portal"));
            factory.Add("spawn", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3 }, 0.125f, false));
            factory.Add("gather_power", new SpriteSheetAnimationData(new[] { 4, 5, 6, 7 }, 0.1f, true));
            factory.Add("despawn", new SpriteSheetAnimationData(new[] { 3, 2, 1, 0 }, 0.125f, false));
            var sprite = new AnimatedSprite(factory) { Depth = 0.56f };
            if (isFacingLeft)
            {
                sprite.Effect = SpriteEffects.FlipHorizontally;
            }
            sprite.Play("spawn");
            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));
            entity.AttachComponent(new LightComponent(400, 0.6f, Color.Orange, true));
            entity.AttachComponent(new EntityUpdateAIComponent(new FireballsPortalAI(entity, sprite, isFacingLeft)));
            return entity;
        }

        /// <summary>
        /// A portal with the animations "spawn", "normal" and "despawn", played by whoever owns it;
        /// its light starts off.
        /// </summary>
        public static Entity CreateScrollPortal(Vector2 position)
        {
            Entity entity = EntityComponentSystem.CreateEntity(position, 0);
            var factory = new SpriteSheetAnimationFactory(GameMain.Instance.ContentManager.GetEffect("scroll_portal"));
            factory.Add("spawn", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3 }, 0.25f, false));
            factory.Add("normal", new SpriteSheetAnimationData(new[] { 4, 5, 6, 7 }, 0.15f, true));
            factory.Add("despawn", new SpriteSheetAnimationData(new[] { 3, 2, 1, 0 }, 0.18f, false));
            var sprite = new AnimatedSprite(factory) { Depth = 0.58f };
            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));
            LightComponent light = new LightComponent(600, 0.8f, Color.MediumPurple, true);
            light.IsActive = false;
            entity.AttachComponent(light);
            return entity;
        }

        /// <summary>
        /// The boss room's laser strip: it hurts the player it touches and stays until destroyed.
        /// </summary>
        public static Entity CreateTheMageLaser(Vector2 position)
        {
            Entity entity = EntityComponentSystem.CreateEntity(position, 0);
            var factory = new SpriteSheetAnimationFactory(GameMain.Instance.ContentManager.GetEffect("the_mage_laser"));
            factory.Add("on", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3 }, 0.1f, true));
            var sprite = new AnimatedSprite(factory) { Depth = 0.5f };
            sprite.Play("on");
            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));
            entity.AttachComponent(new CollisionComponent(new Size2(2688, 128), true, 1500));
            entity.AttachComponent(new HitAreaComponent(25, 0, true, entity));
            entity.AttachComponent(new LightComponent(1400, 0.7f, Color.Red));
            // Always counted, so it stays on screen and deadly however far its centre is.
            entity.AttachComponent(new SkipInRangeSystemComponent());
            return entity;
        }
    }
}
