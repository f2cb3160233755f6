// Stand-in for the Unity engine: UI, events, scenes and assertions, written from what the game's
// scripts call and from ../shared/host.md. UI keeps its state only; the host raises UI events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public class AxisEventData : BaseEventData { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public virtual Material material { get; set; }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Shadow : MonoBehaviour
    {
    }

    public class Slider : MonoBehaviour
    {
        public class SliderEvent : Events.UnityEvent<float> { }

        float _value;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>A change calls onValueChanged, as a moved slider does.</summary>
        public float value
        {
            get { return _value; }
            set
            {
                if (_value == value)
                    return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public Vector2 velocity;
        public float verticalNormalizedPosition;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        static Scene active;

        /// <summary>Raised after a load; the host builds the scene's objects here.</summary>
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return active;
        }

        /// <summary>Destroys the scene's objects but those kept with DontDestroyOnLoad.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.UnloadScene();
            active = new Scene { name = sceneName };
            if (sceneLoaded != null)
                sceneLoaded(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = new Scene();
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine.Assertions
{
}
