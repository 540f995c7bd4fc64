/*
 * Turns the left mouse button into touches and, each Update, hands one shared touch list to each
 * registered delegate, lowest priority value first, so tool delegates run before station ones. A
 * press adds a Press touch, later frames set it to Move or Release, and every touch takes the
 * mouse position. A released touch is cleared at the start of the next frame, so delegates see
 * Release for one frame. FilterTouch finds a touch by its state and Used flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum STTouchState
{
    Press,
    Move,
    Release
}

public enum STTouchPriority
{
    tool,
    station
}

public class STTouch
{
    public Vector2 position;
    public STTouchState State;
    public bool Used;

    public Ray ToRay(Camera camera)
    {
        return camera.ScreenPointToRay(position);
    }
}

/// <summary>
/// The mouse as one touch, handed each frame to the touch delegates in priority order.
/// </summary>
public class SimplyTouch : SingleBehaviour<SimplyTouch>
{
    private class TouchDelegate
    {
        public STTouchPriority priority;
        public Action<List<STTouch>> onTouch;
    }

    public bool IsRunning { get; private set; } = true;

    private readonly List<STTouch> _touches = new List<STTouch>();
    private readonly List<TouchDelegate> _touchDelegates = new List<TouchDelegate>();

    public void Deactivate()
    {
        IsRunning = false;
        _touches.Clear();
    }

    public void Reactivate()
    {
        IsRunning = true;
    }

    public void AddTouchDelegate(Action<List<STTouch>> onTouch, STTouchPriority priority)
    {
        // FindLastIndex plus one inserts after every delegate of equal or lower priority, so
        // same-priority delegates keep registration order: with [tool, station], a new tool goes
        // to index 1, and with nothing lower it goes to index 0.
        int index = _touchDelegates.FindLastIndex(touchDelegate => touchDelegate.priority <= priority) + 1;
        _touchDelegates.Insert(index, new TouchDelegate { priority = priority, onTouch = onTouch });
    }

    /// <summary>
    /// The first current touch in that state and use, or null.
    /// </summary>
    public static STTouch FilterTouch(STTouchState state, bool used)
    {
        return Instance._touches.Find(touch => touch.State == state && touch.Used == used);
    }

    void Update()
    {
        if (!IsRunning)
        {
            return;
        }

        if (_touches.Count > 0 && _touches[0].State == STTouchState.Release)
        {
            _touches.Clear();
        }

        // A release or hold with no touch, as after Deactivate cleared one mid-press, changes
        // nothing.
        if (Input.GetMouseButtonDown(0))
        {
            _touches.Add(new STTouch { State = STTouchState.Press });
        }
        else if (Input.GetMouseButtonUp(0) && _touches.Count > 0)
        {
            _touches[0].State = STTouchState.Release;
        }
        else if (Input.GetMouseButton(0) && _touches.Count > 0)
        {
            _touches[0].State = STTouchState.Move;
        }

        foreach (var touch in _touches)
        {
            touch.position = Input.mousePosition;
        }

        // Skips the delegates of destroyed behaviours.
        foreach (var touchDelegate in _touchDelegates.ToArray())
        {
            // A delegate whose target is not a Unity object, such as a static method, is always
            // called.
            if (!(touchDelegate.onTouch.Target is UnityEngine.Object owner) || owner)
            {
                touchDelegate.onTouch(_touches);
            }
        }
    }
}
