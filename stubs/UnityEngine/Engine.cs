// Stand-in for Unity's engine core (UnityEngine): objects, components, transforms, Instantiate and
// DestroyImmediate, and the frame loop with simulated time, Awake/Start/Update, coroutines and
// trigger checks. Written from what the game's scripts call; it is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of everything a scene holds.</summary>
    public class Object
    {
        private string objectName;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        /// <summary>Copies the whole tree under parent, keeping its local place.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original.transform, parent, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)))
                        {
                            // Field values are copied as they are, so a list or other plain object
                            // ends up shared by original and copy, where Unity serializes a fresh
                            // one for the copy.
                            object value = field.GetValue(pair.Key);
                            if (value is Object reference && map.TryGetValue(reference, out Object inCopy))
                            {
                                value = inCopy;
                            }
                            field.SetValue(pair.Value, value);
                        }
                    }
                }
            }
            EngineLoop.Wake(copy);
            return copy;
        }

        /// <summary>Copies the whole tree under parent and puts it at a world position.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            // The rotation is ignored, and the position is set after Instantiate has already run
            // Awake, so Awake sees the template's local place; Unity creates the copy at the given
            // place and rotation first.
            GameObject copy = Instantiate(original, parent);
            copy.transform.position = position;
            return copy;
        }

        private static GameObject Clone(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.tag = source.gameObject.tag;
            copy.activeSelf = source.gameObject.activeSelf;
            copy.transform.localPosition = source.localPosition;
            copy.transform.localScale = source.localScale;
            copy.transform.parent = parent;
            map[source.gameObject] = copy;
            map[source] = copy.transform;
            foreach (Component component in source.gameObject.components.Where(c => !(c is Transform)))
            {
                map[component] = copy.Add(component.GetType());
            }
            foreach (Transform child in source.children.ToList())
            {
                Clone(child, copy.transform, map);
            }
            return copy;
        }

        /// <summary>Removes a GameObject and everything under it from the scene at once.</summary>
        public static void DestroyImmediate(Object obj)
        {
            // A component passed here fails the cast, where Unity removes just that component; no
            // OnDisable or OnDestroy is sent, as Unity would send.
            var gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                DestroyImmediate(child.gameObject);
            }
            gameObject.transform.parent = null;
            EngineLoop.objects.Remove(gameObject);
        }

        /// <summary>The first active component of type T in the scene, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>Every active component of type T in the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only Awake is run on activation; Unity also sends OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            EngineLoop.Wake(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Add(typeof(T));
            EngineLoop.Wake(this);
            return component;
        }

        internal Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>Place and size under the parent; no rotation is modelled.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        public Vector3 lossyScale => parent == null ? localScale : Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Scale(parent.lossyScale, localPosition);
            set
            {
                Vector3 scale = parent == null ? Vector3.one : parent.lossyScale;
                Vector3 offset = parent == null ? value : value - parent.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        private static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(coroutine);
            // The first step runs at once even on an inactive object, where Unity refuses to start
            // it; the frame loop then drops it.
            coroutine.Step();
            return coroutine;
        }
    }

    /// <summary>A running coroutine: resumed once a frame after Update, or once its wait is over.</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private int lastFrame;
        private float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready => Time.frameCount > lastFrame && EngineLoop.time >= resumeAt;

        /// <summary>
        /// A yielded IEnumerator or Coroutine is not waited on here; like null it resumes on the
        /// next frame, where Unity waits for it to finish.
        /// </summary>
        internal void Step()
        {
            lastFrame = Time.frameCount;
            if (!routine.MoveNext())
            {
                EngineLoop.coroutines.Remove(this);
            }
            else if (routine.Current is WaitForSeconds wait)
            {
                resumeAt = EngineLoop.time + wait.seconds;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        /// <summary>Fixed: every frame is one sixtieth of a simulated second.</summary>
        public static float deltaTime => 1f / 60f;

        public static int frameCount { get; internal set; }
    }

    /// <summary>Unity's player loop, run by the host one frame at a time.</summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static float time;
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Start where due, Update, coroutines, then trigger checks.</summary>
        public static void RunFrame()
        {
            Time.frameCount++;
            time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                Call(behaviour, "Update");
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!objects.Contains(coroutine.owner.gameObject) || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.Ready)
                {
                    coroutine.Step();
                }
            }
            // Triggers are checked once a frame after Update and coroutines, where Unity checks
            // them in its physics step before Update.
            CheckTriggers();
            Input.EndFrame();
        }

        /// <summary>Runs Awake once on each behaviour under root that is now active.</summary>
        internal static void Wake(GameObject root)
        {
            if (!root.activeInHierarchy || !objects.Contains(root))
            {
                return;
            }
            foreach (MonoBehaviour behaviour in root.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (Transform child in root.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>Calls a message method, public or not; an exception is logged, as Unity does.</summary>
        private static void Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            try
            {
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        /// <summary>Sends OnTriggerEnter to both sides of each pair that overlaps now and did not at the last check.</summary>
        private static void CheckTriggers()
        {
            // Any two colliders on active objects are tested, with no Rigidbody or trigger flag
            // needed, and no OnTriggerExit or OnTriggerStay is ever sent, unlike Unity.
            var colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (!colliders[i].Overlaps(colliders[j]))
                    {
                        continue;
                    }
                    now.Add((colliders[i], colliders[j]));
                    if (!touching.Contains((colliders[i], colliders[j])))
                    {
                        SendTrigger(colliders[i], colliders[j]);
                        SendTrigger(colliders[j], colliders[i]);
                    }
                }
            }
            touching = now;
        }

        private static void SendTrigger(Collider self, Collider other)
        {
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, "OnTriggerEnter", other);
            }
        }
    }
}
