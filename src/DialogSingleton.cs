/*
 * Finds or creates one shared instance of T, either from the scene or by instantiating a prefab
 * from Resources. It shows and hides that instance's dialog panel with DOTween scale animations.
 * Show places the object under the first Canvas found, activates it and pops the dialog in. Hide
 * shrinks the dialog out; once the tween completes, it deactivates the object, moves it to the
 * scene root and marks it to survive scene loads. HideImmediately does the same at once.
 * Subclasses override Init to fill the dialog before each Show.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;
 
public class DialogSingleton<T> : MonoBehaviour where T  : MonoBehaviour
{
    private static T _instance;
    [SerializeField]
    private RectTransform dialog;

    private const float Value = 1.1f;
    private const float Time = 0.3f;
    private const float Delay = 0f;
    // 用于锁定执行线程代码
    private static object _lock = new object();
    /// <summary>
    /// Set by OnApplicationQuit; after that, Instance only hands back the cached value and never
    /// searches or instantiates.
    /// </summary>
    private static bool _applicationIsQuitting = false;
    
    public static T Instance
    {
        get
        {
            // Once the application quits, the getter stops searching and creating and returns only
            // the cached reference.
            if (_applicationIsQuitting)
            {
                Debug.LogWarning("[Singleton] Instance '" + typeof(T) +
                    "' already destroyed on application quit." +
                    " Won't create again - returning null.");
                return _instance;
            }
 
            lock(_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));
 
                    // With more than one T in the scene, the first one found stays cached and is
                    // returned.
                    if ( FindObjectsOfType(typeof(T)).Length > 1 )
                    {
                        Debug.LogError("[Singleton] Something went really wrong " +
                            " - there should never be more than 1 singleton!" +
                            " Reopening the scene might fix it.");
                        return _instance;
                    }
 
                    if (_instance == null)
                    {
                        GameObject go = null;
                        GameObject singleton = null;

                        // The prefab must sit in a Resources folder under the name
                        // typeof(T).ToString() gives, and it must carry a T component on its root
                        // object.
                        go = Resources.Load(typeof(T).ToString(), typeof(GameObject)) as GameObject;
                        if (go != null)
                        {
                            singleton = Instantiate(go);
                            _instance  = singleton.GetComponent<T>();
                        }
                        else
                        {
                            Debug.LogError("Singleton prefab not found in resource folder!");
                            return null;
                        }
                        singleton.name = "[" + typeof(T) + "]";
                    } else {
                        Debug.Log("[Singleton] Using instance already created: " +
                               _instance.gameObject.name);
                    }
                }
 
                return _instance;
            }
        }
    }

    public virtual void Init()
    {

    }

    public virtual void Show()
    {
        Init();
        // Starting from scale zero lets the show tween grow the dialog from nothing, and the
        // position is reset to the world origin on every Show.
        dialog.localScale = Vector3.zero;
        dialog.position = Vector3.zero;

        Canvas canvas = FindObjectOfType<Canvas>();
        // Passing false keeps the object's local layout values instead of converting them into the
        // canvas space.
        transform.SetParent(canvas.transform, false);
        gameObject.SetActive(true);
        _showAnimation();
    }

    public virtual void Hide()
    {
        _hideAnimation();
    }

    public virtual void HideImmediately()
    {
        gameObject.SetActive(false);
        transform.SetParent(null, false);
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// 当Unity程序结束时调用
    /// </summary>
    public void OnApplicationQuit()
    {
        _applicationIsQuitting = true;
    }
    
    private void _showAnimation()
    {
        // With Time 0.3, the dialog grows to 1.1 over 0.225 s and settles to 1 over 0.075 s;
        // SetUpdate(true) keeps it animating while Time.timeScale is 0.
        DOTween.Sequence()
            .AppendInterval(Delay)
            .Append( dialog.DOScale(new Vector3(Value, Value, Value), Time - Time/4).SetEase(Ease.OutSine))
            .Append(dialog.DOScale(Vector3.one, Time/4).SetEase(Ease.InSine)).SetUpdate(true);
    }

    private void _hideAnimation()
    {
        DOTween.Sequence()
            .AppendInterval(Delay)
            .Append( dialog.DOScale(new Vector3(Value, Value, Value), Time/4).SetEase(Ease.OutSine))
            .Append(dialog.DOScale(Vector3.zero, Time - Time/4).SetEase(Ease.InSine)
            .OnComplete(() =>
            {
                // DontDestroyOnLoad works only on root objects, so the dialog is unparented first;
                // this lets the cached instance survive scene changes.
                gameObject.SetActive(false);
                transform.SetParent(null, false);
                DontDestroyOnLoad(this.gameObject);
            }))
            .SetUpdate(true);
    }
}
