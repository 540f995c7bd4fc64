/*
 * Keeps one static instance, set by the latest Awake, behind the static ToggleDebugContent and
 * Show. The first toggle creates instances of both prefab arrays as children of this object. Later
 * toggles only flip the debug instances' active state, while the marketing instances stay as
 * created and are not tracked.
 */
using UnityEngine;

/// <summary>
/// Instantiates the debug prefabs and toggles their visibility
/// </summary>
public class DebugLoader : MonoBehaviour
{
    public GameObject[] prefabsToLoad;
    public GameObject[] marketingPrefabs;

    private bool _started;
    private bool _instantiated;
    private bool _waitingForStaleTouch = true;
    private static DebugLoader _instance;
    private GameObject[] _prefabInstances;
    private bool _show;

    /// <summary>
    /// Reads the instance set in Awake, so a DebugLoader must have woken first.
    /// </summary>
    public static bool Show { get { return _instance._show; } }

    void Awake()
    {
        if (DebugLoader._instance != null && DebugLoader._instance != this)
        {
            Debug.LogErrorFormat("More than one DebugLoader instance!");
        }

        _instance = this;
    }

    public static void ToggleDebugContent()
    {
        _instance.ToggleDebugContentPrivate();
    }

    void InstantiateMarketingPrefabs()
    {
        for (int i = 0; i < marketingPrefabs.Length; i++)
        {
            InstantiateAndParent(marketingPrefabs[i]);
        }
    }

    void ToggleDebugContentPrivate()
    {
        if (!_instantiated)
        {
            _instantiated = true;
            InstantiateDebugObjects();
            InstantiateMarketingPrefabs();
        }

        // _show starts false, so the first toggle both creates the objects and shows them, and the
        // second hides them.
        _show = !_show;
        for (int i = 0; i < _prefabInstances.Length; i++)
        {
            _prefabInstances[i].SetActive(_show);
        }
    }

    void InstantiateDebugObjects()
    {
        _prefabInstances = new GameObject[prefabsToLoad.Length];
        for (int i = 0; i < prefabsToLoad.Length; i++)
        {
            _prefabInstances[i] = InstantiateAndParent(prefabsToLoad[i]);
        }
    }

    GameObject InstantiateAndParent(GameObject prefab)
    {
        var instance = Instantiate(prefab);
        instance.transform.parent = this.transform;

        return instance;
    }
}
