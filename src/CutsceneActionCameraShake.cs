using Microsoft.Xna.Framework;

namespace talvoVan
{
  /// <summary>
  /// Steps the camera position up and down by a random amount each frame for a set number of
  /// milliseconds, letting go of the camera follow target while it shakes.
  /// </summary>
  public class CutsceneActionCameraShake : CutsceneAction
  {
    private int _time;
    private int _timer;

    private MonoGame.Extended.Entities.Entity _followedEntity;
    private bool _stoppedFollowing;

    public CutsceneActionCameraShake(int time)
    {
      _time = time;
      _timer = 0;
    }

    public override void Update(GameTime gameTime)
    {
      if(IsFinished == false)
      {
        // The shake stops once _timer reaches _time. The followed entity is restored at that
        // moment.
        _timer += gameTime.ElapsedGameTime.Milliseconds;

        // This runs on the first update only, before the end check, so the entity saved here is
        // the one that gets restored at the end.
        if(_stoppedFollowing == false)
        {
          _followedEntity = CameraSystem.Instance.FollowedEntity;
          _stoppedFollowing = true;
          CameraSystem.Instance.FollowedEntity = null;
        }

        if(_timer >= _time)
        {
          IsFinished = true;
          CameraSystem.Instance.FollowedEntity = _followedEntity;
        }

        // Random.Next(60) - 30 gives an offset from -30 to 29 pixels. The offsets are never
        // undone, so the camera drifts until following takes over again.
        CameraSystem.Instance.Camera.Position += new Vector2(0, GameMain.Instance.Random.Next(60) - 30);
      }
    }
  }
}
