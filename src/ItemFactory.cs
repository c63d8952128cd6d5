/*
 * Spawns a pickup entity for an Item value. The entity is created at the given position and gets a
 * physics component with a starting vertical velocity and a 128 by 52 collision box. A switch then
 * chooses the ItemComponent data, the sprite source and the scale by item type. An Item with no
 * case of its own falls to the default branch and is drawn from the item artwork as a non-weapon.
 * The static EntityComponentSystem must be set before CreateItem is called.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    public class ItemFactory
    {
        /// <summary>
        /// Null until it is assigned, and CreateItem calls CreateEntity on it straight away, so it
        /// throws if the property was never set.
        /// </summary>
        public static EntityComponentSystem EntityComponentSystem { get; set; }

        /// <summary>
        /// startingY becomes the physics component's VelocityY, so callers can choose the item's
        /// initial vertical speed. When no value is passed, -1000 is used.
        /// </summary>
        public static Entity CreateItem(Item item, Vector2 position, float startingY = -1000)
        {
            Entity entity = EntityComponentSystem.CreateEntity(position);

            //Physics component
            PhysicsComponent physicsComponentItem = new PhysicsComponent(50, true, false, 2, 15);
            physicsComponentItem.VelocityY = startingY;
            entity.AttachComponent(physicsComponentItem);

            // This component is attached here, and every branch below then sets its CheckRange to
            // 100, so all items end up with the same range.
            CollisionComponent itemCollisionComponent = new CollisionComponent(new Size2(128, 52), true, 200);
            entity.AttachComponent(itemCollisionComponent);

            // Each case attaches an ItemComponent whose second argument is true exactly when a
            // real WeaponEnum is passed. It is false, paired with WeaponEnum.Nothing, for the
            // bomb, the mushroom and the default items.
            switch (item)
            {
                case Item.Iron_sword:
                    entity.AttachComponent(new ItemComponent(Item.Iron_sword, true, WeaponEnum.Iron_sword));
                    Sprite sprite2 = new Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Iron_sword));
                    // Sword, stick and fire staff are drawn at 0.75 scale. Bow, crossbow, dwarven
                    // axe and mage crossbow use 0.85, and the remaining items keep the sprite's
                    // own size.
                    entity.Scale = new Vector2(0.75f, 0.75f);
                    entity.AttachComponent(new TransformableComponent<Sprite>(sprite2));
                    itemCollisionComponent.CheckRange = 100;
                    break;
                case Item.Simple_bow:
                    entity.AttachComponent(new ItemComponent(Item.Simple_bow, true, WeaponEnum.Simple_bow));
                    Sprite sprite3 = new Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Simple_bow));
                    entity.Scale = new Vector2(0.85f, 0.85f);
                    entity.AttachComponent(new TransformableComponent<Sprite>(sprite3));
                    itemCollisionComponent.CheckRange = 100;
                    break;
                case Item.Bomb:
                    entity.AttachComponent(new ItemComponent(Item.Bomb, false, WeaponEnum.Nothing));
                    // The bomb pickup reuses the bomb projectile artwork. The sprite first takes
                    // that sheet's texture and then its region 0, so only the first frame is
                    // shown.
                    Sprite sprite6 = new Sprite(GameMain.Instance.ContentManager.GetProjectile(Projectile.Bomb).Texture);
                    sprite6.TextureRegion = GameMain.Instance.ContentManager.GetProjectile(Projectile.Bomb)[0];
                    entity.AttachComponent(new TransformableComponent<Sprite>(sprite6));
                    itemCollisionComponent.CheckRange = 100;
                    break;
                case Item.Stick:
                    entity.AttachComponent(new ItemComponent(Item.Stick, true, WeaponEnum.Stick));
                    Sprite sprite7 = new Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Stick));
                    entity.Scale = new Vector2(0.75f, 0.75f);
                    entity.AttachComponent(new TransformableComponent<Sprite>(sprite7));
                    itemCollisionComponent.CheckRange = 100;
                    break;
                case Item.Fire_Staff:
                    entity.AttachComponent(new ItemComponent(Item.Fire_Staff, true, WeaponEnum.Fire_Staff));
                    Sprite sprite8 = new Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Fire_Staff));
                    entity.Scale = new Vector2(0.75f, 0.75f);
                    entity.AttachComponent(new TransformableComponent<Sprite>(sprite8));
                    itemCollisionComponent.CheckRange = 100;
                    break;
                case Item.Crossbow:
                    entity.AttachComponent(new ItemComponent(Item.Crossbow, true, WeaponEnum.Crossbow));
                    Sprite sprite9 = new Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Crossbow));
                    entity.Scale = new Vector2(0.85f, 0.85f);
                    entity.AttachComponent(new TransformableComponent<Sprite>(sprite9));
                    itemCollisionComponent.CheckRange = 100;
                    break;
                case Item.Dwarven_Axe:
                    entity.AttachComponent(new ItemComponent(Item.Dwarven_Axe, true, WeaponEnum.Dwarven_axe));
                    Sprite sprite10 = new Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Dwarven_axe));
                    entity.Scale = new Vector2(0.85f, 0.85f);
                    entity.AttachComponent(new TransformableComponent<Sprite>(sprite10));
                    itemCollisionComponent.CheckRange = 100;
                    break;
                case Item.Mage_Crossbow:
                    entity.AttachComponent(new ItemComponent(Item.Mage_Crossbow, true, WeaponEnum.Mage_Crossbow));
                    Sprite sprite11 = new Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.Mage_Crossbow));
                    entity.Scale = new Vector2(0.85f, 0.85f);
                    entity.AttachComponent(new TransformableComponent<Sprite>(sprite11));
                    itemCollisionComponent.CheckRange = 100;
                    break;
                case Item.SnailHeart:
                    entity.AttachComponent(new ItemComponent(Item.SnailHeart, true, WeaponEnum.SnailHeart));
                    Sprite sprite12 = new Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.SnailHeart));
                    entity.AttachComponent(new TransformableComponent<Sprite>(sprite12));
                    itemCollisionComponent.CheckRange = 100;
                    break;
                case Item.SnailHeartBroken:
                    entity.AttachComponent(new ItemComponent(Item.SnailHeart, true, WeaponEnum.SnailHeartBroken));
                    Sprite sprite13 = new Sprite(GameMain.Instance.ContentManager.GetWeapon(WeaponEnum.SnailHeartBroken));
                    entity.AttachComponent(new TransformableComponent<Sprite>(sprite13));
                    itemCollisionComponent.CheckRange = 100;
                    break;
                case Item.Mushroom:
                    entity.AttachComponent(new ItemComponent(Item.Mushroom, false, WeaponEnum.Nothing));
                    // The mushroom sprite comes from the object tile set for TileEnum.mushroom,
                    // using its first entry.
                    Sprite sprite15 = new Sprite(GameMain.Instance.ContentManager.GetObject(TileEnum.mushroom)[0]);
                    entity.AttachComponent(new TransformableComponent<Sprite>(sprite15));
                    itemCollisionComponent.CheckRange = 100;
                    break;
                // The gem, potion and key cases fall through to default. They share one path with
                // any Item not handled above: a non-weapon ItemComponent and a sprite built from
                // the texture of GetItem's result with no region set.
                case Item.Gem_blue:
                case Item.Gem_yellow:
                case Item.Gem_green:
                case Item.Gem_red:
                case Item.Gem_white:
                case Item.Health_potion:
                case Item.Key_silver:
                case Item.Key_gold:
                default:
                    entity.AttachComponent(new ItemComponent(item, false, WeaponEnum.Nothing));
                    Sprite sprite = new Sprite(GameMain.Instance.ContentManager.GetItem(item).Texture);
                    entity.AttachComponent(new TransformableComponent<Sprite>(sprite));
                    itemCollisionComponent.CheckRange = 100;
                    break;
            }

            return entity;
        }
    }
}
