/*
 * Marks a scene object with the kind of station it is.
 */
using UnityEngine;

public enum StationType
{
    Cut,
    Shower
}

public class Station : MonoBehaviour
{
    public StationType type;
}
