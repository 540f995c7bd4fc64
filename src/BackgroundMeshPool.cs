/*
 * Keeps a ring of ten inactive copies of the background prefab and sends Show, Hide and mesh loads
 * to whichever copy is current. Setup must run first: it clones the prefab under the same parent,
 * disables the template and enters the first mesh. Each Load makes the current copy leave, moves
 * to the next copy and enters the new mesh there.
 */
using UnityEngine;

public class BackgroundMeshPool : MonoBehaviour
{
  public BackgroundMeshInfo backgroundPrefab;

  private BackgroundMeshInfo[] _backgroundGUIMeshPool;
  private int _backgroundIndex = 0;
  
	// Use this for initialization
  public void Setup(Mesh backgroundMesh)
  {
    //Pool the background meshes, this allows for 10 screens to be loaded ahead of time
    _backgroundGUIMeshPool = new BackgroundMeshInfo[10];

    for (int i = 0; i < _backgroundGUIMeshPool.Length; i++)
    {
      var backgroundMeshInfo = Instantiate(backgroundPrefab, backgroundPrefab.transform.position, backgroundPrefab.transform.rotation);
      backgroundMeshInfo.transform.parent = backgroundPrefab.transform.parent;
      backgroundMeshInfo.gameObject.SetActive(false);
      _backgroundGUIMeshPool[i] = backgroundMeshInfo;
    }

    backgroundPrefab.gameObject.SetActive(false);
    _backgroundGUIMeshPool[_backgroundIndex].Enter(backgroundMesh);
  }

  public void Show()
  {
    _backgroundGUIMeshPool[_backgroundIndex].Show();
  }

  public void Hide()
  {
    _backgroundGUIMeshPool[_backgroundIndex].Hide();
  }

  public void Load(Mesh backgroundMesh)
  {
    _backgroundGUIMeshPool[_backgroundIndex].Leave();

    // After index 9 the index wraps to 0, so a copy is reused only after nine later loads.
    _backgroundIndex = (_backgroundIndex + 1) % _backgroundGUIMeshPool.Length;
    _backgroundGUIMeshPool[_backgroundIndex].Enter(backgroundMesh);
  }
}
