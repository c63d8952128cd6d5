/*
 * Switches an exit portal on. Assigning true to IsOn plays the turn_on animation, enables its
 * light and starts a 450 ms timer, after which Update plays the on animation; assigning false
 * changes nothing.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Entities;

namespace talvoVan
{
    class ExitPortalAI : UpdateAI
    {
        private bool _isOn;
        private int _turnOnTimer;
        private bool _turnOnFlag;

        public bool IsOn { get => _isOn; set => setOn(value); }

        public ExitPortalAI(Entity entity) : base(entity)
        {
            _isOn = false;
            _turnOnTimer = 0;
            _turnOnFlag = false;
        }

        public override void Update(GameTime gameTime)
        {
            // Counts only while a turn-on is pending.
            if(_turnOnFlag)
            {
                _turnOnTimer += gameTime.ElapsedGameTime.Milliseconds;

                if(_turnOnTimer >= 450)
                {
                    _turnOnFlag = false;
                    (Entity.GetComponent<MonoGame.Extended.Entities.Components.TransformableComponent<MonoGame.Extended.Sprites.Sprite>>().Target as AnimatedSprite).Play("on");
                }
            }
        }

        private void setOn(bool on)
        {
            if(on)
            {
                this._isOn = true;
                this._turnOnFlag = true;
                // Resetting the timer means that setting IsOn true again restarts the full 450 ms
                // wait and replays turn_on.
                this._turnOnTimer = 0;
                (Entity.GetComponent<MonoGame.Extended.Entities.Components.TransformableComponent<MonoGame.Extended.Sprites.Sprite>>().Target as AnimatedSprite).Play("turn_on");

                Entity.GetComponent<LightComponent>().IsActive = true;
            }
        }
    }
}
