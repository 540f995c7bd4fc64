using UnityEngine;

/// <summary>
/// Root of the salon scene: holds its managers, and makes the character before the Setups run.
/// </summary>
public class Game : RootBehaviour<Game>
{
    public StationManager stationManager;
    public CharacterManager characterManager;
    public AudioManager audioManager;
    public AnimationCurveManager curveManager;
    public ClothManager clothManager;
    public ToolManager toolManager;

    public static float time { get { return Time.time; } }
    public static float deltaTime { get { return Time.deltaTime; } }

    protected override void Awake()
    {
        base.Awake();
        characterManager.LoadCharacter();
        clothManager.Init(transform);
    }
}
