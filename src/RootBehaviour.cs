using UnityEngine;

/// <summary>
/// The scene's root: Instance is set in Awake, and Start sets up every MasterBehaviour of the scene.
/// </summary>
public class RootBehaviour<T> : MonoBehaviour where T : RootBehaviour<T>
{
    public static T Instance;

    protected virtual void Awake()
    {
        Instance = (T)this;
    }

    protected virtual void Start()
    {
        foreach (var masterBehaviour in FindObjectsOfType<MasterBehaviour>())
        {
            masterBehaviour.Setup();
        }
    }
}
