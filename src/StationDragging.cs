using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A touch drag moves the strip of stations, one screen width a station; dragging left brings the
/// next one in. After release the strip eases back onto the nearest station.
/// </summary>
public class StationDragging : MonoBehaviour
{
    public float stationWidth = 10f;
    // How far the strip moved this frame, in world units.
    public float velocity;

    private StationManager _stationManager;
    private STTouch _touch;
    private float _touchStartX;
    private float _offsetAtTouch;
    private float _offset;
    private float _previousOffset;

    void Start()
    {
        _stationManager = Game.Instance.stationManager;
        SingleBehaviour<SimplyTouch>.Instance.AddTouchDelegate(OnTouch, STTouchPriority.station);
    }

    void OnTouch(List<STTouch> touches)
    {
        if (_touch == null)
        {
            _touch = SimplyTouch.FilterTouch(STTouchState.Press, false);
            if (_touch != null)
            {
                _touchStartX = _touch.position.x;
                _offsetAtTouch = _offset;
            }
        }
        else if (_touch.State == STTouchState.Release)
        {
            _touch = null;
        }
        else
        {
            float maxOffset = (_stationManager.stations.Length - 1) * stationWidth;
            _offset = Mathf.Clamp(_offsetAtTouch + (_touchStartX - _touch.position.x) / Screen.width * stationWidth, 0f, maxOffset);
        }
    }

    public bool IsDragging()
    {
        return _touch != null;
    }

    int NearestStationIndex()
    {
        return Mathf.RoundToInt(_offset / stationWidth);
    }

    /// <summary>
    /// 1 with the current station fully in place, 0.5 half-way to the next.
    /// </summary>
    public float GetStationRelativePosition()
    {
        return 1f - Mathf.Abs(_offset / stationWidth - NearestStationIndex());
    }

    void Update()
    {
        if (!IsDragging())
        {
            float target = NearestStationIndex() * stationWidth;
            _offset = Mathf.MoveTowards(Mathf.Lerp(_offset, target, Time.deltaTime * 8f), target, Time.deltaTime);
        }
    }

    void LateUpdate()
    {
        velocity = Mathf.Abs(_offset - _previousOffset);
        _previousOffset = _offset;

        var position = transform.localPosition;
        position.x = -_offset;
        transform.localPosition = position;
        _stationManager.station = _stationManager.stations[NearestStationIndex()];
    }
}
