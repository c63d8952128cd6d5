/*
 * Component storing the damage an explosion area deals, kept separately for enemies and for the
 * player. The constructor takes the enemy damage first.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;


namespace talvoVan
{
  public class ExplosionAreaComponent : EntityComponent
  {
    public int DmgToPlayer {get;set;}
    public int DmgToEnemy { get; set; }
    public ExplosionAreaComponent(int damageToEnemy, int damageToPlayer)
    {
      DmgToEnemy = damageToEnemy;
      DmgToPlayer = damageToPlayer;
    }
  }
}
