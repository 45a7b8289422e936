// Stand-in for the Unity engine (not Unity's code): the player loop that runs the scripts, kept plain.
// Messages by name, Awake/OnEnable/Start, the frame's phases, coroutines, trigger contacts between
// circles, Instantiate's copy of serialized fields, Destroy at the end of the frame and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene = "";
        internal static string pendingScene;
        internal static double now;
        private static int frameCount;
        private static bool building;
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object target, double time)> destroys = new List<(Object, double)>();
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Register(GameObject go)
        {
            go.deferred = building;
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.IsAsset).ToArray();

        private static bool Runs(GameObject go) => !go.destroyed && !go.deferred && !go.IsAsset && go.activeInHierarchy;

        // ---- messages ----

        private static MethodInfo Find(Type type, string message)
        {
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                Type[] args = message.StartsWith("OnTrigger") ? new[] { typeof(Collider2D) } : Type.EmptyTypes;
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, AllInstance, null, args, null);
                }
                methods[(type, message)] = method;
            }
            return method;
        }

        private static object Send(Component c, string message, object arg = null)
        {
            MethodInfo method = c is MonoBehaviour && !c.destroyed ? Find(c.GetType(), message) : null;
            try
            {
                return method?.Invoke(c, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        private static void SendAll(string message, Func<Behaviour, bool> when)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
                {
                    if (Runs(go) && b.enabled && !b.destroyed && when(b))
                    {
                        // When Start returns an IEnumerator, Unity runs it as a coroutine; this
                        // stub only invokes it and drops the returned enumerator, so that body
                        // never runs.
                        Send(b, message);
                    }
                }
            }
        }

        // ---- lifecycle ----

        private static void Wake(Behaviour b)
        {
            if (!b.destroyed && Runs(b.gameObject) && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (!b.destroyed && Runs(b.gameObject) && b.awoken && b.enabled && !b.enableSent)
            {
                b.enableSent = true;
                Send(b, "OnEnable");
            }
        }

        private static void Sleep(Behaviour b)
        {
            if (b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        internal static void Added(Component c)
        {
            if (c is Behaviour b)
            {
                Wake(b);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.enabled)
            {
                Sleep(b);
            }
            else if (b.awoken)
            {
                Wake(b);
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (GameObject g in go.transform.children.SelectMany(c => c.gameObject.Subtree(true)).Prepend(go).ToArray())
            {
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
                {
                    if (nowActive)
                    {
                        Wake(b);
                    }
                    else
                    {
                        Sleep(b);
                        StopCoroutines(b);
                    }
                }
            }
        }

        private static void WakeAll(IEnumerable<GameObject> created)
        {
            GameObject[] list = created.ToArray();
            foreach (GameObject go in list)
            {
                go.deferred = false;
            }
            foreach (GameObject go in list)
            {
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
                {
                    Wake(b);
                }
            }
        }

        private static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                SendAll("Start", b =>
                {
                    if (b.started || !b.awoken)
                    {
                        return false;
                    }
                    again = b.started = true;
                    return true;
                });
            }
        }

        // ---- the frame ----

        internal static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
            RunStarts();
            Triggers();
            // Unity runs FixedUpdate on a fixed timestep, zero or more times a frame, and sends
            // trigger messages after it; this stub runs it exactly once per frame, after the
            // trigger pass, using the frame's deltaTime.
            SendAll("FixedUpdate", b => b.started);
            SendAll("Update", b => b.started);
            Resume(false);
            SendAll("LateUpdate", b => b.started);
            Resume(true);
            foreach (var d in destroys.Where(d => d.time <= now).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            Input.ClearEdges();
            now += deltaTime;
            frameCount++;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                c.done = true;
            }
            c.wait = c.done ? null : c.routine.Current;
            c.frame = frameCount;
            // Only WaitForSeconds and WaitForEndOfFrame are honoured here; a yielded Coroutine or
            // IEnumerator resumes next frame, whereas Unity waits for it to finish.
            c.until = now + (c.wait is WaitForSeconds w ? w.seconds : 0);
            if (c.done)
            {
                coroutines.Remove(c);
            }
        }

        private static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
                else if (endOfFrame ? c.wait is WaitForEndOfFrame : !(c.wait is WaitForEndOfFrame) && c.frame < frameCount && now >= c.until)
                {
                    Step(c);
                }
            }
        }

        internal static void StopCoroutines(Behaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToArray())
            {
                StopCoroutine(c);
            }
        }

        internal static void StopCoroutine(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        // ---- trigger contacts ----

        private static void Triggers()
        {
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; ++i)
            {
                for (int j = i + 1; j < colliders.Length; ++j)
                {
                    Collider2D a = colliders[i].id < colliders[j].id ? colliders[i] : colliders[j];
                    Collider2D b = a == colliders[i] ? colliders[j] : colliders[i];
                    // Contacts here are circles around transform positions and need only one
                    // trigger, whereas Unity uses the real collider shapes and also needs a
                    // Rigidbody2D on one side; OnTriggerStay2D is never sent by this stub.
                    if ((a.isTrigger || b.isTrigger) && Vector2.Distance(a.transform.position, b.transform.position) < a.Radius + b.Radius)
                    {
                        touching.Add((a, b));
                    }
                }
            }
            HashSet<(Collider2D, Collider2D)> before = contacts;
            contacts = touching;
            foreach (var (a, b) in touching.Where(p => !before.Contains(p)).ToArray())
            {
                Touch(a, b, "OnTriggerEnter2D");
            }
            foreach (var (a, b) in before.Where(p => !touching.Contains(p)).ToArray())
            {
                Touch(a, b, "OnTriggerExit2D");
            }
        }

        private static void Touch(Collider2D a, Collider2D b, string message)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                if (!self.gameObject.destroyed)
                {
                    foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToArray())
                    {
                        Send(m, message, other);
                    }
                }
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object target, float delay) => destroys.Add((target, now + delay));

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            if (target is GameObject go)
            {
                foreach (GameObject g in go.Subtree(false).ToArray())
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        DestroyNow(c);
                    }
                    g.destroyed = true;
                }
                go.transform.parentTransform?.children.RemoveAll(t => ReferenceEquals(t, go.transform));
                objects.RemoveAll(g => g.destroyed);
                return;
            }
            if (target is Behaviour b && b.awoken)
            {
                Sleep(b);
                StopCoroutines(b);
                Send(b, "OnDestroy");
            }
            target.destroyed = true;
            if (target is Component component && !(component is Transform))
            {
                component.gameObject.components.RemoveAll(c => ReferenceEquals(c, component));
            }
        }

        // ---- scenes ----

        internal static void LoadScene(string name)
        {
            foreach (GameObject go in Live().Where(g => g.transform.parentTransform == null && !g.keepOnLoad))
            {
                DestroyNow(go);
            }
            activeScene = name;
            Build(scenes[name]);
        }

        internal static void Clear()
        {
            foreach (GameObject go in Live().Where(g => g.transform.parentTransform == null))
            {
                DestroyNow(go);
            }
            coroutines.Clear();
            destroys.Clear();
            contacts.Clear();
            pendingScene = null;
            activeScene = "";
            Input.Clear();
        }

        private static void Build(Action builder)
        {
            int first = objects.Count;
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }
            WakeAll(objects.Skip(first));
        }

        // ---- Instantiate: copies the hierarchy, then its serialized fields ----

        internal static Object Instantiate(Object original)
        {
            if (!(original is GameObject) && !(original is Component))
            {
                return original.Copy();
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            int first = objects.Count;
            bool wasBuilding = building;
            building = true;
            GameObject root = CopyTree(source, null, map);
            building = wasBuilding;
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToArray())
            {
                foreach (FieldInfo field in SerializedFields(pair.Key.GetType()))
                {
                    field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), map));
                }
            }
            root.name = source.name + "(Clone)";
            if (!building)
            {
                WakeAll(objects.Skip(first));
            }
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Events.UnityEventBase e:
                    // The copy gets an empty event, whereas Unity's Instantiate keeps the
                    // persistent listeners set in the inspector.
                    return Activator.CreateInstance(e.GetType());
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; ++i)
                    {
                        array.SetValue(CopyValue(a.GetValue(i), map), i);
                    }
                    return array;
                case IList l:
                    IList list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object item in l)
                    {
                        list.Add(CopyValue(item, map));
                    }
                    return list;
            }
            Type type = value.GetType();
            if (type.IsValueType || type == typeof(string) || !type.IsDefined(typeof(SerializableAttribute), false))
            {
                // An instance of a class without [Serializable] is shared with the original here,
                // whereas Unity does not serialize such a field and the clone keeps its own
                // initial value.
                return value;
            }
            object copy = RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo field in SerializedFields(type))
            {
                field.SetValue(copy, CopyValue(field.GetValue(value), map));
            }
            return copy;
        }

        /// <summary>Unity's rule: public fields and [SerializeField] ones, of every base class.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AllInstance))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        yield return f;
                    }
                }
            }
        }

        internal static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, AllInstance);
                if (f != null)
                {
                    return f;
                }
            }
            throw new MissingFieldException(type.Name, name);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
