/*
 * Cutscene action that glides the camera centre toward a target point at a fixed speed in units
 * per second. It handles X and Y separately and finishes once both are within 50 units.
 */
using Microsoft.Xna.Framework;
using System;

namespace talvoVan
{
  class CutsceneActionMoveCamera : CutsceneAction
  {
    private Vector2 _targetPosition;
    private float _speed;
    private bool _xReady, _yReady;

    public CutsceneActionMoveCamera(Vector2 position, float speed)
    {
      _targetPosition = position;
      _speed = speed;
      _xReady = false;
      _yReady = false;
    }

    public override void Update(GameTime gameTime)
    {
      if (IsFinished == false)
      {
        // The current centre is found by adding half the screen size to Camera.Position. LookAt
        // below is given a centre in the same form.
        var currentPositon = CameraSystem.Instance.Camera.Position + new Vector2(GameMain.Instance.ScreenWidth / 2, GameMain.Instance.ScreenHeight / 2);

        CameraSystem.Instance.Camera.Move(_targetPosition);

        if (_xReady == false)
        {
          if (currentPositon.X < _targetPosition.X)
          {
            // The step is speed times elapsed seconds. For example, at speed 400 and a 16 ms frame
            // the centre moves 6.4 units.
            currentPositon += new Vector2(_speed * gameTime.ElapsedGameTime.Milliseconds / 1000f, 0);
          }

          if (currentPositon.X > _targetPosition.X)
          {
            currentPositon -= new Vector2(_speed * gameTime.ElapsedGameTime.Milliseconds / 1000f, 0);
          }
        }

        if (_yReady == false)
        {
          if (currentPositon.Y > _targetPosition.Y)
          {
            currentPositon -= new Vector2(0, _speed * gameTime.ElapsedGameTime.Milliseconds / 1000f);
          }

          if (currentPositon.Y < _targetPosition.Y)
          {
            currentPositon += new Vector2(0, _speed * gameTime.ElapsedGameTime.Milliseconds / 1000f);
          }
        }

        // Once an axis is within 50 units it is marked ready and stops moving on later updates, so
        // the camera can stop up to 50 units short of the target on that axis.
        if (Math.Abs(currentPositon.X - _targetPosition.X) < 50)
        {
          _xReady = true;
        }

        if (Math.Abs(currentPositon.Y - _targetPosition.Y) < 50)
        {
          _yReady = true;
        }

        CameraSystem.Instance.Camera.LookAt(currentPositon);

        // Both axes must be ready before the action ends.
        if (_xReady && _yReady)
        {
          IsFinished = true;
        }
      }
    }
  }
}
