// Stand-in for UnityEngine's built-in components (Unity is not on this machine): Renderer, SpriteRenderer,
// TextMesh, Collider2D, BoxCollider2D, AudioSource (plays for its clip's length of game time) and an
// orthographic Camera mapping viewport and screen points to the world.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Collider2D : Behaviour
    {
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public sealed class AudioSource : Behaviour
    {
        private AudioClip clipValue;
        [NonSerialized] private bool playing;
        [NonSerialized] private double endTime;

        /// <summary>Changing the clip stops the source.</summary>
        public AudioClip clip
        {
            get { return clipValue; }
            set
            {
                if (value != clipValue) playing = false;
                clipValue = value;
            }
        }

        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        /// <summary>Playing until the clip's length of game time has passed (for ever when looping).</summary>
        public bool isPlaying => playing && clipValue != null && isActiveAndEnabled && (loop || Engine.Now < endTime - 1e-6);

        public void Play()
        {
            playing = true;
            endTime = Engine.Now + (clipValue != null ? clipValue.length : 0);
        }

        public void Stop()
        {
            playing = false;
        }
    }

    /// <summary>Orthographic, looking along +z from its transform's position; no rotation.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first active and enabled camera, in creation order.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.Objects)
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.isActiveAndEnabled) return camera;
                }

                return null;
            }
        }

        /// <summary>x and y in 0..1 across the view; z is the distance in front of the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Vector3(origin.x + (position.x - 0.5f) * 2 * orthographicSize * aspect,
                origin.y + (position.y - 0.5f) * 2 * orthographicSize, origin.z + position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Vector3(((position.x - origin.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((position.y - origin.y) / (2 * orthographicSize) + 0.5f) * Screen.height, position.z - origin.z);
        }
    }
}
