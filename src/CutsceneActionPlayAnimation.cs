/*
 * Cutscene action that starts a named animation on an actor's sprite on its first update and
 * finishes at once, without waiting for the animation to play out.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Animations;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;
using MonoGame.Extended.Sprites;

namespace talvoVan
{
  class CutsceneActionPlayAnimation : CutsceneAction
  {
    private Entity _actor;
    private string _animationName;

    public CutsceneActionPlayAnimation(Entity actor, string animationName)
    {
      _actor = actor;
      _animationName = animationName;
    }

    public override void Update(GameTime gameTime)
    {
      if(IsFinished == false)
      {
        // The sprite component's target must be an AnimatedSprite. Otherwise the as cast gives
        // null and the Play call throws.
        var sprite = _actor.GetComponent<TransformableComponent<Sprite>>().Target as AnimatedSprite;

        sprite.Play(_animationName);
        IsFinished = true;
      }

      base.Update(gameTime);
    }
  }
}
