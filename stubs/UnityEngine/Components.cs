// Stand-in for the Unity engine: the built-in components and assets that src/ uses. Nothing is
// rendered or played: each one only keeps the state the scripts set, for the start to print.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box around the transform's position. It takes no part in physics:
    /// the frame loop only reports trigger overlaps.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    /// <summary>
    /// Keeps the parameters the scripts set.
    /// </summary>
    public class Animator : Component
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value ? 1 : 0;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return GetFloat(name) != 0;
        }

        public float GetFloat(string name)
        {
            return parameters.TryGetValue(name, out float value) ? value : 0;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>
    /// A picture asset; only its name is kept.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name) : base(name)
        {
        }
    }

    /// <summary>
    /// A sound asset; only its name is kept.
    /// </summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) : base(name)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill = 1;

        public Sprite sprite;

        /// <summary>
        /// Kept between 0 and 1, as the engine does.
        /// </summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp(value, 0, 1); }
        }
    }

    public class Text : Component
    {
        public string text;
    }
}
