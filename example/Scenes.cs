// The scenes as the Unity player loads them, built from the game's own classes: build index 0 is
// the menu and 1 the salon, with the assets they use. The example and the tests load these scenes.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The character's entry clip, played as the Animator would: the root walks in to the seat and
/// sits, then isEntering goes off.
/// </summary>
public class EntryAnimation : MonoBehaviour
{
    /// <summary>
    /// The walk moves x from -3 at 0 s to 0 at 1.5 s, so x is -1.5 at 0.75 s; the sit eases y from
    /// 0 to -0.3 between 1.5 s and 2 s, and Evaluate holds the end keys outside those spans.
    /// </summary>
    public AnimationCurve walkX = AnimationCurve.Linear(0f, -3f, 1.5f, 0f);
    public AnimationCurve sitY = AnimationCurve.EaseInOut(1.5f, 0f, 2f, -0.3f);
    /// <summary>
    /// Seconds since this component's first Update, in scaled frame time.
    /// </summary>
    private float _time;

    void Update()
    {
        // Looked up each frame; the object needs a CharacterAnimation whose root is set, as
        // BuildCharacter provides.
        var characterAnimation = GetComponent<CharacterAnimation>();
        _time += Time.deltaTime;
        // Stays on for 0.1 s past the end of the sit at 2 s.
        characterAnimation.isEntering = _time < 2.1f;
        // Root is a child of the character, so the clip moves it relative to the character's own
        // origin.
        characterAnimation.root.localPosition = new Vector3(walkX.Evaluate(_time), sitY.Evaluate(_time), 0f);
    }
}

public static class Scenes
{
    public const float frameTime = 1f / 60f;
    public static readonly Vector2 debugButtonPoint = new Vector2(40f, 40f);

    /// <summary>
    /// Null until the first Load, which takes null as the sign that the assets still need building.
    /// </summary>
    public static GameObject[] characterPrefabs;
    /// <summary>
    /// These prefabs outlive scene loads, because their Assets root is kept by DontDestroyOnLoad.
    /// </summary>
    static DraggableCloth _clothPrefab;
    static GameObject _debugOverlayPrefab, _marketingPrefab;

    /// <summary>
    /// Loads the scene at the end of one frame, as SceneManager.LoadScene does.
    /// </summary>
    public static void Load(int sceneBuildIndex)
    {
        // Built once; later loads reuse the kept prefabs.
        if (characterPrefabs == null)
        {
            BuildAssets();
        }
        // Each array position is the build index that LoadScene names: 0 runs BuildMenu and 1 runs
        // BuildSalon, which MainMenuManager's LoadScene(1) relies on.
        Player.scenes = new Action[] { BuildMenu, BuildSalon };
        SceneManager.LoadScene(sceneBuildIndex);
        // The frame lets the load take effect before Load returns.
        Player.Frame(frameTime);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Player.Frame(frameTime);
        }
    }

    /// <summary>
    /// Press and release each get their own frame, so a tap costs two frames.
    /// </summary>
    public static void Tap(Vector2 point)
    {
        Player.Press(point);
        Player.Frame(frameTime);
        Player.Release(point);
        Player.Frame(frameTime);
    }

    /// <summary>
    /// A point on a row of the GUI, x01 across the screen.
    /// </summary>
    public static Vector2 Row(int row, float x01 = 0.5f)
    {
        // Screen y grows upward, so subtracting from the height counts rows from the top: row 3
        // sits at Screen.height - 3.5 × rowHeight, the middle of the fourth row.
        return new Vector2(x01 * Screen.width, Screen.height - (row + 0.5f) * GUILayout.rowHeight);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        // The parent is set before the local position because assigning transform.parent keeps the
        // world position; in the other order the offset would be measured from the world origin
        // instead of the parent.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f) where T : Component
    {
        return Make(name, parent, x, y, z).AddComponent<T>();
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static void BuildAssets()
    {
        var assets = Make("Assets");
        // The Assets root is inactive, so the prefab objects under it take no part in the scene's
        // updates, and DontDestroyOnLoad keeps them across loads.
        assets.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(assets);

        // BuildMenu's ConvertAll keeps this order, so the first prefab is choice 0 and the second
        // is choice 1.
        characterPrefabs = new[] { BuildCharacter("Mia", assets.transform), BuildCharacter("Leo", assets.transform) };

        _clothPrefab = Add<DraggableCloth>("DraggableCloth", assets.transform);
        _clothPrefab.jiggleBone = Make("JiggleBone", _clothPrefab.transform).transform;
        _clothPrefab.jiggleBone.gameObject.SetActive(false);
        // One entry per ClothType: casting 0 and 1 gives Shirt and Dress, and each gets an
        // inactive mesh child named after it, such as ShirtMesh.
        _clothPrefab.clothTypeToMeshData = new ClothTypeToMeshData[2];
        for (int i = 0; i < 2; i++)
        {
            var type = (ClothType)i;
            var meshRenderer = Add<MeshRenderer>(type + "Mesh", _clothPrefab.transform);
            meshRenderer.gameObject.SetActive(false);
            _clothPrefab.clothTypeToMeshData[i] = new ClothTypeToMeshData { clothType = type, meshRenderer = new[] { meshRenderer } };
        }

        _debugOverlayPrefab = Make("DebugOverlay", assets.transform);
        _marketingPrefab = Make("MarketingBanner", assets.transform);
    }

    static GameObject BuildCharacter(string name, Transform assets)
    {
        var character = Add<Character>(name, assets);
        character.characterAnimation = character.gameObject.AddComponent<CharacterAnimation>();
        character.characterAnimation.root = Make("Root", character.transform).transform;
        character.characterClothes = character.gameObject.AddComponent<CharacterClothes>();
        character.characterClothes.cloth = Make(name + "Dungarees", character.transform);
        // A 2-unit box at local height 1 spans x -1 to 1, y 0 to 2 and z -1 to 1 about an unscaled
        // character's origin; ClothOverDroppableArea tests an accessory's position against it.
        var droppableArea = Add<BoxCollider>("DroppableArea", character.transform, 0f, 1f);
        droppableArea.size = new Vector3(2f, 2f, 2f);
        character.characterClothes.droppableArea = droppableArea;
        character.gameObject.AddComponent<EntryAnimation>();
        return character.gameObject;
    }

    static CharacterToLoad CharacterChoice(GameObject prefab)
    {
        string name = prefab.name;
        // Every variation name begins with the prefab's name, and each animation's emotion has a
        // matching voice set, so EmotionToVoiceIndex maps Skip's Happy to set 0, with two voices,
        // and Stomp's Grumpy to set 1, with one.
        return new CharacterToLoad
        {
            characterPrefab = prefab,
            characterVariations = new CharacterVariations
            {
                hairVariations = new[] { new HairVariation { name = name + " Curly" }, new HairVariation { name = name + " Straight" } },
                animationVariations = new[]
                {
                    new AnimationVariation { name = name + " Skip", characterEmotionType = CharacterEmotionType.Happy },
                    new AnimationVariation { name = name + " Stomp", characterEmotionType = CharacterEmotionType.Grumpy }
                },
                voiceVariations = new VoiceVariations
                {
                    voiceSets = new[]
                    {
                        new VoiceSet { emotionType = CharacterEmotionType.Happy, voices = new[] { new VoiceVariation { name = name + " Giggle" }, new VoiceVariation { name = name + " Cheer" } } },
                        new VoiceSet { emotionType = CharacterEmotionType.Grumpy, voices = new[] { new VoiceVariation { name = name + " Huff" } } }
                    }
                }
            }
        };
    }

    static void BuildMenu()
    {
        var menu = Add<MainMenuManager>("MainMenu");
        menu.characterLoader = menu.gameObject.AddComponent<MainMenuCharacterLoader>();
        menu.characterLoader.characterVariationsToLoad = Array.ConvertAll(characterPrefabs, CharacterChoice);
        menu.guiManager = menu.gameObject.AddComponent<GUIManager>();
        // At z -10 with no rotation, the camera looks along +z toward the objects placed at z 0.
        menu.guiManager.guiCamera = Add<Camera>("GUICamera", null, 0f, 0f, -10f);

        // Screen corner: (40, 40) on screen is world (-6.15, -4.48) for the GUI camera.
        var debugButton = Add<BoxCollider>("DebugMenuButton", null, -6f, -4.5f);
        // Sized 1.5 on each side around its centre, the box spans x -6.75 to -5.25 and y -5.25 to
        // -3.75, which takes in the world point of the debug button tap.
        debugButton.size = new Vector3(1.5f, 1.5f, 1f);
        debugButton.gameObject.AddComponent<DebugMenuEnableButton>();

        Add<CharacterDebugLoader>("CharacterDebugLoader");
        var fpsCounter = Add<FPSCounter>("FPSCounter");
        fpsCounter.uiText = fpsCounter.gameObject.AddComponent<Text>();
        Add<VertGraphUpdater>("VertGraph");

        // The debug content lives on across scenes.
        var debugLoader = Add<DebugLoader>("DebugLoader");
        debugLoader.prefabsToLoad = new[] { _debugOverlayPrefab };
        debugLoader.marketingPrefabs = new[] { _marketingPrefab };
        // DontDestroyOnLoad acts only on root objects; Add leaves DebugLoader without a parent, so
        // it qualifies.
        UnityEngine.Object.DontDestroyOnLoad(debugLoader);

        var backgrounds = Add<BackgroundMeshPool>("Backgrounds");
        backgrounds.backgroundPrefab = Add<BackgroundMeshInfo>("Background", backgrounds.transform);
        // BackgroundMeshInfo fetches its MeshFilter and MeshRenderer with GetComponent, so the
        // prefab must carry both.
        backgrounds.backgroundPrefab.gameObject.AddComponent<MeshFilter>();
        backgrounds.backgroundPrefab.gameObject.AddComponent<MeshRenderer>();

        Add<MixpanelEventTracking>("Analytics");
    }

    static void BuildSalon()
    {
        // Game shares its object with the audio, curve, cloth, tool and station managers, while
        // the character manager and the station dragging get objects of their own.
        var game = Add<Game>("Game");
        var go = game.gameObject;
        game.characterManager = Add<CharacterManager>("Characters");

        game.audioManager = go.AddComponent<AudioManager>();
        game.audioManager.effectSource = go.AddComponent<AudioSource>();
        var audioHub = game.audioManager.audioHub = go.AddComponent<AudioHub>();
        audioHub.chairLowered = new SAEffect { clip = Clip("ChairLowered") };
        audioHub.chairRaised = new SAEffect { clip = Clip("ChairRaised") };
        audioHub.chairRolling = Add<AudioSource>("ChairRolling");
        audioHub.chairRolling.clip = Clip("ChairRolling");
        // Looped, so the rolling sound lasts until AudioHub.Update stops it in a frame without a
        // PlayChairRolling call.
        audioHub.chairRolling.loop = true;

        game.curveManager = go.AddComponent<AnimationCurveManager>();
        game.clothManager = go.AddComponent<ClothManager>();
        game.clothManager.draggableClothPrefab = _clothPrefab;
        game.clothManager.wooblyClothMaterial = new Material(null) { name = "WobblyCloth" };
        game.toolManager = go.AddComponent<ToolManager>();
        game.toolManager.selectedTool = Add<Tool>("Scissors");

        game.stationManager = go.AddComponent<StationManager>();
        game.stationManager.stationDragging = Add<StationDragging>("Stations");
        game.stationManager.stations = new Station[2];
        for (int i = 0; i < 2; i++)
        {
            var type = (StationType)i;
            // Station i is StationType i and sits at x = 10i under Stations: the first at 0, the
            // second at 10.
            var station = game.stationManager.stations[i] = Add<Station>(type.ToString(), game.stationManager.stationDragging.transform, i * 10f);
            station.type = type;
        }

        var clock = Add<Clock>("Clock", null, 4f, 3f);
        clock.secondsCurve = AnimationCurve.EaseInOut(0f, 0f, 0.25f, 1f);
        clock.minutesCurve = AnimationCurve.EaseInOut(0f, 0f, 0.5f, 1f);
        clock.hoursTrans = Make("HourHand", clock.transform).transform;
        clock.minutesTrans = Make("MinuteHand", clock.transform).transform;
        clock.secondsTrans = Make("SecondHand", clock.transform).transform;

        var chair = Add<Chair>("Chair");
        chair._chair = Make("Seat", chair.transform).transform;

        // Starts at (3, -2, 0), the same point the example's cloth drag starts from.
        var accessory = Add<ClothAccessory>("ShirtAccessory", null, 3f, -2f);
        accessory.clothMaterial = new Material(null) { name = "Shirt", mainTexture = new Texture2D(1, 1) { name = "ShirtPattern" } };

        var hair = Add<HairRenderer>("Hair", null, 0f, 1.5f);
        hair.gameObject.AddComponent<MeshFilter>().mesh = new Mesh();
        hair.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(null) { name = "Hair" };
        for (int i = 0; i < 2; i++)
        {
            // HairRenderer.Awake gives each CustomLineRenderer child its buffer offsets by child
            // order.
            Add<CustomLineRenderer>("Strand" + i, hair.transform).width = 0.05f;
        }

        Add<HairTweaking>("HairTweaking");
        Add<MixpanelEventTracking>("Analytics");
    }
}
