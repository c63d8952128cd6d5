/*
 * Plays a timed attack effect on the player. Each frame the snail and two ring entities are moved
 * onto the player, the rings turn in opposite directions by 0.005 per frame, and a 1000 by 1000
 * hit area centred on the player is created. Sprite alphas follow the timer, and the entity is
 * destroyed after 1500 ms.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    class SnailHeartAttackAI : UpdateAI
    {
        private Sprite _snail;
        private Sprite _smallRing;
        private Sprite _bigRing;
        private Entity _smallRingEntity;
        private Entity _bigRingEntity;
        private Entity _player;
        private int timer;
        public SnailHeartAttackAI(Entity entity, Sprite snail, Sprite smallRing, Sprite bigRing, Entity smallRingEntity, Entity bigRingEntity, Entity player) : base(entity)
        {
            this._snail = snail;
            this._smallRing = smallRing;
            this._bigRing = bigRing;
            this._smallRingEntity = smallRingEntity;
            this._bigRingEntity = bigRingEntity;
            this._player = player;
            this.timer = 0;
        }

        public override void Update(GameTime gameTime)
        {
            timer += gameTime.ElapsedGameTime.Milliseconds;

            _smallRingEntity.Rotation += 0.005f;
            _bigRingEntity.Rotation -= 0.005f;

            Entity.Position = _player.Position;
            _smallRingEntity.Position = _player.Position;
            _bigRingEntity.Position = _player.Position;
            HitAreaFactory.CreateHitArea(Entity.Position.X - 500, Entity.Position.Y - 500, 1000, 1000, 75, 1000, false, null, 0.15f);

            if (timer <= 500)
            {
                // Linear fade-in: at 250 ms alpha is 0.5, and at 500 ms it is 1.
                _smallRing.Alpha = (timer*2)/1000f;
                _bigRing.Alpha = (timer * 2) / 1000f;
                _snail.Alpha = (timer * 2) / 1000f;
            } else if(timer <= 750)
            {
                // These steps are per frame, not per millisecond, so the snail's dip and recovery
                // and the final fade depend on frame rate.
                _snail.Alpha -= 0.01f;
            } else if (timer <= 1000)
            {
                _snail.Alpha += 0.01f;
            } else if(timer <= 1500)
            {
                _smallRing.Alpha -= 0.05f;
                _bigRing.Alpha -= 0.05f;
                _snail.Alpha -= 0.05f;
            }
            else
            {
                Entity.Destroy(0);
            }
        
        }
    }
}
