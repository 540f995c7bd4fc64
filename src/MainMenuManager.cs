/*
 * Menu root: TransitionToSalon passes the chosen prefab and variation to CharacterManager's
 * statics, logs the choice, records the menu's level as the previous one and loads build index 1,
 * the salon.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : RootBehaviour<MainMenuManager>
{
    public MainMenuCharacterLoader characterLoader;
    public GUIManager guiManager;

    public void TransitionToSalon(GameObject characterPrefab, CharacterVariation characterVariation)
    {
        CharacterManager.characterToLoadPrefab = characterPrefab;
        CharacterManager.characterVariationToLoad = characterVariation;
        MixpanelEventTracking.LogCharacterSelected();
        SharedGameState.previousLoadedLevel = Application.loadedLevel;
        SceneManager.LoadScene(1);
    }
}
