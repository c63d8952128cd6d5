/*
 * Drives a dwarf that is paired with a snail entity. While idle, it scans a radius of 1100 around
 * itself. On first having a target, it hides the snail, locks its own leg animation and starts
 * drinking, then runs its drink and fire-breath actions every frame.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
    internal class DwarfAlchemistAI : AI
    {
        public Entity Snail { get; set; }
        /// <summary>
        /// Set once and never cleared here, so the hiding setup runs only on the first target frame
        /// in this object's life.
        /// </summary>
        private bool _snailInShell;
        private PlayAnimationAction _drink;
        private MonoGame.Extended.Animations.AnimatedSprite _dwarfSprite;
        private BreathFireAction _breathFire;
        private int _searchForPlayer;

        public DwarfAlchemistAI(Entity owner, Entity snail, Sprite dwarfSprite) : base(owner)
        {
            Snail = snail;
            _snailInShell = false;
            _dwarfSprite = dwarfSprite as MonoGame.Extended.Animations.AnimatedSprite;
            _drink = new PlayAnimationAction(this, 3000, 2000, _dwarfSprite, "drinking", "idle", 1000, false, SFX.Gulp_dwarf);
            _breathFire = new BreathFireAction(this, 1500, 1500, 500, new Vector2(30, -20), 1000, SFX.Blow);
            _searchForPlayer = 0;
        }


        protected override void idleAIUpdate(GameTime gameTime)
        {
            lookForTargetInRadius(1100);
        }

        protected override void targetAIUpdate(GameTime gameTime)
        {
            if(!_snailInShell)
            {
                _snailInShell = true;
                (Snail.GetComponent<TransformableComponent<Sprite>>().Target as MonoGame.Extended.Animations.AnimatedSprite).Play("hiding", null);
                _owner.GetComponent<AnimatedPhysicsComponent>().LockLegsAnimation = true;
                _dwarfSprite.Play("drinking", null);
                SoundManager.PlaySFX(SFX.Gulp_dwarf, Owner.Position);
            }

            _drink.Update(gameTime);
            _breathFire.Update(gameTime);

            // Turning toward the target waits until about 5000 ms of target frames have built up,
            // which is roughly 313 frames at 16 ms each. The counter is never reset here.
            if (_searchForPlayer < 5000)
                _searchForPlayer += gameTime.ElapsedGameTime.Milliseconds;
            else
                faceTarget();
        }
    }
}
