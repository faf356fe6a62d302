// Stand-in for the Unity player loop (UnityEngine), plus the one entry the host (example, tests) drives it through.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        private static bool building;
        private static bool initialized;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static string pendingScene;

        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> Drawn = new List<string>();
        public static Action<string> Output = Console.WriteLine;
        public static bool Quit;
        public static int Frame;
        public static string Scene;
        public static IEnumerable<GameObject> Objects => objects.ToList();

        public static void Register(string scene, Action build) => scenes[scene] = build;

        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        public static void Hold(params KeyCode[] keys) => Input.held.UnionWith(keys);
        public static void Release(params KeyCode[] keys) => Input.held.ExceptWith(keys);

        public static void Load(string scene)
        {
            if (!initialized)
            {
                initialized = true;
                IEnumerable<Assembly> assemblies = scenes.Values.Select(b => b.Method.DeclaringType.Assembly)
                    .SelectMany(a => a.GetReferencedAssemblies().Select(Assembly.Load).Append(a)).Distinct();
                foreach (MethodInfo m in assemblies.SelectMany(a => a.GetTypes()).SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                {
                    if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                    {
                        m.Invoke(null, null);
                    }
                }
            }
            pendingScene = scene;
            LoadPending();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !Quit; i++)
            {
                Frame++;
                StartPending();
                // FixedUpdate and the physics step run exactly once per Step here, while Unity
                // runs them zero or more times per frame as fixed time builds up.
                Each("FixedUpdate");
                Physics2D.Step();
                StartPending();
                Each("Update");
                foreach (Animator animator in Live<Animator>())
                {
                    animator.Advance();
                }
                RunInvokes();
                RunCoroutines();
                RunDestroys();
                LoadPending();
                Input.before.Clear();
                Input.before.UnionWith(Input.held);
            }
        }

        public static List<string> Select(GameObject go)
        {
            Drawn.Clear();
            Gizmos.color = Color.white;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                Call(mb, "OnDrawGizmosSelected", new object[0]);
            }
            return Drawn.ToList();
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent is null).ToList())
            {
                DestroyTree(go);
            }
            Mirror.NetworkServer.Shutdown();
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Log.Clear();
            Drawn.Clear();
            Input.held.Clear();
            Input.before.Clear();
            Physics2D.contacts.Clear();
            pendingScene = null;
            Scene = null;
            Quit = false;
            Frame = 0;
        }

        internal static void Write(string line)
        {
            Log.Add(line);
            Output?.Invoke(line);
        }

        internal static IEnumerable<T> Live<T>() where T : Component =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        private static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        private static void StartPending()
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
            {
                if (!mb.started && mb.awoken && Runs(mb))
                {
                    mb.started = true;
                    Call(mb, "Start", new object[0]);
                }
            }
        }

        private static void Each(string message)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
            {
                if (mb.started && Runs(mb))
                {
                    Call(mb, message, new object[0]);
                }
            }
        }

        internal static void Wake(GameObject go)
        {
            if (building || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToList())
            {
                if (!c.awoken && !c.destroyed)
                {
                    c.awoken = true;
                    Call(c, "Awake", new object[0]);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            }
            return methods[(type, name)] = found;
        }

        // Calls a message method by name at any visibility; false when the component has none.
        internal static bool Call(Component target, string name, object[] args)
        {
            MethodInfo m = target is MonoBehaviour ? Find(target.GetType(), name) : null;
            if (m == null)
            {
                return false;
            }
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length > 1 || (ps.Length == 1 && (args.Length == 0 || (args[0] == null ? ps[0].ParameterType.IsValueType : !ps[0].ParameterType.IsInstanceOfType(args[0])))))
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name);
                return true;
            }
            try
            {
                m.Invoke(target, ps.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void Send(GameObject go, string name, object[] args)
        {
            bool received = false;
            foreach (Component c in go.components.ToList())
            {
                received |= Call(c, name, args);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (Advance(c))
            {
                coroutines.Add(c);
            }
            return c;
        }

        // Runs a coroutine to its next yield; false once it has ended.
        private static bool Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            // Any yield other than WaitForSeconds or WaitForSecondsRealtime just resumes on a
            // later step, including a nested coroutine or WaitUntil, while Unity waits for a
            // yielded coroutine to finish.
            float wait = c.routine.Current is WaitForSeconds w ? w.seconds : c.routine.Current is WaitForSecondsRealtime r ? r.seconds : 0f;
            c.resumeAt = Time.time + Math.Max(wait, Time.deltaTime / 2);
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.stopped || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                }
                else if (Time.time + 1e-4f >= c.resumeAt && !Advance(c))
                {
                    coroutines.Remove(c);
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (var due in invokes.Where(i => Time.time + 1e-4f >= i.at).ToList())
            {
                invokes.Remove(due);
                if (!due.owner.destroyed && due.owner.gameObject.activeInHierarchy)
                {
                    Call(due.owner, due.method, new object[0]);
                }
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is not null)
            {
                destroys.Add((obj, Time.time + t));
            }
        }

        private static void RunDestroys()
        {
            foreach (var due in destroys.Where(d => Time.time + 1e-4f >= d.at).ToList())
            {
                destroys.Remove(due);
                if (due.obj.destroyed)
                {
                    continue;
                }
                if (due.obj is GameObject go)
                {
                    DestroyTree(go);
                }
                else if (due.obj is Component c && !(c is Transform))
                {
                    // Only OnDestroy is sent here, while Unity first sends OnDisable to an enabled
                    // behaviour that is being destroyed.
                    if (c.awoken)
                    {
                        Call(c, "OnDestroy", new object[0]);
                    }
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
            destroys.RemoveAll(d => d.obj.destroyed);
        }

        private static void DestroyTree(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            // As with a single component, no OnDisable comes before OnDestroy here, unlike Unity.
            foreach (Component c in tree.SelectMany(o => o.components).Where(c => c.awoken).ToList())
            {
                Call(c, "OnDestroy", new object[0]);
            }
            go.transform.parent?.children.Remove(go.transform);
            foreach (GameObject o in tree)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
        }

        private static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, into);
            }
        }

        private static void LoadPending()
        {
            string scene = pendingScene;
            if (scene == null)
            {
                return;
            }
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => o.transform.parent is null && !o.kept && !o.prefab).ToList())
            {
                DestroyTree(go);
            }
            if (!scenes.TryGetValue(scene, out Action build))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Scene = scene;
            building = true;
            build();
            building = false;
            foreach (GameObject go in objects.Where(o => o.transform.parent is null).ToList())
            {
                Wake(go);
            }
            RunDestroys();
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = CopyTree(source, map);
            building = wasBuilding;
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.localPosition = position.Value;
                copy.transform.localRotation = rotation;
            }
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            Wake(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            Transform s = source.transform;
            go.transform.localPosition = s.localPosition;
            go.transform.localRotation = s.localRotation;
            go.transform.localScale = s.localScale;
            map[source] = go;
            map[s] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in s.children)
            {
                go.transform.Adopt(CopyTree(child.gameObject, map).transform);
            }
            return go;
        }

        // Copies the serialized fields (public or [SerializeField]); references into the copied tree point at the copies.
        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    object value = f.GetValue(from);
                    // Values are copied by reference, so a serialized array, list or plain class
                    // instance is shared between the original and the clone; Unity's Instantiate
                    // gives the clone its own copies.
                    f.SetValue(to, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
                }
            }
        }
    }
}
