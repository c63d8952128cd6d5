/*
 * Bobs the entity along Y at _speed units per second, reversing every _time ms. The timer starts
 * at half of _time, so the first leg is half length and the motion stays centred on the start. For
 * example, speed 20 and time 2000 subtract 20 from Y over the first 1000 ms, then swing 40 each
 * way, between start minus 20 and start plus 20.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    class FloatingAI : UpdateAI
    {
        private bool _isGoingUp;
        private int _floatTimer;
        private int _speed;
        private int _time;

        public FloatingAI(Entity entity, int speed, int time) : base(entity)
        {
            _isGoingUp = false;
            _speed = speed;
            _time = time;
            _floatTimer = time / 2;
        }

        public override void Update(GameTime gameTime)
        {
            _floatTimer += gameTime.ElapsedGameTime.Milliseconds;

            if(_floatTimer >= _time)
            {
                _floatTimer = 0;
                _isGoingUp = !_isGoingUp;
            }

            if(_isGoingUp)
            {
                Entity.Position += new Vector2(0, _speed * (gameTime.ElapsedGameTime.Milliseconds/1000f));
            } else
            {
                Entity.Position -= new Vector2(0, _speed * (gameTime.ElapsedGameTime.Milliseconds / 1000f));
            }
        }
    }
}
