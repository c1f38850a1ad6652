// Stand-in for UnityEngine's rendering, audio, animation and particle types: plain data holders
// that record what the game sets, so a test can read it back. Nothing is drawn or heard. Camera
// does a real perspective projection for WorldToScreenPoint / ScreenPointToRay.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder image; Resources.Load makes these with a name.</summary>
    public class Sprite : Object
    {
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

        /// <summary>There are no shader files: Find gives one shared placeholder per name.</summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!known.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                known[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;

        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        /// <summary>A copy of source: shader, name and every property value.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
        }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float v;
            return floats.TryGetValue(propertyName, out v) ? v : 0f;
        }

        public void SetColor(string propertyName, Color value)
        {
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[2];

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, Mathf.Max(0, value)); }
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition: index " + index + " out of bounds");
                return;
            }
            positions[index] = position;
        }

        /// <summary>Sets the first positionCount points (fewer if the array is shorter).</summary>
        public void SetPositions(Vector3[] newPositions)
        {
            int n = Mathf.Min(newPositions.Length, positions.Length);
            for (int i = 0; i < n; i++)
            {
                positions[i] = newPositions[i];
            }
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }

        public void SetColors(Color start, Color end)
        {
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Camera : Behaviour
    {
        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView = 60f;
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        // Pixels per unit of (camera-space x or y) / depth.
        private float Focal()
        {
            return pixelHeight * 0.5f / (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        /// <summary>x, y in pixels from the bottom-left; z is the depth along the camera's forward axis.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float x = Vector3.Dot(d, t.right);
            float y = Vector3.Dot(d, t.up);
            float z = Vector3.Dot(d, t.forward);
            float f = Focal();
            return new Vector3(pixelWidth * 0.5f + f * x / z, pixelHeight * 0.5f + f * y / z, z);
        }

        /// <summary>A ray from the camera's position through the pixel (z is ignored).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            float f = Focal();
            float x = (position.x - pixelWidth * 0.5f) / f;
            float y = (position.y - pixelHeight * 0.5f) / f;
            Vector3 dir = t.right * x + t.up * y + t.forward;
            return new Ray(t.position, dir.normalized);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class TerrainData : Object
    {
        public Vector3 size;
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }

    public struct ParticleCollisionEvent
    {
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10f;

        [System.NonSerialized]
        private readonly List<KeyValuePair<GameObject, Vector3>> collisions = new List<KeyValuePair<GameObject, Vector3>>();
        private int collisionFrame = -1;

        /// <summary>
        /// For the host: records that a particle hit other at point. Like Unity's, events last for
        /// the frame they happened in; the host then sends OnParticleCollision(other) itself.
        /// </summary>
        public void AddCollisionEvent(GameObject other, Vector3 point)
        {
            DropOldCollisions();
            collisions.Add(new KeyValuePair<GameObject, Vector3>(other, point));
        }

        public int GetSafeCollisionEventSize()
        {
            DropOldCollisions();
            return collisions.Count;
        }

        /// <summary>Fills events with this frame's hits on go; returns how many were written.</summary>
        public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents)
        {
            DropOldCollisions();
            int n = 0;
            foreach (KeyValuePair<GameObject, Vector3> c in collisions)
            {
                if (n >= collisionEvents.Length)
                {
                    break;
                }
                if (ReferenceEquals(c.Key, go))
                {
                    collisionEvents[n++] = new ParticleCollisionEvent();
                }
            }
            return n;
        }

        private void DropOldCollisions()
        {
            if (collisionFrame != Time.frameCount)
            {
                collisions.Clear();
                collisionFrame = Time.frameCount;
            }
        }
    }

    /// <summary>Records parameters only; a trigger is a bool that stays true.</summary>
    public class Animator : Behaviour
    {
        // Runtime state: Instantiate gives the copy fresh, empty parameters.
        [System.NonSerialized]
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [System.NonSerialized]
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            bools[name] = true;
        }

        /// <summary>Damped: moves deltaTime / dampTime of the way from the current value to value.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            if (dampTime <= 0f)
            {
                floats[name] = value;
                return;
            }
            float current = GetFloat(name);
            floats[name] = current + (value - current) * Mathf.Clamp01(deltaTime / dampTime);
        }

        public float GetFloat(string name)
        {
            float v;
            return floats.TryGetValue(name, out v) ? v : 0f;
        }
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; set by whoever makes the clip.</summary>
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        [System.NonSerialized]
        private bool playing;
        [System.NonSerialized]
        private float playStart;

        /// <summary>The clip of the last Play or PlayOneShot (for tests).</summary>
        [field: System.NonSerialized]
        public AudioClip lastPlayedClip { get; private set; }

        /// <summary>True from Play until Stop; a non-looping clip with a length also ends by itself.</summary>
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && clip != null && clip.length > 0f && Time.time - playStart >= clip.length)
                {
                    playing = false;
                }
                return playing;
            }
        }

        public void Play()
        {
            playing = true;
            playStart = Time.time;
            lastPlayedClip = clip;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            lastPlayedClip = clip;
        }
    }

    public static class RenderSettings
    {
        public static float fogDensity = 0.01f;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float ambientIntensity = 1f;
    }

    public static class Gizmos
    {
        public static Color color = new Color(1f, 1f, 1f, 1f);

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
