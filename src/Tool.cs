/*
 * Marks an object with the kind of tool it is.
 */
using UnityEngine;

public enum ToolType
{
    Scissors,
    Comb,
    Shower
}

public class Tool : MonoBehaviour
{
    public ToolType type;
}
