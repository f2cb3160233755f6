// Stand-in for the Unity engine: components that draw or play. Nothing is drawn or heard; each
// keeps its state only. Written from what the game's scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Does nothing, while Unity's Clear removes the system's live particles.
        /// </summary>
        public void Clear() { }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = Vector2.one;
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public void SetVertexCount(int count)
        {
            System.Array.Resize(ref positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Canvas : Behaviour
    {
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    /// <summary>Art that is not here: a host gives a clip its length.</summary>
    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public string name;
        public float length;
        public WrapMode wrapMode;
        public float normalizedTime;
    }

    /// <summary>Legacy animation: a clip that was not added is blank, of length 0.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public bool isPlaying { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                    states[name] = state = new AnimationState { name = name };
                return state;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { name = newName, length = clip.length, wrapMode = clip.wrapMode };
        }

        /// <summary>
        /// Always returns true, even for a name with no clip, while Unity returns false when the
        /// animation cannot be played.
        /// </summary>
        public bool Play(string animation)
        {
            this[animation].normalizedTime = 0;
            isPlaying = true;
            return true;
        }

        /// <summary>
        /// Empty, while Unity applies the current animation state to the object here.
        /// </summary>
        public void Sample()
        {
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
