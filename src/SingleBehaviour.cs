using UnityEngine;

/// <summary>
/// One T a scene: the scene's own, else one made on a new GameObject.
/// </summary>
public class SingleBehaviour<T> : MonoBehaviour where T : SingleBehaviour<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            if (_instance == null)
            {
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }
}
