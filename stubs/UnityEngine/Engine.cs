// Stand-in for the Unity engine (not Unity itself): the frame loop, script lifecycle, Instantiate and the
// host calls that a test or the example uses to play Unity's part (Reset, Step, Run, Prefab, OpenScene).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<(MonoBehaviour target, string method, float due, long seq)> invokes = new List<(MonoBehaviour, string, float, long)>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();
        static long invokeSeq;
        internal static (string name, int buildIndex) scene = ("", 0);
        internal static (string name, int buildIndex)? pendingScene;

        // Exceptions thrown by script callbacks (logged, as Unity does, while the frame goes on) and Debug.Log lines.
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static readonly List<string> Logs = new List<string>();
        // Scene names by build index, as the build settings list them.
        public static readonly List<string> BuildScenes = new List<string>();

        // Clears the scene, the clock, input and loaded resources; static singletons of the scripts are
        // cleared too, as Unity's domain reload does. PlayerPrefs stay on disk.
        public static void Reset()
        {
            foreach (var go in objects) go.destroyed = true;
            foreach (var c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            colliders.Clear();
            invokes.Clear();
            destroys.Clear();
            Physics.contacts.Clear();
            Exceptions.Clear();
            Logs.Clear();
            BuildScenes.Clear();
            scene = ("", 0);
            pendingScene = null;
            Time.Reset();
            Input.Reset();
            Resources.cache.Clear();
            PlayerPrefs.Reload();
            Application.targetFrameRate = -1;
            Screen.SetResolution(1920, 1080, false);
            // Every Reset reseeds Random with 1, so each run repeats the same sequence; Unity
            // seeds its generator differently on each launch.
            Random.InitState(1);
            ClearScriptStatics();
        }

        // One frame: Start for new scripts, FixedUpdate and physics, Update, due Invokes, then destroys and scene loads.
        public static void Step()
        {
            Input.BeginFrame();
            Time.Advance();
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.started && mb.awoken && Live(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            if (Time.deltaTime > 0)
            {
                // FixedUpdate and the physics step run exactly once per frame with that frame's
                // deltaTime, and not at all when deltaTime is 0. Unity instead runs them zero or
                // more times a frame on its fixed timestep.
                Dispatch("FixedUpdate");
                Physics.Simulate(Time.deltaTime);
            }
            Dispatch("Update");
            RunInvokes();
            FinishFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.fixedDeltaTime);
            for (int i = 0; i < frames; i++) Step();
        }

        // A prefab: an asset outside the scene (no callbacks, not found by tag) that Instantiate copies.
        // Objects parented under it become part of it.
        public static GameObject Prefab(string name) => new GameObject(name, true);

        // Opens a scene as the host: everything not kept with DontDestroyOnLoad goes.
        public static void OpenScene(string name, int buildIndex)
        {
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && !go.asset && !go.dontDestroy) DestroyNow(go);
            scene = (name, buildIndex);
        }

        static bool Live(Behaviour b) => !b.destroyed && b.isEnabled && b.go.inScene && b.go.activeInHierarchy;

        static void Dispatch(string message)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.started && Live(mb)) Call(mb, message);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                if (found != null) break;
            }
            return methods[(type, name, argCount)] = found;
        }

        // Calls a script message if the script has it; an exception is logged and the frame goes on.
        internal static bool Call(Component c, string message, params object[] args)
        {
            var m = FindMethod(c.GetType(), message, args.Length);
            if (m == null) return false;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static void SendMessage(GameObject go, string message, object value)
        {
            bool received = false;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed)
                    received |= value == null ? Call(c, message) || Call(c, message, new object[] { null }) : Call(c, message, value);
            // A message that no component answers throws here. Unity's SendMessage with the
            // default options only logs an error and goes on.
            if (!received) throw new MissingMethodException($"SendMessage {message} has no receiver on {go.name}");
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay) =>
            invokes.Add((target, method, Time.time + delay, invokeSeq++));

        static void RunInvokes()
        {
            var due = invokes.Where(i => i.due <= Time.time + 1e-4f).OrderBy(i => i.due).ThenBy(i => i.seq).ToList();
            invokes.RemoveAll(i => due.Contains(i));
            foreach (var i in due)
            {
                if (i.target.destroyed) continue;
                if (!Call(i.target, i.method))
                    Debug.LogException(new MissingMethodException($"Trying to Invoke method: {i.target.GetType().Name}.{i.method} couldn't be called."));
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null)) destroys.Add((obj, Time.time + delay));
        }

        static void FinishFrame()
        {
            var due = destroys.Where(d => d.due <= Time.time + 1e-4f).ToList();
            destroys.RemoveAll(d => d.due <= Time.time + 1e-4f);
            foreach (var d in due) DestroyNow(d.obj);
            if (pendingScene != null)
            {
                var next = pendingScene.Value;
                pendingScene = null;
                OpenScene(next.name, next.buildIndex);
            }
        }

        /// <summary>
        /// Destroyed scripts are only marked as destroyed and removed: this stub calls neither
        /// OnDisable nor OnDestroy, unlike Unity, which calls them on scripts that were active.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                    foreach (var c in go.components) Remove(c);
                    go.destroyed = true;
                    go.transform.parentTransform?.children.Remove(go.transform);
                    objects.Remove(go);
                    break;
                case Transform t:
                    Debug.LogException(new InvalidOperationException("Can't destroy Transform component of " + t.name));
                    break;
                case Component c:
                    Remove(c);
                    c.go.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void Remove(Component c)
        {
            c.destroyed = true;
            components.Remove(c);
            if (c is Collider collider) colliders.Remove(collider);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(r.m_Type0) == null) AddComponent(go, r.m_Type0);
            var comp = (Component)Activator.CreateInstance(type, true);
            if (comp is RectTransform rect) ReplaceTransform(go, rect);
            else go.Attach(comp);
            FillSerializedDefaults(comp);
            if (go.inScene && go.activeInHierarchy) Wake(comp);
            return comp;
        }

        static void ReplaceTransform(GameObject go, RectTransform rect)
        {
            Transform old = go.transform;
            rect.go = go;
            rect.local = old.local;
            rect.rotation = old.rotation;
            rect.localScale = old.localScale;
            rect.parentTransform = old.parentTransform;
            rect.children.AddRange(old.children);
            foreach (var child in old.children) child.parentTransform = rect;
            if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rect;
            go.components[0] = rect;
            components[components.IndexOf(old)] = rect;
            old.destroyed = true;
        }

        // Awake once, then OnEnable while enabled, as a component becomes active in the scene.
        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is MonoBehaviour mb && mb.isEnabled && !mb.destroyed) Call(mb, "OnEnable");
        }

        static void WakeTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Wake(c);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.active) WakeTree(child.gameObject);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool was = go.activeInHierarchy;
            // Deactivating an object calls nothing here, whereas Unity calls OnDisable on each
            // enabled script that leaves the active hierarchy.
            go.active = value;
            if (!was && go.activeInHierarchy && go.inScene) WakeTree(go);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.isEnabled == value) return;
            // Disabling a script calls nothing here, while Unity calls OnDisable; enabling calls
            // OnEnable only once Awake has run.
            b.isEnabled = value;
            if (value && b.awoken && b.go.inScene && b.go.activeInHierarchy) Call(b, "OnEnable");
        }

        // Instantiate: copies the whole hierarchy and its serialized fields; references inside it point at the copies.
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new ArgumentException("Instantiate takes a GameObject or a component");
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map, true);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component src && !(src is Transform))
                {
                    foreach (var f in SerializedFields(src.GetType())) f.SetValue(pair.Value, CopyValue(f.GetValue(src), map));
                    if (src is Behaviour b) ((Behaviour)pair.Value).isEnabled = b.isEnabled;
                }
            }
            if (parent != null) root.transform.SetParent(parent, false);
            else root.transform.local = source.transform.position;
            root.asset = false;
            if (root.inScene && root.activeInHierarchy) WakeTree(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, bool asRoot)
        {
            var go = new GameObject(src.name, asRoot) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = go;
            foreach (var c in src.components)
            {
                Component copy;
                if (c is Transform t)
                {
                    if (t is RectTransform srcRect)
                    {
                        var rect = (RectTransform)Activator.CreateInstance(t.GetType(), true);
                        ReplaceTransform(go, rect);
                        rect.anchoredPosition = srcRect.anchoredPosition;
                    }
                    copy = go.transform;
                    go.transform.local = t.local;
                    go.transform.rotation = t.rotation;
                    go.transform.localScale = t.localScale;
                }
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(copy);
                }
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var copy = CloneTree(child.gameObject, map, false);
                copy.transform.parentTransform = go.transform;
                go.transform.children.Add(copy.transform);
            }
            return go;
        }

        // Serialized fields, as Unity's serializer sees them: public ones and those marked [SerializeField].
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (serialized.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField))))
                        list.Add(f);
            return serialized[type] = list.ToArray();
        }

        static bool IsPlainSerializable(Type t) =>
            t.IsClass && t != typeof(string) && !t.IsArray && !typeof(Object).IsAssignableFrom(t)
            && !typeof(IList).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) list.Add(CopyValue(item, map));
                    return list;
            }
            // A field of a type Unity cannot serialize, such as a Dictionary, is handed over by
            // reference here, so the clone shares it with the original. Unity's Instantiate leaves
            // such a field as the new object's own constructor made it.
            if (!IsPlainSerializable(value.GetType())) return value;
            var clone = Activator.CreateInstance(value.GetType(), true);
            foreach (var f in SerializedFields(value.GetType())) f.SetValue(clone, CopyValue(f.GetValue(value), map));
            return clone;
        }

        // As Unity's serializer does, a new script gets empty strings, empty arrays and lists, and
        // instances of its [Serializable] classes in place of nulls.
        internal static void FillSerializedDefaults(object target, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsPlainSerializable(t))
                {
                    var value = Activator.CreateInstance(t, true);
                    FillSerializedDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        static void ClearScriptStatics()
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm == typeof(Engine).Assembly || !asm.GetReferencedAssemblies().Any(n => n.Name == "UnityEngine")) continue;
                foreach (var t in asm.GetTypes().Where(t => typeof(Object).IsAssignableFrom(t)))
                    foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly && typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
            }
        }
    }
}
