/*
 * Moves a chair every late tick. It lowers the chair along a curve while the station is a shower,
 * but only once any drag has settled fully on it. It raises the chair again when the station
 * changes, and otherwise bobs it slightly downward with drag speed. While the character enters, it
 * turns the chair toward its sit-down rotation as the character nears and moves it up and down
 * with the character's root. It then slides the chair under the root and parents it there. Setup
 * must run before LateTick, and it registers the chair on the character.
 */
using UnityEngine;

public class Chair : MasterBehaviour
{
  private enum ChairSoundState
  {
    WaitForQueue,
    Play,
    DidPlay
  }
  
  private StationManager _stationManager;
  public Transform _chair;
  private Character _character;
  

  private bool _characterEntering = true;

  private bool _inShower;
  private float _prevCharacterY;
  private bool _doingCharacterSitDown;
  private bool _correctingChairDisplacement;

  private Quaternion _chairSitDownRotation;
  private Quaternion _chairStartRotation;

  private float _animationTime;
  private AnimationCurve _animationCurve;
  private float _animationDuration;
  private float _startAnimationDelay;

  private Vector3 _startingPosition;
  private Vector3 _finalPosition;

  private Vector3 _raisedPosition;
  private Vector3 _loweredPosition;

  [System.NonSerialized] private AudioHub _audioHub;

  private float _chairSoundDelayTime;
  private ChairSoundState _chairSoundState = ChairSoundState.WaitForQueue;
  
  private SAEffect _chairSound;
  
  private float _vel;

  public override void Setup()
  {
    _stationManager = Game.Instance.stationManager;
    _raisedPosition = transform.localPosition;
    // The lowered target is 0.3 units below the local position captured here.
    _loweredPosition = _raisedPosition - Vector3.up * 0.3f;

    _character = Game.Instance.characterManager.characterInstance;
    _audioHub = Game.Instance.audioManager.audioHub;

    _chairSitDownRotation = _chair.transform.rotation;
    // The chair starts turned 20 to 40 degrees away from its sit-down rotation, and the entry code
    // in LateTick turns it back.
    _chairStartRotation = _chairSitDownRotation * Quaternion.AngleAxis(Random.Range(-20f, -40f), Vector3.up);

    _chair.transform.rotation = _chairStartRotation;

    _character.chair = this;
  }
  
  public void LateTick()
  {
    var station = _stationManager.station;

    var isInShowerStationType = station.type == StationType.Shower;

    // Mid-drag, with the station not yet fully in place, the shower is ignored so lowering waits
    // for the drag to finish.
    if (isInShowerStationType && 
        _stationManager.stationDragging.IsDragging() && 
        _stationManager.stationDragging.GetStationRelativePosition() < 0.999999f)
    {
      isInShowerStationType = false;
    }

    if (isInShowerStationType)
    {
      // Only the transition into the shower starts an animation, because _inShower latches until
      // the station changes.
      if (!_inShower)
      {
        _startingPosition = trans.localPosition;
        _finalPosition = _loweredPosition;
        _animationCurve = Game.Instance.curveManager.lowerChair;
        _animationTime = 0f;
        // The duration is the time of the curve's last key.
        _animationDuration = _animationCurve.keys[_animationCurve.length - 1].time;

        _startAnimationDelay = Random.Range(0.2f, 0.5f);

        _chairSoundState = ChairSoundState.Play;
        _chairSound = _audioHub.chairLowered;
        // _animationTime only counts after the start delay runs out, so the sound plays once the
        // curve itself has run for this same delay.
        _chairSoundDelayTime = _startAnimationDelay;  

        _inShower = true;
      }
    }
    else if (_inShower)
    {
      // Raising starts at once from wherever the chair is, with its sound at once.
      _startingPosition = trans.localPosition;
      _finalPosition = _raisedPosition;
      _animationCurve = Game.Instance.curveManager.raiseChair;
      _animationTime = 0f;
      _startAnimationDelay = 0f;
      _animationDuration = _animationCurve.keys[_animationCurve.length - 1].time;

      _chairSoundState = ChairSoundState.Play;
      _chairSound = _audioHub.chairRaised;
      _chairSoundDelayTime = 0f;
      
      _inShower = false;
    }

    //Delay start of animation
    if (_startAnimationDelay > 0)
    {
      _startAnimationDelay -= Time.deltaTime;
    }
    else if (_inShower || _animationTime < _animationDuration)
    {
      // Zeroing _vel mutes the rolling sound while the chair animates.
      _vel = 0f;
      
      //Lower and raise chair
      _animationTime += Time.deltaTime;

      if (_animationTime < _animationDuration)
      {
        // LerpUnclamped lets curve values outside 0..1 overshoot either end.
        transform.localPosition = Vector3.LerpUnclamped(_startingPosition, _finalPosition, _animationCurve.Evaluate(_animationTime));

        if (_chairSoundState == ChairSoundState.Play &&
            _animationTime >= _chairSoundDelayTime)
        {
          AudioManager.PlayEffect(_chairSound);
          _chairSoundState = ChairSoundState.DidPlay;
        }
      }
      else
      {
        transform.localPosition = _finalPosition;
      }
    }
    else
    {
      // Per-frame drag velocity becomes per-second speed, is divided by 10, is capped at 2 and is
      // then smoothed at rate 8. For example, 0.5 per frame at 1/60 s gives 30, then 3, which is
      // capped to 2.
      float actualVelocity = _stationManager.stationDragging.velocity / Time.unscaledDeltaTime;
      _vel = Mathf.Lerp(_vel, Mathf.Min(actualVelocity / 10f ,2f), Time.deltaTime * 8f);
      // A moveChair value of 1 sinks the chair 0.07 below the raised position.
      transform.localPosition = _raisedPosition + (Vector3.up * Mathf.LerpUnclamped(0f, -0.07f, Game.Instance.curveManager.moveChair.Evaluate(_vel)));
    }
    
    if (_characterEntering && Time.timeSinceLevelLoad > 0.5f)
    {
      if (!_character.characterAnimation.isEntering)
      {
        _characterEntering = false;
      }
      else
      {
        float characterY = _character.characterAnimation.root.transform.localPosition.y;
      
        var chairPos = _chair.transform.position;
        var characterRootPos = _character.characterAnimation.root.transform.position;
      
        float xDist = Mathf.Abs(chairPos.x - characterRootPos.x);
      
        if (xDist < 1f)
        {
          // Quaternion.Lerp clamps t. At an x distance of 0.2 or less the chair is fully at the
          // sit-down rotation, at 0.6 or more it is at the start rotation, and at 0.4 it is
          // halfway.
          _chair.transform.rotation = Quaternion.Lerp(_chairSitDownRotation, _chairStartRotation, (xDist - 0.2f) / 0.4f);
        }
      
        if (!_doingCharacterSitDown && characterY <= 0f && xDist < 0.1f)
        {
          _doingCharacterSitDown = true;
          _correctingChairDisplacement = true;
          // With the previous y at 0, the first move equals the root's current y.
          _prevCharacterY = 0f;
        }
      
        if (_doingCharacterSitDown)
        {
          // Moving by each frame's y change makes the chair follow the root's vertical motion
          // without snapping.
          _chair.transform.position = _chair.transform.position + Vector3.up * (characterY - _prevCharacterY);
          _prevCharacterY = characterY;
        }
      }
    }

    if (_correctingChairDisplacement)
    {
      //Move chair to parent character.
      var pos = _chair.transform.position;
      float moveToX = _character.characterAnimation.root.position.x;
    
      pos.x = Mathf.MoveTowards(pos.x, moveToX, Time.deltaTime * 10f);
    
      _chair.transform.position = pos;
    
      // MoveTowards returns the exact target once within a step, so this equality is reached.
      // Parenting waits until entry has ended, and then the local x is zeroed under the root.
      if (pos.x == moveToX && !_characterEntering)
      {
        _correctingChairDisplacement = false;
        _chair.transform.parent = _character.characterAnimation.root;
      
        pos = _chair.transform.localPosition;
        pos.x = 0f;
        _chair.transform.localPosition = pos;
      }
    }
    

    // Volume is _vel times 6, clamped, so a _vel of 0.1 gives 0.6. Pitch runs from 1 up to 1.4.
    float soundVolume = Mathf.Clamp01(_vel * 6f);
    
    if (!Mathf.Approximately(soundVolume, 0f))
    {
      float soundPitch = 1f + Mathf.Clamp01(_vel) * (1f - 0.6f);
      _audioHub.PlayChairRolling(soundVolume, soundPitch);
    }
  }
}
