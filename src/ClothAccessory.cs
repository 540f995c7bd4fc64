using UnityEngine;

public enum ClothType
{
    Shirt,
    Dress
}

/// <summary>
/// A cloth in the clothes box; its draggable cloth comes from the game's cloth manager.
/// </summary>
public class ClothAccessory : MonoBehaviour
{
    public ClothType clothType;
    public Material clothMaterial;

    // Set by the clothes box's drag.
    public bool insideBox = true;
    public bool falling;
    public bool validDrag;
    public bool animatingAttachmentToBody;
    public float attachmentAnimationLerp;

    private GameObject _clothGO;

    void Start()
    {
        _clothGO = Game.Instance.clothManager.GetClothGOFromClothAccessory(this);
    }

    void OnDestroy()
    {
        Game.Instance.clothManager.FreeClothGO(_clothGO);
    }
}
