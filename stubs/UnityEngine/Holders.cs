// A stand-in for the Unity engine, not Unity itself: plain holders of what the scripts set and
// read (renderers, particles, audio, assets), the Inspector attributes, and the UI widgets.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public void SetPositions(Vector3[] newPositions) => Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));

        public Vector3 GetPosition(int index) => positions[index];
    }

    /// <summary>Plays for its duration from the moment its object becomes active.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        float startTime;

        internal override void Activate() => startTime = Time.time;

        public bool isPlaying => gameObject.activeInHierarchy && Time.time - startTime < duration;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays nothing in this stub, whereas Unity plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        /// <summary>
        /// This is a plain field, so values outside 0 to 1 stay as set, whereas Unity's Image
        /// clamps fillAmount to that range.
        /// </summary>
        public float fillAmount = 1f;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class VerticalLayoutGroup : Behaviour { }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing here, whereas Unity queues the layout for a rebuild.
        /// </summary>
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
