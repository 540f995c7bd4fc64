using UnityEngine;

/// <summary>
/// The vertex graph overlay, switched by the debug menu button.
/// </summary>
public class VertGraphUpdater : MonoBehaviour
{
    public static bool active = true;
}
