/*
 * Turns three clock hands about their local x axis from the system's local time. The second and
 * minute hands animate: when the value changes, the current rotation and time are stored, and the
 * hand slerps toward the new angle along a curve evaluated on elapsed seconds. The hour hand is
 * set directly from fractional hours every frame.
 */
using UnityEngine;

public class Clock : MonoBehaviour {

    /// <summary>
    /// Each hour is 30 degrees, and each minute or second is 6 degrees.
    /// </summary>
    const float hoursToDegrees = 360f / 12f, minutesToDegrees = 360f / 60f, secondsToDegrees = 360f / 60f;
    public AnimationCurve secondsCurve;
    public AnimationCurve minutesCurve;

    float _secondsAnimationTime;
    Quaternion _secondsStartRotation;
    Quaternion _secondsEndRotation;

    float _minutesAnimationTime;
    Quaternion _minutesStartRotation;
    Quaternion _minutesEndRotation;

    /// <summary>
    /// -1 matches no real value, so the first Update starts both animations.
    /// </summary>
    int _secondsAmount = -1;
    int _minutesAmount = -1;

    public Transform hoursTrans, minutesTrans, secondsTrans;

    public void Update () {
        var date = System.DateTime.Now;

        //seconds
        int seconds = date.Second;
        if (seconds != _secondsAmount)
        {
            _secondsAnimationTime = Time.time;
            _secondsStartRotation = secondsTrans.localRotation;
            _secondsEndRotation = Quaternion.Euler(-seconds * secondsToDegrees, 0, 0);

            _secondsAmount = seconds;
        }

        var secondsValue = Time.time - _secondsAnimationTime;
        // SlerpUnclamped lets curve values above 1 overshoot. Slerp takes the short way, so going
        // from 59 to 0 turns the hand 6 degrees forward.
        secondsTrans.localRotation = Quaternion.SlerpUnclamped(_secondsStartRotation, _secondsEndRotation, secondsCurve.Evaluate(secondsValue));

        //minutes
        int minutes = date.Minute;
        if (minutes != _minutesAmount)
        {
            _minutesAnimationTime = Time.time;
            _minutesStartRotation = minutesTrans.localRotation;
            _minutesEndRotation = Quaternion.Euler(-minutes * minutesToDegrees, 0, 0);

            _minutesAmount = minutes;
        }

        var minutesValue = Time.time - _minutesAnimationTime;
        minutesTrans.localRotation = Quaternion.SlerpUnclamped(_minutesStartRotation, _minutesEndRotation, minutesCurve.Evaluate(minutesValue));

        //hours
        var timeOfDay = System.DateTime.Now.TimeOfDay;
        // TotalHours is fractional. For example, 14:30 gives 14.5 × 30 = 435 degrees, which is the
        // same as 75 degrees.
        hoursTrans.localRotation = Quaternion.Euler(-(float)timeOfDay.TotalHours * hoursToDegrees, 0, 0);
    }
}
