/*
 * Describes what the menu can load: each entry pairs a character prefab with its hair, animation
 * and voice choices. Voices are grouped by emotion, and EmotionToVoiceIndex returns the position
 * of the first set with the given emotion, or -1 when none has it, so an animation's emotion can
 * select its voices. The Has checks report a non-empty array and need non-null arrays.
 */
using System;
using UnityEngine;

public enum CharacterEmotionType
{
    Happy,
    Grumpy
}

[Serializable]
public class HairVariation
{
    public string name;
}

[Serializable]
public class VoiceVariation
{
    public string name;
}

[Serializable]
public class AnimationVariation
{
    public string name;
    public CharacterEmotionType characterEmotionType;
}

[Serializable]
public class VoiceSet
{
    public CharacterEmotionType emotionType;
    public VoiceVariation[] voices;
}

[Serializable]
public class VoiceVariations
{
    public VoiceSet[] voiceSets;

    public int EmotionToVoiceIndex(CharacterEmotionType emotion)
    {
        return Array.FindIndex(voiceSets, voiceSet => voiceSet.emotionType == emotion);
    }
}

[Serializable]
public class CharacterVariations
{
    public HairVariation[] hairVariations;
    public AnimationVariation[] animationVariations;
    public VoiceVariations voiceVariations;

    public bool HasHairVariations()
    {
        return hairVariations.Length > 0;
    }

    public bool HasAnimationVariations()
    {
        return animationVariations.Length > 0;
    }
}

[Serializable]
public class CharacterToLoad
{
    public GameObject characterPrefab;
    public CharacterVariations characterVariations;
}

public class MainMenuCharacterLoader : MonoBehaviour
{
    public CharacterToLoad[] characterVariationsToLoad;
}
