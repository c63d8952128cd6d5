/*
 * Builds short-lived explosion entities in the shared entity component system. Each method creates
 * an entity, attaches collision and explosion-area data where it uses them, adds a non-looping
 * sprite-sheet animation and usually a light, then calls Destroy with a lifetime and returns the
 * entity. The static EntityComponentSystem must be assigned before any Create method runs. The
 * variants differ in position centring, scale, tint, light radius, explosion-area values and
 * sprite sheet.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Animations.SpriteSheets;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    public class ExplosionFactory
    {
        /// <summary>
        /// Left null until it is assigned, and every Create method calls CreateEntity on it, so
        /// calling one first throws a NullReferenceException.
        /// </summary>
        public static EntityComponentSystem EntityComponentSystem { get; set; }

        /// <summary>
        /// Takes the top-left corner and size of the blast rectangle and places the entity at its
        /// centre, so X=100 with width=64 gives 132. The collision box uses the same width and
        /// height. The default duration of 0.3 matches the animation length of six frames at 0.05
        /// each.
        /// </summary>
        public static Entity CreateGrenadeExplosion(float X, float Y, float width, float height, float duration = 0.3f)
        {
            Entity entity = EntityComponentSystem.CreateEntity(new Vector2(X + width / 2, Y + height / 2), 0);

            //Collision compoennt
            entity.AttachComponent(new CollisionComponent(new Size2(width, height), true, 250));
            entity.AttachComponent(new ExplosionAreaComponent(100, 20));

            //Animation
            var spriteSheetFactory = new SpriteSheetAnimationFactory(GameMain.Instance.ContentManager.GetEffect("explosion_1"));
            // A new factory is built on every call from the explosion_1 sheet, using frames 0 to 5
            // at 0.05 per frame with looping turned off.
            spriteSheetFactory.Add("explode", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.05f, false));
            var sprite = new AnimatedSprite(spriteSheetFactory);
            sprite.Play("explode");

            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));

            entity.AttachComponent(new LightComponent(300, 0.9f, Color.White, false, 0, 0));

            // Destroy gets the caller's duration, while the animation length stays fixed at 0.3
            // whatever value is passed.
            entity.Destroy(duration);

            return entity;
        }

        /// <summary>
        /// Built the same way as the grenade, but at 0.75 scale and with area values 30 and 5. The
        /// collision box still gets the unscaled width and height.
        /// </summary>
        public static Entity CreateMageCrossbowExplosionPlayer(float X, float Y, float width, float height, float duration = 0.3f)
        {
            Entity entity = EntityComponentSystem.CreateEntity(new Vector2(X + width / 2, Y + height / 2), 0);

            //Collision compoennt
            entity.AttachComponent(new CollisionComponent(new Size2(width, height), true, 250));
            entity.AttachComponent(new ExplosionAreaComponent(30, 5));

            //Animation
            var spriteSheetFactory = new SpriteSheetAnimationFactory(GameMain.Instance.ContentManager.GetEffect("explosion_1"));
            spriteSheetFactory.Add("explode", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.05f, false));
            var sprite = new AnimatedSprite(spriteSheetFactory);
            entity.Scale = new Vector2(0.75f, 0.75f);
            sprite.Play("explode");

            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));

            entity.AttachComponent(new LightComponent(300, 0.9f, Color.White, false, 0, 0));

            entity.Destroy(duration);

            return entity;
        }

        /// <summary>
        /// Matches the player version except that ExplosionAreaComponent gets 0 and 7.
        /// </summary>
        public static Entity CreateMageCrossbowExplosionEnemy(float X, float Y, float width, float height, float duration = 0.3f)
        {
            Entity entity = EntityComponentSystem.CreateEntity(new Vector2(X + width / 2, Y + height / 2), 0);

            //Collision compoennt
            entity.AttachComponent(new CollisionComponent(new Size2(width, height), true, 250));
            entity.AttachComponent(new ExplosionAreaComponent(0, 7));

            //Animation
            var spriteSheetFactory = new SpriteSheetAnimationFactory(GameMain.Instance.ContentManager.GetEffect("explosion_1"));
            spriteSheetFactory.Add("explode", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.05f, false));
            var sprite = new AnimatedSprite(spriteSheetFactory);
            entity.Scale = new Vector2(0.75f, 0.75f);
            sprite.Play("explode");

            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));

            entity.AttachComponent(new LightComponent(300, 0.9f, Color.White, false, 0, 0));

            entity.Destroy(duration);

            return entity;
        }

        /// <summary>
        /// Takes a point rather than a rectangle, so the entity sits at X, Y with no centring. It
        /// attaches no collision or explosion-area component, only the animation and the light.
        /// </summary>
        public static Entity CreateMageCrossbowBootsExplosionPlayer(float X, float Y)
        {
            Entity entity = EntityComponentSystem.CreateEntity(new Vector2(X, Y), 0);

            //Animation
            var spriteSheetFactory = new SpriteSheetAnimationFactory(GameMain.Instance.ContentManager.GetEffect("explosion_1"));
            spriteSheetFactory.Add("explode", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.05f, false));
            var sprite = new AnimatedSprite(spriteSheetFactory);
            entity.Scale = new Vector2(0.3f, 0.3f);
            sprite.Play("explode");
            // Multiplying the sprite by grey (170 of 255 per channel) darkens it to about two
            // thirds of its brightness.
            sprite.Color = new Color(170, 170, 170);

            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));

            entity.AttachComponent(new LightComponent(200, 0.9f, Color.White, false, 0, 0));

            entity.Destroy(0.3f);

            return entity;
        }

        /// <summary>
        /// Looks the same as the player boots explosion, but also attaches a fixed 128 by 128
        /// collision box and the area values 0 and 7 used by the enemy crossbow explosion.
        /// </summary>
        public static Entity CreateMageCrossbowBootsExplosionEnemy(float X, float Y)
        {
            Entity entity = EntityComponentSystem.CreateEntity(new Vector2(X, Y), 0);

            //Animation
            var spriteSheetFactory = new SpriteSheetAnimationFactory(GameMain.Instance.ContentManager.GetEffect("explosion_1"));
            spriteSheetFactory.Add("explode", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5 }, 0.05f, false));
            var sprite = new AnimatedSprite(spriteSheetFactory);
            entity.Scale = new Vector2(0.3f, 0.3f);
            sprite.Play("explode");
            sprite.Color = new Color(170, 170, 170);

            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));

            entity.AttachComponent(new LightComponent(200, 0.9f, Color.White, false, 0, 0));
            //Collision compoennt
            entity.AttachComponent(new CollisionComponent(new Size2(128, 128), true, 250));
            entity.AttachComponent(new ExplosionAreaComponent(0, 7));

            entity.Destroy(0.3f);

            return entity;
        }

        /// <summary>
        /// Uses its own sheet of seven frames at 0.1 each, so the 0.7 passed to Destroy equals the
        /// animation length. It attaches only the sprite, with no light, collision or area
        /// component.
        /// </summary>
        public static Entity CreateMushroomGasExplosion(float X, float Y)
        {
            Entity entity = EntityComponentSystem.CreateEntity(new Vector2(X, Y), 0);

            //Animation
            var spriteSheetFactory = new SpriteSheetAnimationFactory(GameMain.Instance.ContentManager.GetEffect("mushroom_gas_explosion"));
            spriteSheetFactory.Add("explode", new SpriteSheetAnimationData(new[] { 0, 1, 2, 3, 4, 5, 6 }, 0.1f, false));
            var sprite = new AnimatedSprite(spriteSheetFactory);
            sprite.Play("explode");

            entity.AttachComponent(new TransformableComponent<Sprite>(sprite));

            entity.Destroy(0.7f);

            return entity;
        }
    }
}
