// Stand-in for the Unity engine, not Unity's code: the components the game's scripts use, plain
// 2D physics, and the UI, events and scene management modules. Sprites and sounds are named
// placeholders; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        Vector2 force;

        // A force over the next fixed step, on a mass of 1.
        public void AddForce(Vector2 f) => force += f;

        internal void Move()
        {
            velocity += (force + new Vector2(0, -9.81f * gravityScale)) * Engine.FixedTime;
            force = Vector2.zero;
            transform.position += new Vector3(velocity.x, velocity.y) * Engine.FixedTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>
    /// An axis-aligned box centred on its object, its size scaled by the object's scale.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position, sa = transform.lossyScale, sb = other.transform.lossyScale;
            return Math.Abs(a.x - b.x) * 2 < Math.Abs(size.x * sa.x) + Math.Abs(other.size.x * sb.x)
                && Math.Abs(a.y - b.y) * 2 < Math.Abs(size.y * sa.y) + Math.Abs(other.size.y * sb.y);
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Moves every body, then calls OnTriggerEnter2D on both sides of each pair that starts to
        /// overlap, where one is a trigger and one has a Rigidbody2D on its own object.
        /// </summary>
        internal static void Step()
        {
            var bodies = new List<BoxCollider2D>();
            var colliders = new List<BoxCollider2D>();
            foreach (GameObject go in Engine.objects.Where(o => o.isOn).ToList())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                body?.Move();
                foreach (BoxCollider2D box in go.components.OfType<BoxCollider2D>().Where(c => c.enabled))
                {
                    colliders.Add(box);
                    if (body != null)
                        bodies.Add(box);
                }
            }
            Engine.Touch(bodies, colliders);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Engine.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();

        // An orthographic camera at the screen's aspect.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (2 * v.x - 1) * w, p.y + (2 * v.y - 1) * h, p.z + v.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        // There is no sound device here: nothing is heard.
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // As in Unity, the scene is reloaded at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
    }
}
