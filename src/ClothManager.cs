/*
 * Spawns a DraggableCloth for a ClothAccessory under the transform given to Init and destroys it
 * on request; Init records that transform only while the application is playing.
 */
using UnityEngine;

public class ClothManager : MonoBehaviour
{
    public DraggableCloth draggableClothPrefab;
    public Material wooblyClothMaterial;

    Transform _trans;
    public Vector4 innertiaScale = Vector4.one;
    
    public void Init(Transform trans)
    {
        if (Application.isPlaying)
        {
            _trans = trans;
        }
    }

    public GameObject GetClothGOFromClothAccessory(ClothAccessory cloth)
    {
        var go = Utils.InstantiateAndParent(draggableClothPrefab, _trans);
        go.Setup(cloth);
        return go.gameObject;
    }

    public void FreeClothGO(GameObject clothGO)
    {
        Destroy(clothGO);
    }
}
