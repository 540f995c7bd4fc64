/*
 * One background screen: Enter swaps in a mesh and activates the object, Leave deactivates it, and
 * Show and Hide only toggle its renderer.
 */
using UnityEngine;

public class BackgroundMeshInfo : MonoBehaviour
{
    public void Enter(Mesh mesh)
    {
        GetComponent<MeshFilter>().mesh = mesh;
        gameObject.SetActive(true);
    }

    public void Leave()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        GetComponent<MeshRenderer>().enabled = true;
    }

    public void Hide()
    {
        GetComponent<MeshRenderer>().enabled = false;
    }
}
