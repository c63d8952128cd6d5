/*
 * Checks every frame and, once the player's HP is 15 or below, ends any attack of its weapon,
 * heals 50, plays a sound, spawns an attack and replaces the weapon in its slot with its broken
 * form.
 */
using MonoGame.Extended.Entities;
using System.Linq;
using Microsoft.Xna.Framework;
using talvoVan;

namespace talvoVan
{
    class SnailHeartEffect : PassiveEffect
    {
        Weapon _weapon;

        public SnailHeartEffect(Entity player, Weapon weapon) : base (player, false)
        {
            _weapon = weapon;
        }

        public override void Update(GameTime gameTime)
        {
            PlayerComponent playerComp = _playerEntity.GetComponent<PlayerComponent>();

            if (playerComp.HP <= 15)
            {
                _weapon.PrimaryWeaponAI.OnEndOfAttack();
                _weapon.SecondaryWeaponAI.OnEndOfAttack();

                playerComp.GetHealed(50);
                SoundManager.PlaySFX(SFX.Snail_heart);
                AttackFactory.CreateSnailHeartAttack(_playerEntity);

                // If no slot holds this weapon, FirstOrDefault returns a default pair, so the key
                // used is 0.
                int weaponID = playerComp.Weapons.FirstOrDefault(x => x.Value == _weapon).Key;
                playerComp.PickupWeapon(weaponID, WeaponFactory.CreateWeapon(WeaponEnum.SnailHeartBroken, _playerEntity, false), true);
            }
        }
    }
}
