/*
 * Gives out the character's cloth object and tests whether an accessory's position lies inside the
 * world bounds of the droppable collider.
 */
using UnityEngine;

public class CharacterClothes : MonoBehaviour
{
    public GameObject cloth;
    public Collider droppableArea;

    public GameObject GetCloth()
    {
        return cloth;
    }

    public bool ClothOverDroppableArea(ClothAccessory accessory)
    {
        return droppableArea.bounds.Contains(accessory.transform.position);
    }
}
