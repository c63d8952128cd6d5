/*
 * Applies the effect of a destroyed hittable object, chosen by its tile type. A mushroom drops an
 * item, an explosive mushroom releases a gas explosion with two hit areas and a sound, a portal
 * trigger destroys its portal AI, and other types do nothing.
 */
using Microsoft.Xna.Framework;

namespace talvoVan
{
    class ObjectOnDestruction
    {
        public static void HandleDestruction(HittableObjectComponent component)
        {
            switch (component.ObjectTileEnum)
            {
                case TileEnum.mushroom:
                    ItemFactory.CreateItem(Item.Mushroom, component.Position + new Vector2(0, -10), -700);
                    break;
                case TileEnum.mushroom_explosive:
                    ExplosionFactory.CreateMushroomGasExplosion(component.Position.X, component.Position.Y - 150);
                    // Both hit areas use the same four rectangle arguments above the object and
                    // differ only in the fifth value and the final flag.
                    HitAreaFactory.CreateHitArea(component.Position.X - 150, component.Position.Y - 300, 300, 300, 100, 300, false);
                    HitAreaFactory.CreateHitArea(component.Position.X - 150, component.Position.Y - 300, 300, 300, 20, 300, true);
                    SoundManager.PlaySFX(SFX.Mushroom_gas, component.Position);
                    break;
                case TileEnum.charge_portal_trigger_t1:
                    // The trigger's entity must carry an EntityUpdateAIComponent whose UpdateAI is
                    // an EnemyPortalAI; for any other type the as cast yields null.
                    var enemyPortalAI = component.Entity.GetComponent<EntityUpdateAIComponent>().UpdateAI as EnemyPortalAI;
                    enemyPortalAI.Destroy();
                    break;
                case TileEnum.rat:
                    break;
                default:
                    break;
            }
        } 
    }
}
