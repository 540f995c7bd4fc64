/*
 * Curves shared through the Game's curveManager: the braid remap and the chair move are straight
 * lines from 0 to 1, while the chair and cloth curves ease in and out, and cloth scale rises only
 * to 0.2.
 */
using UnityEngine;

public class AnimationCurveManager : SingleBehaviour<AnimationCurveManager>
{
    public AnimationCurve braidUVRemap = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public AnimationCurve lowerChair = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    public AnimationCurve raiseChair = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    public AnimationCurve moveChair = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public AnimationCurve clothPlaceRotationCurve = AnimationCurve.EaseInOut(0f, 0f, 0.3f, 1f);
    public AnimationCurve clothOnCharacterScaleCurve = AnimationCurve.EaseInOut(0f, 0f, 0.5f, 0.2f);
}
