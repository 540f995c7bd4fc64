using UnityEngine;

/// <summary>
/// A behaviour that the scene's root sets up, in its Start, once every object has had Awake.
/// </summary>
public abstract class MasterBehaviour : MonoBehaviour
{
    public Transform trans { get { return transform; } }

    public abstract void Setup();
}
