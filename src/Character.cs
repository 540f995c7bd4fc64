/*
 * Ties a character to its animation, clothes and chosen variations, and in each LateUpdate, after
 * the frame's Updates, hands control to the chair's LateTick once a chair is registered.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    public Chair chair;
    public CharacterAnimation characterAnimation;
    public CharacterClothes characterClothes;
    public HairVariation hairVariation;
    public VoiceVariation voiceVariation;
    public AnimationVariation animationVariation;

    void LateUpdate()
    {
        // The chair registers itself in its Setup.
        if (chair != null)
        {
            chair.LateTick();
        }
    }
}
