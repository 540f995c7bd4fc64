/*
 * While a tweaker exists and ParameterTweaker.enabled is set, paints the current character's hair,
 * voice and animation variation names each frame, plus its cloth name or NullCloth, between
 * separator lines. The character is captured once in Start, so a character instance created later
 * is not shown.
 */
using UnityEngine;

public class HairTweaking : MonoBehaviour
{
    Character _character;

    ParameterTweaker _tweaker;

    // Use this for initialization
    void Start()
    {
        var game = RootBehaviour<Game>.Instance;

        _character = game.characterManager.characterInstance;
        _tweaker = SingleBehaviour<ParameterTweaker>.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (_tweaker != null && ParameterTweaker.enabled)
        {
            _tweaker.PaintHeader("==========================");
            _tweaker.PaintHeader("Character Info:");
            _tweaker.PaintHeader(_character.hairVariation.name);
            _tweaker.PaintHeader(_character.voiceVariation.name);
            _tweaker.PaintHeader(_character.animationVariation.name);
            _tweaker.PaintHeader(_character.characterClothes.GetCloth() != null ? _character.characterClothes.GetCloth().name : "NullCloth");
            _tweaker.PaintHeader("===========================");
        }
    }
}
