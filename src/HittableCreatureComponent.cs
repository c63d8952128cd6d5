// Replaces the class HittableCreatureComponent missing from the first commit, written from its
// callers (EnemyComponent, PlayerComponent and the systems reading HP and invulnerability).
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
    /// <summary>
    /// Health and hit state shared by enemies and the player. InvulnerableTime is in milliseconds
    /// and is counted down by the invulnerability system, which clears Invulnerable at zero.
    /// </summary>
    public class HittableCreatureComponent : EntityComponent
    {
        public int HP { get; set; }
        public int MaxHP { get; set; }
        public bool Invulnerable { get; set; }
        public int InvulnerableTime { get; set; }
        public int KnockbackResistance { get; set; }

        public HittableCreatureComponent(int maxHP, int knockbackResistance) : this(maxHP, knockbackResistance, -1)
        {
        }

        /// <summary>
        /// A currentHP of -1 starts the creature at full health.
        /// </summary>
        public HittableCreatureComponent(int maxHP, int knockbackResistance, int currentHP)
        {
            MaxHP = maxHP;
            HP = currentHP == -1 ? maxHP : currentHP;
            KnockbackResistance = knockbackResistance;
            Invulnerable = false;
            InvulnerableTime = 0;
        }
    }
}
