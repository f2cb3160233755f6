using UnityEngine;

/// <summary>
/// Base for managers that live through the whole game. Each T has one shared instance, found in the
/// scene or created on a new object, and it is kept across scene loads.
/// </summary>
public class ISSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so it is found or created again.
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));

                if (_instance == null)
                {
                    GameObject singleton = new GameObject("[" + typeof(T) + "]");
                    _instance = singleton.AddComponent<T>();
                }

                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    // A manager placed in a scene is the shared one from its start, when there is none yet.
    void Awake()
    {
        if (_instance == null)
        {
            _instance = (T)(MonoBehaviour)this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
