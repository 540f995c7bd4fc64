/*
 * Holds a reference to the tool currently selected.
 */
using UnityEngine;

public class ToolManager : MonoBehaviour
{
    public Tool selectedTool;
}
