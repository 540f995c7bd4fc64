/*
 * The menu stores the chosen prefab and variation in the static fields before loading the salon;
 * because statics outlive the scene load, LoadCharacter, called from Game's Awake, clones the
 * prefab under this object and copies the three variations onto the clone. Both statics must be
 * set first, or LoadCharacter throws.
 */
using UnityEngine;

public class CharacterVariation
{
    public HairVariation hairVariation;
    public AnimationVariation animationVariation;
    public VoiceVariation voiceVariation;
}

/// <summary>
/// Makes the character that the menu chose, under itself, with the chosen variation.
/// </summary>
public class CharacterManager : MonoBehaviour
{
    public static GameObject characterToLoadPrefab;
    public static CharacterVariation characterVariationToLoad;

    public Character characterInstance;

    public void LoadCharacter()
    {
        characterInstance = Utils.InstantiateAndParent(characterToLoadPrefab.GetComponent<Character>(), transform);
        characterInstance.hairVariation = characterVariationToLoad.hairVariation;
        characterInstance.voiceVariation = characterVariationToLoad.voiceVariation;
        characterInstance.animationVariation = characterVariationToLoad.animationVariation;
    }
}
