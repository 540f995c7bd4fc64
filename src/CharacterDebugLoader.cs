/*
 * Drives a debug panel in the parameter tweaker that picks a character, hair, animation and voice
 * variation from the main menu character loader's list. When the Load toggle flips, it builds a
 * CharacterVariation from those picks and asks the main menu manager to move to the salon. Start
 * caches the manager and loader, and it must run before Update, since every paint reads the
 * loader's characterVariationsToLoad. The index fields point into that list and its nested arrays,
 * and each Max field holds the matching array length, which is passed to the tweaker as the upper
 * bound. The voice set follows the emotion type of the selected animation instead of being picked
 * on the panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TelvelixGrowTool;

public class CharacterDebugLoader : MonoBehaviour
{
    /// <summary>
    /// Index into characterVariationsToLoad; it starts at 0, so Start sets up the first character.
    /// </summary>
    private int _characterIndex;
    private int _hairVariationIndex;
    private int _characterAnimationIndex;
    /// <summary>
    /// Index into the voice sets, derived from the selected animation's emotion through
    /// EmotionToVoiceIndex.
    /// </summary>
    private int _voiceEmotionTypeIndex;
    private int _voiceVariationIndex;

    private int _characterIndexMax;
    private int _hairVariationIndexMax;
    private int _characterAnimationIndexMax;
    private int _voiceVariationIndexMax;

    private bool _loadSalon;

    MainMenuManager _mainMenuManager;
    MainMenuCharacterLoader _mainMenuCharacterLoader;
    // Use this for initialization
    void Start()
    {
        _mainMenuManager = RootBehaviour<MainMenuManager>.Instance;
        _mainMenuCharacterLoader = _mainMenuManager.characterLoader;
        SetIndexes(_characterIndex);
    }

    void Update()
    {
        // SimplyTouch is suspended while the tweaker panel is showing and resumed once it hides;
        // while hidden, the method returns without painting anything.
        if (SingleBehaviour<ParameterTweaker>.Instance.showing)
        {
            if (SingleBehaviour<SimplyTouch>.Instance.IsRunning)
            {
                SingleBehaviour<SimplyTouch>.Instance.Deactivate();
            }
        }
        else
        {
            if (!SingleBehaviour<SimplyTouch>.Instance.IsRunning)
            {
                SingleBehaviour<SimplyTouch>.Instance.Reactivate();
            }
            return;
        }

        SingleBehaviour<ParameterTweaker>.Instance.PaintHeader("Debug Load Character");

        int newValue = SingleBehaviour<ParameterTweaker>.Instance.PaintParameter("Character", "Char: " + _characterIndex.ToString() + " " + _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterPrefab.name, _characterIndex, _characterIndexMax);
        // A new character resets every other index and clears the tweaker's parameters, so the
        // method returns at once instead of painting rows with indexes left from the previous
        // character.
        if (newValue != _characterIndex)
        {
            SetIndexes(newValue);
            return;
        }

        // The hair row appears only when the character has hair variations, the same check
        // SetIndexes uses before setting the hair bound.
        if (_mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.HasHairVariations())
        {
            _hairVariationIndex = SingleBehaviour<ParameterTweaker>.Instance.PaintParameter("HairVariation", "Hair: " + _hairVariationIndex.ToString() + " " + _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.hairVariations[_hairVariationIndex].name, _hairVariationIndex, _hairVariationIndexMax);
        }

        if (_mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.HasAnimationVariations())
        {
            int newAnimationIndex = SingleBehaviour<ParameterTweaker>.Instance.PaintParameter("AnimationVariation", "Anim: " + _characterAnimationIndex.ToString() + " " + _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.animationVariations[_characterAnimationIndex].name, _characterAnimationIndex, _characterAnimationIndexMax);
            // A new animation brings a new emotion and so possibly a different voice set, so the
            // voice index returns to 0 and its bound becomes that set's length; e.g. an emotion
            // mapped to a set holding 4 voices gives a bound of 4.
            if (newAnimationIndex != _characterAnimationIndex)
            {
                _characterAnimationIndex = newAnimationIndex;

                //rebuild VoiceIndex
                CharacterEmotionType emotionType = _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.animationVariations[_characterAnimationIndex].characterEmotionType;

                _voiceEmotionTypeIndex = _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.voiceVariations.EmotionToVoiceIndex(emotionType);
                _voiceVariationIndex = 0;
                _voiceVariationIndexMax = _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.voiceVariations.voiceSets[_voiceEmotionTypeIndex].voices.Length;
            }
        }

        _voiceVariationIndex = SingleBehaviour<ParameterTweaker>.Instance.PaintParameter("VoiceVariation", "Voice: " + _voiceVariationIndex.ToString() + " " + _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.voiceVariations.voiceSets[_voiceEmotionTypeIndex].voices[_voiceVariationIndex].name, _voiceVariationIndex, _voiceVariationIndexMax);

        var newLoadSalon = SingleBehaviour<ParameterTweaker>.Instance.PaintParameter("Load", _loadSalon);
        // Any flip of the toggle, on or off, starts the load: the GUI is hidden and the chosen
        // prefab and variation are handed to TransitionToSalon.
        if (newLoadSalon != _loadSalon)
        {
            Facade.HideGUI(false);
            _loadSalon = newLoadSalon;

            CharacterVariation characterVariation = new CharacterVariation();
            characterVariation.animationVariation = _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.animationVariations[_characterAnimationIndex];
            characterVariation.hairVariation = _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.hairVariations[_hairVariationIndex];
            characterVariation.voiceVariation = _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.voiceVariations.voiceSets[_voiceEmotionTypeIndex].voices[_voiceVariationIndex];
            _mainMenuManager.TransitionToSalon(_mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterPrefab, characterVariation);
        }
    }

    /// <summary>
    /// Resets all selections for a new character: it clears the tweaker so old rows disappear and
    /// sets each bound from an array length, e.g. a list of 3 characters gives _characterIndexMax
    /// 3.
    /// </summary>
    void SetIndexes(int newCharacterIndex)
    {
        SingleBehaviour<ParameterTweaker>.Instance.ClearParameters();
        _characterIndex = newCharacterIndex;
        _characterIndexMax = _mainMenuCharacterLoader.characterVariationsToLoad.Length;

        //Variations
        _hairVariationIndex = 0;
        // The hair and animation bounds change only when the character has those variations.
        if (_mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.HasHairVariations())
        {
            _hairVariationIndexMax = _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.hairVariations.Length;
        }

        //animations
        _characterAnimationIndex = 0;
        if (_mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.HasAnimationVariations())
        {
            _characterAnimationIndexMax = _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.animationVariations.Length;
        }


        // The first animation's emotion picks the starting voice set, the same rebuild that Update
        // does when the animation changes.
        CharacterEmotionType emotionType = _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.animationVariations[_characterAnimationIndex].characterEmotionType;

        _voiceEmotionTypeIndex = _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.voiceVariations.EmotionToVoiceIndex(emotionType);
        _voiceVariationIndex = 0;

        _voiceVariationIndexMax = _mainMenuCharacterLoader.characterVariationsToLoad[_characterIndex].characterVariations.voiceVariations.voiceSets[_voiceEmotionTypeIndex].voices.Length;
    }
}
