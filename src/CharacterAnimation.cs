using UnityEngine;

/// <summary>
/// The entry animation's clip moves root and keeps isEntering set while it plays.
/// </summary>
public class CharacterAnimation : MonoBehaviour
{
    public bool isEntering;
    public Transform root;
}
