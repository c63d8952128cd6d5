/*
 * Cutscene action that pushes an entity sideways by setting its PhysicsComponent VelocityX on
 * every update, then sets it back to zero and finishes once the time is used up.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Entities;
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
  class CutsceneActionMove : CutsceneAction
  {
    private Entity _actor;
    private float _velocity;
    private int _time;
    private int _timer;

    public CutsceneActionMove(Entity actor, float velocityX, int time)
    {
      _actor = actor;
      _velocity = velocityX;
      _time = time;
      _timer = 0;
    }

    public override void Update(GameTime gameTime)
    {
      _timer += gameTime.ElapsedGameTime.Milliseconds;

      // The comparison is strict, so an update where _timer equals _time still moves the actor,
      // and the next update finishes it. Zeroing VelocityX is what stops the actor.
      if(_timer > _time)
      {
        IsFinished = true;
        _actor.GetComponent<PhysicsComponent>().VelocityX = 0;
        return;
      }

      _actor.GetComponent<PhysicsComponent>().VelocityX = _velocity;
    }
  }
}
