// Stand-in for the Unity engine (not Unity itself): camera, animator, sprites, sound and UI parts. No
// animation clips, art or sound are played or drawn; the parts keep their values for the scripts and
// the start's status.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9;

        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in Engine.objects)
                    if (gameObject.CompareTag("MainCamera") && gameObject.GetComponent<Camera>() is Camera camera && camera.enabled) return camera;
                return null;
            }
        }

        Vector3 view => new Vector3(2 * orthographicSize * aspect, 2 * orthographicSize, 1);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / view.x + 0.5f, offset.y / view.y + 0.5f, offset.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) =>
            transform.position + new Vector3((position.x - 0.5f) * view.x, (position.y - 0.5f) * view.y, position.z);
    }

    /// <summary>Keeps its bools; with no controller asset it is in no named state.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (Animator)base.CopyTo(owner);
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }

    public struct AnimatorStateInfo
    {
        public bool IsName(string name) => false;
    }

    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>A blank placeholder with a name.</summary>
    public class AudioClip : Object { }

    /// <summary>Records the clip it plays for the start's status.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => Engine.sounds.Add(clip?.name);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    /// <summary>Its value is kept within 0 and maxValue.</summary>
    public class Slider : Behaviour
    {
        float current;
        public float maxValue = 1;

        public float value
        {
            get => current;
            set => current = value < 0 ? 0 : value > maxValue ? maxValue : value;
        }
    }
}
