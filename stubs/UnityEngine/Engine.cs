// Stand-in for the Unity engine, not Unity's code: it runs the scripts' lifecycle on a simulated
// clock and draws nothing. This file holds the objects, their hierarchy and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Marks the object and its components destroyed and removes it at once, with no OnDisable
        /// or OnDestroy call. Unity defers destruction to the end of the frame and sends OnDisable
        /// and OnDestroy to the scripts.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                Engine.objects.Remove(go);
                go.components.ForEach(c => c.destroyed = true);
                go.transform.children.ForEach(child => Destroy(child.gameObject));
            }
        }

        // As in Unity, a destroyed object equals null.
        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        // Whether its scripts were last told that it is active.
        internal bool isOn;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
            Engine.Switch(this, true);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
                Engine.Switch(this, !was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // While a scene is being built, isOn stays false, so Awake and OnEnable wait until the
            // build ends. Unity runs them inside AddComponent on an active object.
            if (isOn && component is MonoBehaviour script)
                Engine.Wake(script);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Nothing reads this flag here, so a disabled script still gets Update and FixedUpdate.
        /// Unity skips those calls for a disabled Behaviour.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    /// <summary>
    /// World position is the parent's world position plus the parent's scale times the local
    /// position. Rotation is kept as set and moves no child, since nothing is drawn.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        /// <summary>
        /// Gives the local angles. Unity's eulerAngles is the world rotation, so the two differ
        /// under a rotated parent.
        /// </summary>
        public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 d = value - parent.position, s = parent.lossyScale;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        /// <summary>
        /// Keeps localPosition as it was, so the world position changes with the new parent.
        /// Unity's SetParent(parent) keeps the world position instead.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
        public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(index, this);
        }
    }

    /// <summary>
    /// The stand-in's own driver, for the host in play/ and the tests: scenes, frames and taps.
    /// </summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public bool done;
        }

        internal const float FrameTime = 1 / 60f, FixedTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static bool building;
        static int frame, pendingScene = -1, fixedSteps;
        static GameObject tapTarget, pressed;

        public static IReadOnlyList<GameObject> Objects => objects;

        public static void AddScene(int index, string name, Action build) => scenes[index] = (name, build);

        internal static void RequestScene(int index) => pendingScene = index;
        internal static void RequestScene(string name) => pendingScene = scenes.First(s => s.Value.name == name).Key;

        /// <summary>
        /// Destroys every object, then runs the scene's builder with no callbacks; Awake and OnEnable
        /// follow for every active object in creation order.
        /// </summary>
        public static void LoadScene(int index)
        {
            objects.ToList().ForEach(Object.Destroy);
            routines.Clear();
            contacts.Clear();
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].name;
            building = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToList())
                if (go.activeInHierarchy)
                    Switch(go, true);
        }

        /// <summary>
        /// A tap at a screen point in pixels for the next frame; a target is also pressed then, and
        /// released on the frame after.
        /// </summary>
        public static void Tap(Vector3 point, GameObject target)
        {
            Input.mousePosition = point;
            Input.pressed = true;
            tapTarget = target;
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--)
                Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.time = (float)(frame / 60.0);
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                if (Call(script, "Start") is IEnumerator routine)
                    script.StartCoroutine(routine);
            }
            GameObject released = pressed;
            pressed = tapTarget;
            if (released != null)
                Release(released);
            if (pressed != null && pressed.activeInHierarchy)
                Send(pressed, "OnMouseDown");
            while ((fixedSteps + 1) * (double)FixedTime <= Time.time + 1e-6)
            {
                fixedSteps++;
                Time.deltaTime = FixedTime;
                foreach (MonoBehaviour script in Scripts().Where(s => s.started))
                    Call(script, "FixedUpdate");
                Physics2D.Step();
            }
            Time.deltaTime = FrameTime;
            foreach (MonoBehaviour script in Scripts().Where(s => s.started))
                Call(script, "Update");
            Resume(false);
            Resume(true);
            Input.pressed = false;
            tapTarget = null;
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        static IEnumerable<MonoBehaviour> Scripts() =>
            objects.ToList().Where(go => go.isOn).SelectMany(go => go.components.OfType<MonoBehaviour>().ToList());

        internal static void Switch(GameObject go, bool on)
        {
            if (building || go.isOn == on)
                return;
            go.isOn = on;
            if (!on)
                routines.ForEach(r => r.done |= r.owner.gameObject == go);
            // A body taken out of the simulation comes back at rest.
            if (!on && go.GetComponent<Rigidbody2D>() is Rigidbody2D body)
                body.velocity = Vector2.zero;
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (on)
                    Wake(script);
                else
                    Call(script, "OnDisable");
            }
            if (go.isOn == on)
                foreach (Transform child in go.transform.children.ToList())
                    if (child.gameObject.activeSelf)
                        Switch(child.gameObject, on);
        }

        internal static void Wake(MonoBehaviour script)
        {
            if (!script.awoken)
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            Call(script, "OnEnable");
        }

        // A tap is released on the frame after its press: a Button clicks, any other object gets
        // OnMouseUp and OnMouseUpAsButton.
        static void Release(GameObject target)
        {
            if (!target.activeInHierarchy)
                return;
            UI.Button button = target.GetComponent<UI.Button>();
            try
            {
                if (button == null)
                {
                    Send(target, "OnMouseUp");
                    Send(target, "OnMouseUpAsButton");
                }
                else if (button.interactable)
                    button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Send(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList())
                Call(script, message, args);
        }

        // Runs a script's own callback, if it has one; an exception is printed and the frame goes on.
        static object Call(MonoBehaviour script, string name, params object[] args)
        {
            Type type = script.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return method?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        static void Report(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body, frame = frame };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            try
            {
                routine.done |= !routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                routine.done = true;
            }
        }

        // A coroutine waits for its simulated seconds, the end of the frame, or else the next frame.
        static void Resume(bool endOfFrame)
        {
            foreach (Routine routine in routines.ToList())
            {
                object wait = routine.body.Current;
                routine.done |= routine.owner == null;
                if (routine.done || wait is WaitForEndOfFrame != endOfFrame || (!endOfFrame && routine.frame == frame))
                    continue;
                if (wait is WaitForSeconds seconds && Time.time < seconds.until - 1e-4f)
                    continue;
                routine.frame = frame;
                Step(routine);
            }
            routines.RemoveAll(r => r.done);
        }

        /// <summary>
        /// Only OnTriggerEnter2D is sent, once for a pair while it keeps overlapping. Unity also
        /// sends OnTriggerStay2D and OnTriggerExit2D.
        /// </summary>
        internal static void Touch(List<BoxCollider2D> bodies, List<BoxCollider2D> colliders)
        {
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (BoxCollider2D a in bodies)
                foreach (BoxCollider2D b in colliders)
                {
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    if (a == b || !(a.isTrigger || b.isTrigger) || !a.Overlaps(b) || !now.Add(pair) || contacts.Contains(pair))
                        continue;
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                }
            contacts = now;
        }
    }
}
