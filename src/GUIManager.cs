/*
 * Holds the menu's GUI camera for other components to reach.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
    public Camera guiCamera;
}
