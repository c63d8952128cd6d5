/*
 * Holds an enemy's AI, damage range and NPC. GetHit applies damage, invulnerability, knockback
 * through the entity's PhysicsComponent, death handling, and a floating damage number, in that
 * order.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
    public class EnemyComponent : HittableCreatureComponent
    {
        private bool _destroyOnZeroHP;
        public AI AI { get; set; }
        public int MinDamage { get; set; }
        public int MaxDamage { get; set; }
        public NPC Enemy { get; set; }
        public bool DestroyOnZeroHP => _destroyOnZeroHP;


        public EnemyComponent(NPC enemy, int hp, AI ai, int minDmg, int maxDmg, int knockbackResistance = 0, bool destroyOnZeroHP = true)
            :base(hp, knockbackResistance)
        {
            HP = hp;
            AI = ai;
            MinDamage = minDmg;
            MaxDamage = maxDmg;
            Enemy = enemy;
            _destroyOnZeroHP = destroyOnZeroHP;
            
        }

        public void GetHit(int damage, float attackKnockback, bool knockbackLeft)
        {
            // Damage of zero or less does nothing, and this method does not read Invulnerable.
            if (damage > 0)
            {
                HP -= damage;

                Invulnerable = true;
                InvulnerableTime = 750;

                // Resistance is subtracted and the result clamped at zero. For example, attack 400
                // against resistance 100 gives 300, which yields VelocityX ±300, a 300 ms lock,
                // and VelocityY −600 − 30 = −630.
                float knockback = attackKnockback - KnockbackResistance;
                if(knockback < 0)
                {
                    knockback = 0;
                }

                if(knockback != 0)
                {
                    PhysicsComponent physics = Entity.GetComponent<PhysicsComponent>();

                    if (!knockbackLeft)
                    {
                        physics.VelocityX = knockback;
                        
                    }
                    else
                    {
                        physics.VelocityX = -knockback;
                        
                    }

                    // The lock is set after VelocityX is written, because the setter drops writes
                    // while locked. If a lock from an earlier hit is still on, that write has no
                    // effect.
                    physics.VelocityXLock = true;
                    physics.VelocityXLockTime = (int)knockback;
                    physics.VelocityY = -600 - knockback/10;
                    physics.IsOnGround = false;
                    physics.IsJumping = true;
                }
                
                if (HP <= 0)
                {
                    EnemyOnDeath.HandleDeath(this);
                }



                // Checked after death handling, so the yellow number is shown only if the
                // component still has an entity. It appears at X + 20, Y − 80 from the position.
                if (Entity != null)
                {
                    TextInWorldSystem.Instance.AddText(new TextInWorldObject(damage.ToString(), Entity.Position -
                   new Vector2(-20, 80), Color.Yellow, 1000));
                }
            }
            
        }
    }
}
