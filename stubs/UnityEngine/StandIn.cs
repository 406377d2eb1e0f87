// The engine stand-in's own controls and core (not Unity API): the frame loop (starts, FixedUpdate, Update, coroutines,
// invokes, LateUpdate, end-of-frame coroutines, destroys, level loads), the object registry, Instantiate's deep copy,
// the scene table and the scene-made objects, and input feeding for the player and the tests.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Marks a class outside the engine assembly (e.g. an NGUI replacement) that scene-made objects may make up on GetComponent.
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StandInTypeAttribute : Attribute { }

    public static class StandIn
    {
        // Scene table: index = scene index; name and the script classes the scene held. The player fills it.
        public static List<KeyValuePair<string, Type[]>> scenes = new List<KeyValuePair<string, Type[]>>();
        // Scripts that a scene holds lower in its hierarchy than a root: scene name -> (script class, path of the
        // object that holds it, starting with the name of a root object of that scene, e.g. "House/yard/Tree/TreeFbx").
        public static readonly Dictionary<string, List<KeyValuePair<Type, string>>> placeAt = new Dictionary<string, List<KeyValuePair<Type, string>>>();
        // Resources prefabs that held game scripts or parts: the Resources path -> the classes the prefab held, each on the
        // object at its path under the prefab's root (null: on the root).
        public static readonly Dictionary<string, KeyValuePair<Type, string>[]> prefabs = new Dictionary<string, KeyValuePair<Type, string>[]>();
        // Where a scene held its parts: "Root/path" (or a Resources prefab's "prefab path/child/path") -> local position,
        // rotation (Euler angles), scale (Vector3; null: as made) and layer (int; null: as made).
        public static readonly Dictionary<string, object[]> places = new Dictionary<string, object[]>();
        // The scenes loaded since the last non-additive load, in order (the player shows them).
        public static readonly List<string> loadedScenes = new List<string>();
        // Every live object, for the player's view of the screen.
        public static GameObject[] AllObjects { get { return objects.ToArray(); } }
        // The immediate-mode GUI buttons drawn in the last frame's OnGUI: screen rectangle (y up, as Input) and text.
        public static readonly List<KeyValuePair<Rect, string>> guiButtons = new List<KeyValuePair<Rect, string>>();
        // The on-screen keyboard the game opened last (iPhoneKeyboard.Open); the player types into it.
        public static iPhoneKeyboard keyboard;
        // Set by Application.Quit: the player ends.
        public static bool quit;
        // Folder under which dataPath, persistentDataPath and temporaryCachePath are made.
        public static string runFolder = Directory.GetCurrentDirectory();
        // Simulated length of one frame, in seconds.
        public static float frameStep = 1f / 30f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        // Engine components on scene objects whose class takes part in frames (overrides StandInFrame or
        // StandInFixedStep), in the order of their objects in 'objects' and, on one object, of its components.
        static readonly List<Component> framed = new List<Component>();
        static readonly Dictionary<Type, bool> framedTypes = new Dictionary<Type, bool>();
        static long joined;
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<int, bool>> pendingLoads = new List<KeyValuePair<int, bool>>();
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static int suspendAwake;
        static readonly Assembly engine = typeof(StandIn).Assembly;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float time, rate;
        }

        // ---------------------------------------------------------------- frame loop

        public static void Frame()
        {
            Time.Advance(frameStep);
            Input.NextFrame();
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (Live(mb)) Begin(mb);
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f && Time.fixedDeltaTime > 0f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixed = true;
                foreach (MonoBehaviour mb in behaviours.ToArray()) if (Live(mb)) { Begin(mb); Call(mb, "FixedUpdate"); }
                foreach (Component c in Framed()) c.StandInFixedStep();
                Time.inFixed = false;
            }
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (Live(mb)) { Begin(mb); Call(mb, "Update"); }
            RunCoroutines(false);
            RunInvokes();
            foreach (Component c in Framed()) c.StandInFrame();
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (Live(mb) && mb.started) Call(mb, "LateUpdate");
            guiButtons.Clear();
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (Live(mb) && mb.started) Call(mb, "OnGUI");
            RunCoroutines(true);
            RunDestroys();
            RunLoads();
        }

        // A scene object joins the live objects.
        internal static void Join(GameObject g)
        {
            g.order = ++joined;
            objects.Add(g);
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabledFlag && mb.go.activeInHierarchy; }

        static void Begin(MonoBehaviour mb)
        {
            if (mb.started || !mb.awoken) return;
            mb.started = true;
            Call(mb, "Start");
        }

        // The framed components that are live now (the others' hooks do nothing).
        static List<Component> Framed()
        {
            var list = new List<Component>();
            foreach (Component c in framed) if (!c.destroyed && c.go.activeInHierarchy) list.Add(c);
            return list;
        }

        // Where StandInAdded is called: keeps a component of a framed class on a scene object, placed after those of
        // its object and of the objects before it (objects only join 'objects' at its end, through Join).
        static void AddFramed(Component c)
        {
            if (c is MonoBehaviour || c is Transform || !c.go.inScene) return;
            Type t = c.GetType();
            if (!framedTypes.TryGetValue(t, out bool takesPart))
            {
                const BindingFlags hook = BindingFlags.Instance | BindingFlags.NonPublic;
                takesPart = t.GetMethod("StandInFrame", hook).DeclaringType != typeof(Component)
                    || t.GetMethod("StandInFixedStep", hook).DeclaringType != typeof(Component);
                framedTypes[t] = takesPart;
            }
            if (!takesPart) return;
            int at = framed.Count;
            while (at > 0 && framed[at - 1].go.order > c.go.order) at--;
            framed.Insert(at, c);
        }

        // ---------------------------------------------------------------- reflection on scripts

        static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();

        // The method a message of that name reaches: any access level, 0 or 1 parameter (with an argument, 1 first).
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            lock (methodCache)
            {
                if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
                MethodInfo best = null;
                for (Type t = type; t != null && best == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(All))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        int n = m.GetParameters().Length;
                        if (n > 1) continue;
                        if (best == null || (n == 1) == withArg) best = m;
                    }
                }
                methodCache[key] = best;
                return best;
            }
        }

        static readonly ConcurrentDictionary<(Type, string), MethodInfo> messageCache = new ConcurrentDictionary<(Type, string), MethodInfo>();

        // The method a message without an argument calls (FindMethod's, when it takes no parameter), or null.
        static MethodInfo MessageMethod(Type type, string name)
        {
            var key = (type, name);
            if (messageCache.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo m = FindMethod(type, name, false);
            if (m != null && m.GetParameters().Length != 0) m = null;
            messageCache[key] = m;
            return m;
        }

        internal static void Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = MessageMethod(mb.GetType(), message);
            if (m == null) return;
            object r = Invoke(mb, m, null);
            if (r is IEnumerator e && !mb.destroyed) StartCoroutine(mb, e, message);
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        // SendMessage to one GameObject: every script on it with a method of that name (inactive objects get none).
        internal static bool Deliver(GameObject g, string method, object value)
        {
            if (!g.activeInHierarchy) return false;
            bool got = false;
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), method, value != null);
                if (m == null) continue;
                got = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    object arg = value;
                    if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
                    else if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible)
                        try { arg = Convert.ChangeType(arg, pt); } catch (Exception) { }
                    args = new[] { arg };
                }
                object r = Invoke(c, m, args);
                if (r is IEnumerator e) StartCoroutine((MonoBehaviour)c, e, method);
            }
            return got;
        }

        internal static void SendToAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed && mb.go.activeInHierarchy) Call(mb, message);
        }

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            lock (typeCache)
            {
                if (typeCache.TryGetValue(name, out Type t)) return t;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a.IsDynamic || a.FullName.StartsWith("System") || a.FullName.StartsWith("Microsoft")) continue;
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type x in types)
                        if (x != null && x.Name == name && typeof(Component).IsAssignableFrom(x)) { t = x; break; }
                    if (t != null) break;
                }
                typeCache[name] = t;
                return t;
            }
        }

        // ---------------------------------------------------------------- components and life

        // Engine types and [StandInType] classes: what a scene-made object may make up on GetComponent.
        public static bool IsSceneType(Type t)
        {
            return t.Assembly == engine || t.IsDefined(typeof(StandInTypeAttribute), false);
        }

        // The class that GetComponent makes up for a scene type (a concrete one), or null.
        internal static Type ConcreteType(Type t)
        {
            if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform)) return null;
            if (!t.IsAbstract) return t;
            string name = t == typeof(Renderer) ? "MeshRenderer" : t == typeof(Collider) ? "BoxCollider" : null;
            Type c = name == null ? null : engine.GetType("UnityEngine." + name);
            return c != null && t.IsAssignableFrom(c) && !c.IsAbstract ? c : null;
        }

        internal static Component AddComponent(GameObject g, Type type, bool awake)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add " + type);
                return null;
            }
            if (type == typeof(Transform)) return g.transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && g.GetComponents(req).Length == 0)
                    {
                        Type made = ConcreteType(req) ?? (req.IsAbstract ? null : req);
                        if (made != null) AddComponent(g, made, awake);
                    }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = g;
            g.components.Add(c);
            AddFramed(c);
            c.StandInAdded();
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (awake && suspendAwake == 0 && g.activeInHierarchy) Awaken(mb);
            }
            return c;
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (!mb.destroyed && mb.enabledFlag && mb.go.activeInHierarchy) Enable(mb);
        }

        // OnEnable, unless it was the last of the two called.
        static void Enable(MonoBehaviour mb)
        {
            if (mb.enableCalled) return;
            mb.enableCalled = true;
            Call(mb, "OnEnable");
        }

        // OnDisable, if OnEnable was the last of the two called.
        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Call(mb, "OnDisable");
        }

        // After a change of active state or parent: Awake/OnEnable what became active, OnDisable what did not.
        internal static void RefreshActive(GameObject g)
        {
            if (g == null || g.destroyed || !g.inScene || suspendAwake > 0) return;
            bool act = g.activeInHierarchy;
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (act)
                {
                    if (!mb.awoken) Awaken(mb);
                    else if (mb.enabledFlag) Enable(mb);
                }
                else
                {
                    Disable(mb);
                    StopCoroutines(mb, x => true);
                }
            }
            foreach (Transform child in g.transform.children.ToArray()) RefreshActive(child.go);
        }

        internal static void RefreshEnabled(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy || suspendAwake > 0) return;
            if (mb.enabledFlag)
            {
                if (!mb.awoken) Awaken(mb);
                else Enable(mb);
            }
            else Disable(mb);
        }

        // Whether Destroy was called on the object (or an object above it) and it goes at the end of this frame.
        public static bool Destroying(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parentTr)
                if (pendingDestroy.Exists(p => ReferenceEquals(p.Key, t.go) && p.Value <= Time.time + 1e-5f)) return true;
            return false;
        }

        internal static void ScheduleDestroy(Object o, float time)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(o, time));
        }

        static void RunDestroys()
        {
            foreach (var p in pendingDestroy.ToArray())
            {
                if (p.Value > Time.time + 1e-5f) continue;
                pendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = new List<GameObject>();
                Gather(g.transform, tree);
                foreach (GameObject x in tree)
                    foreach (Component c in x.components.ToArray())
                        if (c is MonoBehaviour mb) Disable(mb);
                foreach (GameObject x in tree)
                    foreach (Component c in x.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                if (g.transform.parentTr != null) g.transform.parentTr.children.Remove(g.transform);
                g.transform.parentTr = null;
                foreach (GameObject x in tree)
                {
                    foreach (Component c in x.components.ToArray()) Forget(c);
                    x.destroyed = true;
                    objects.Remove(x);
                }
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                Forget(c);
                if (c.go != null) c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Gather(Transform t, List<GameObject> list)
        {
            list.Add(t.go);
            foreach (Transform c in t.children.ToArray()) Gather(c, list);
        }

        static void Forget(Component c)
        {
            if (c.destroyed) return;
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                StopCoroutines(mb, x => true);
                invokes.RemoveAll(i => i.owner == mb);
            }
            else
            {
                framed.Remove(c);
                c.StandInDestroyed();
            }
        }

        internal static GameObject FindObject(string path)
        {
            string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            foreach (GameObject g in objects.ToArray())
            {
                if (g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
                Transform t = g.transform.parentTr;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    ok = t != null && t.go.name == parts[i];
                    if (ok) t = t.parentTr;
                }
                if (ok && (!path.StartsWith("/") || t == null)) return g;
            }
            return null;
        }

        // ---------------------------------------------------------------- coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { c.done = true; return; }
            c.wait = c.routine.Current;
            c.resumeFrame = Time.frameCount + 1;
            if (c.wait is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.frameCount >= c.resumeFrame && Time.time >= c.resumeTime - 1e-5f;
            if (w is Coroutine n) return n.done;
            if (w is WWW www) return www.isDone;
            if (w is AsyncOperation op) return op.isDone;
            return Time.frameCount >= c.resumeFrame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines) if (c.owner == mb && which(c)) c.done = true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate)
        {
            invokes.Add(new Invocation { owner = mb, method = method, time = Time.time + delay, rate = rate });
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.time - 1e-5f) continue;
                if (i.rate < 0f) invokes.Remove(i);
                else i.time += Math.Max(i.rate, frameStep);
                MethodInfo m = MessageMethod(i.owner.GetType(), i.method);
                if (m != null) Invoke(i.owner, m, null);
                else Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The thing you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (src == null)
            {
                Object copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, typeof(Object));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src.transform, null, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var p in pairs)
            {
                CopyFields(p.Key, p.Value, map, p.Value is MonoBehaviour ? typeof(MonoBehaviour) : p.Value is Behaviour ? typeof(Behaviour) : typeof(Component));
                if (p.Key is Behaviour b) ((Behaviour)p.Value).enabledFlag = b.enabledFlag;
            }
            root.transform.localPosition = position ?? src.transform.position;
            root.transform.localRotation = rotation ?? src.transform.rotation;
            var tree = new List<GameObject>();
            Gather(root.transform, tree);
            foreach (GameObject g in tree) { g.inScene = true; Join(g); }
            foreach (var p in pairs)
            {
                if (p.Value is MonoBehaviour mb) behaviours.Add(mb);
                else { AddFramed(p.Value); p.Value.StandInAdded(); }
            }
            RefreshActive(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(Transform src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject s = src.go;
            var g = new GameObject(s.name, false) { tag = s.tag, layer = s.layer };
            g.activeFlag = s.activeFlag;
            g.sceneMade = s.sceneMade;
            g.held = s.held;
            map[s] = g;
            map[src] = g.transform;
            g.transform.localPosition = src.localPosition;
            g.transform.localRotation = src.localRotation;
            g.transform.localScale = src.localScale;
            if (parent != null) { g.transform.parentTr = parent; parent.children.Add(g.transform); }
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.children) CloneTree(child, g.transform, map, pairs);
            return g;
        }

        static object New(Type t)
        {
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // Copies the fields declared below 'stop': all of them for engine classes, the serialized ones for scripts.
        static void CopyFields(object src, object dst, Dictionary<object, object> map, Type stop)
        {
            for (Type k = src.GetType(); k != null && k != stop && k != typeof(object); k = k.BaseType)
            {
                bool all = k.Assembly == engine;
                foreach (FieldInfo f in k.GetFields(All))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (!all && !Serialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, all));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool engineOwned)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object r) ? r : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || v is Type) return v;
            if (map.TryGetValue(v, out object seen)) return seen;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, engineOwned), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (object x in (IList)v) copy.Add(CopyValue(x, map, engineOwned));
                return copy;
            }
            if (engineOwned && v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (DictionaryEntry e in d) copy[CopyValue(e.Key, map, true)] = CopyValue(e.Value, map, true);
                return copy;
            }
            if (t.Assembly == engine || (t.IsDefined(typeof(SerializableAttribute), false) && !IsSystem(t)))
            {
                object copy = New(t);
                map[v] = copy;
                CopyFields(v, copy, map, typeof(object));
                return copy;
            }
            return v;
        }

        static bool IsSystem(Type t) { return t.Namespace != null && t.Namespace.StartsWith("System"); }

        // Unity's serialization rule for a script field: public or [SerializeField], not [NonSerialized], of a kind it stores.
        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return Storable(f.FieldType, true);
        }

        static bool Storable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && Storable(t.GetElementType(), false);
            if (t.IsGenericType)
                return allowCollection && t.GetGenericTypeDefinition() == typeof(List<>) && Storable(t.GetGenericArguments()[0], false);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.Assembly == engine && t.IsValueType || (t.IsDefined(typeof(SerializableAttribute), false) && !IsSystem(t));
        }

        // ---------------------------------------------------------------- scenes

        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

        internal static void QueueLoad(int index, bool additive, AsyncOperation op)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
                if (op != null) op.Finish();
                return;
            }
            pendingLoads.Add(new KeyValuePair<int, bool>(index, additive));
            if (op != null) pendingOps.Add(op);
        }

        internal static bool Loading { get { return pendingLoads.Count > 0; } }

        static void RunLoads()
        {
            while (pendingLoads.Count > 0)
            {
                var load = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                LoadNow(load.Key, load.Value);
            }
            foreach (AsyncOperation op in pendingOps) op.Finish();
            pendingOps.Clear();
        }

        static void LoadNow(int index, bool additive)
        {
            if (!additive)
                foreach (GameObject g in objects.ToArray())
                    if (!g.destroyed && g.transform.parentTr == null && !g.keepOnLoad) DestroyNow(g);
            var roots = new List<GameObject>();
            var made = new List<Component>();
            var buttons = new List<GameObject>();
            placeAt.TryGetValue(scenes[index].Key, out var placed);
            placed = placed ?? new List<KeyValuePair<Type, string>>();
            suspendAwake++;
            try
            {
                foreach (Type t in scenes[index].Value)
                {
                    // An NGUI screen (one whose parts the scene gave button messages) lies on the UI layer, seen by the UI camera.
                    bool ui = IsScreen(placed, t.Name);
                    var g = new GameObject(t.Name) { sceneMade = true, layer = ui ? UILayer : 0 };
                    roots.Add(g);
                    Component c = AddComponent(g, t, false);
                    if (c != null) { Fill(c, 0); made.Add(c); }
                }
                foreach (var place in placed)
                {
                    Type t = place.Key;
                    // "path=Function": an NGUI button's message, sent to the nearest object above it whose script has that method.
                    string[] message = place.Value.Split('=');
                    // "path!": a screen the scene held switched off directly under its root, beside the screen that opens it.
                    bool off = message[0].EndsWith("!");
                    string path = message[0].TrimEnd('!');
                    GameObject root = roots.Find(r => r.name == path.Split('/')[0]);
                    if (root == null) continue;
                    List<Transform> targets = Parts(roots, path);
                    foreach (GameObject g in targets.ConvertAll(x => x.gameObject))
                    {
                        if (off) { g.transform.parent = root.transform; g.SetActive(false); }
                        // So is an NGUI screen held lower down (below a root that is not one).
                        if (message.Length == 1 && IsScreen(placed, path)) g.layer = UILayer;
                        Component c = g.GetComponents(t).Length > 0 ? g.GetComponents(t)[0] : AddComponent(g, t, false);
                        if (c != null && message.Length > 1) { Button(c, message[1]); buttons.Add(g); }
                        else if (c != null) { Fill(c, 0); made.Add(c); }
                    }
                }
                Link(made);
                PlaceButtons(buttons, roots);
                foreach (var place in places)
                    Place(Parts(roots, place.Key), place.Value);
            }
            finally { suspendAwake--; }
            if (uiCamera != null) RefreshActive(uiCamera);
            if (!additive) { Application.SetLoaded(index, scenes[index].Key); loadedScenes.Clear(); }
            loadedScenes.Add(scenes[index].Key);
            foreach (GameObject g in roots) RefreshActive(g);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.go.activeInHierarchy)
                {
                    MethodInfo m = FindMethod(mb.GetType(), "OnLevelWasLoaded", true);
                    if (m != null && m.GetParameters().Length == 1) Invoke(mb, m, new object[] { index });
                }
        }

        // As a scene file would: each serialized, not hidden, still empty field of an engine or [StandInType] type gets
        // a child object named after the field (with that component), an art placeholder, or the TextAsset of that name;
        // other empty serialized fields get what Unity's serializer gives (an empty string, array or list, a new object).
        static void Fill(Component c, int depth)
        {
            string under = PathOf(c.transform.parentTr) + "/";
            for (Type k = c.GetType(); k != null && k != typeof(MonoBehaviour) && k != typeof(Component); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(All))
                {
                    if (!Serialized(f) || emptyFields.Contains(k.Name + "." + f.Name) || emptyFields.Contains(under + k.Name + "." + f.Name)) continue;
                    Type ft = f.FieldType;
                    // A scene's array of parts (arraySizes) replaces the array the field was initialised with, as Unity's serializer does.
                    if (f.GetValue(c) != null && !(ft.IsArray && PartLength(c.GetType(), f.Name) > 0)) continue;
                    object value = null;
                    if (ft == typeof(string)) value = "";
                    else if (ft.IsArray)
                    {
                        Type et = ft.GetElementType();
                        bool part = et == typeof(GameObject) || et == typeof(Transform) || typeof(Component).IsAssignableFrom(et) && IsSceneType(et) && ConcreteType(et) != null;
                        int n = IsArt(et) ? ArtLength(c.GetType(), f.Name) : part ? PartLength(c.GetType(), f.Name) : 0;
                        // Parts of a game script's type: their objects now, the scripts placed on them (scene table), Link fills the array.
                        if (IsScript(et)) for (int i = 0; i < PartLength(c.GetType(), f.Name); i++) Child(c, f.Name + i);
                        Array arr = Array.CreateInstance(et, n);
                        for (int i = 0; i < n; i++)
                        {
                            if (!part) { arr.SetValue(Blank(et, i.ToString()), i); continue; }
                            GameObject g = Child(c, sameParts.TryGetValue(c.GetType().Name + "." + f.Name + i, out string same) ? same : f.Name + i);
                            arr.SetValue(et == typeof(GameObject) ? g : et == typeof(Transform) ? g.transform : (object)g.GetComponent(et), i);
                        }
                        value = arr;
                    }
                    else if (ft.IsGenericType)
                    {
                        var list = (System.Collections.IList)Activator.CreateInstance(ft);
                        Type et = ft.GetGenericArguments()[0];
                        if (list != null && ft.GetGenericArguments().Length == 1 && IsArt(et))
                            for (int i = 0; i < ArtLength(c.GetType(), f.Name); i++) list.Add(Blank(et, i.ToString()));
                        value = list ?? Activator.CreateInstance(ft);
                    }
                    else if (!typeof(Object).IsAssignableFrom(ft)) value = ft.IsValueType ? null : New(ft);
                    else if (f.IsDefined(typeof(HideInInspector), false)) continue;
                    else if (ft == typeof(GameObject)) value = prefabFields.Contains(k.Name + "." + f.Name) ? Template(c, f.Name) : Child(c, f.Name);
                    else if (ft == typeof(Transform)) value = Child(c, f.Name).transform;
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        // A part of an abstract engine type (e.g. GUIElement) that an array's item already made.
                        if (IsSceneType(ft) && ConcreteType(ft) == null && Made(c, f.Name) is GameObject made0)
                            value = made0.GetComponents(ft).Length > 0 ? made0.GetComponents(ft)[0] : null;
                        if (!IsSceneType(ft) || ConcreteType(ft) == null) { if (value != null) f.SetValue(c, value); continue; }
                        Component made = Child(c, f.Name).GetComponent(ft);
                        if (made != null && depth < 1) Fill(made, depth + 1);
                        value = made;
                    }
                    else if (ft == typeof(TextAsset)) value = Resources.FindText(f.Name);
                    else if (typeof(Object).IsAssignableFrom(ft) && ft.Assembly == engine) value = Blank(ft, f.Name);
                    if (value != null) f.SetValue(c, value);
                }
            }
        }

        // The part at that path is an NGUI screen: the screen of buttons the scene gave messages.
        static bool IsScreen(List<KeyValuePair<Type, string>> placed, string path)
        {
            return placed.Exists(p => p.Value.StartsWith(path + "/") && p.Value.Contains("=") && ScreenOf(placed, p.Value) == path);
        }

        // The screen a button of the scene table belongs to: the path of the deepest script placed above it, else its root.
        static string ScreenOf(List<KeyValuePair<Type, string>> placed, string button)
        {
            string screen = button.Substring(0, button.IndexOf('/'));
            foreach (var p in placed)
            {
                string path = p.Value.TrimEnd('!');
                if (!p.Value.Contains("=") && button.StartsWith(path + "/") && path.Length > screen.Length) screen = path;
            }
            return screen;
        }

        // The child of that name; one that a script's field made beside (under an object above) 'at' is held here, as the
        // scene held it lower down; else Find's (a new part on scene-made objects).
        static Transform Part(Transform at, string name)
        {
            Transform found = at.children.Find(c => c.go.name == name && !c.destroyed);
            for (Transform up = at.parentTr; found == null && up != null; up = up.parentTr)
            {
                Transform beside = up.children.Find(c => c.go.name == name && !c.destroyed && c.go.sceneMade);
                if (beside != null) { beside.parent = at; found = beside; }
            }
            return found ?? at.Find(name);
        }

        // The layer of the NGUI screens, which the UI camera sees (and no other scene camera needs).
        public const int UILayer = 5;

        // An NGUI button as its prefab held it: a box collider and a message to the handler above it (a checkbox: its
        // event to its receiver).
        static void Button(Component message, string function)
        {
            Transform to = message.transform;
            while (to != null && !to.go.components.Exists(c => c is MonoBehaviour && FindMethod(c.GetType(), function, true) != null)) to = to.parentTr;
            Type t = message.GetType();
            t.GetField("functionName").SetValue(message, function);
            (t.GetField("target") ?? t.GetField("eventReceiver")).SetValue(message, to != null ? to.go : null);
            if (message.go.GetComponents(typeof(Collider)).Length == 0) AddComponent(message.go, typeof(BoxCollider), false);
        }

        static GameObject uiCamera;

        // Each button of an NGUI screen has its own place on the screen (a cell of a grid over it, in the screen's pixels, as
        // NGUI's root lays its screens out), in front of the screens loaded before, as is the rest of a screen loaded over
        // them (its lists); the UI camera, made with the first screen, looks at them.
        static void PlaceButtons(List<GameObject> buttons, List<GameObject> over)
        {
            if (buttons.Count == 0) return;
            if (uiCamera == null || uiCamera.destroyed)
            {
                over = null;
                uiCamera = new GameObject("UICamera") { layer = UILayer, keepOnLoad = true };
                Camera cam = (Camera)AddComponent(uiCamera, typeof(Camera), false);
                cam.orthographic = true;
                cam.orthographicSize = Screen.height / 2f;
                cam.depth = 10;
                cam.cullingMask = 1 << UILayer;
                cam.clearFlags = CameraClearFlags.Depth;
                cam.farClipPlane = 2000f;
                uiCamera.transform.position = new Vector3(0f, 0f, -1000f);
                AddComponent(uiCamera, FindType("UICamera"), true);
            }
            float front = -(++uiScreens);
            if (over != null) foreach (GameObject root in over) if (root.layer == UILayer) root.transform.position = new Vector3(0f, 0f, front);
            for (int i = 0; i < buttons.Count; i++)
            {
                int col = i % 11, row = i / 11 % 11;
                buttons[i].transform.position = new Vector3(-420f + 84f * col, 280f - 56f * row, front);
                BoxCollider box = (BoxCollider)buttons[i].GetComponents(typeof(BoxCollider))[0];
                box.size = new Vector3(40f, 16f, 0.5f);
            }
        }

        static int uiScreens;

        // As a scene file links them: an empty serialized field of a game script's type gets the script of that type
        // that the same scene holds.
        static void Link(List<Component> made)
        {
            foreach (Component c in made)
                for (Type k = c.GetType(); k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                    foreach (FieldInfo f in k.GetFields(All))
                    {
                        if (f.IsStatic || f.IsInitOnly || f.IsLiteral || emptyFields.Contains(k.Name + "." + f.Name)) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        int n = f.FieldType.IsArray && IsScript(f.FieldType.GetElementType()) ? PartLength(c.GetType(), f.Name) : 0;
                        if (n > 0 && f.GetValue(c) is Array { Length: 0 })
                        {
                            Array arr = Array.CreateInstance(f.FieldType.GetElementType(), n);
                            for (int i = 0; i < n; i++) arr.SetValue(made.Find(o => f.FieldType.GetElementType().IsInstanceOfType(o) && o.transform.parentTr == c.transform && o.name == f.Name + i), i);
                            f.SetValue(c, arr);
                        }
                        if (f.GetValue(c) != null) continue;
                        if (!typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) || IsSceneType(f.FieldType)) continue;
                        // The one of that name on the script's own object or below it first (several screens of a
                        // scene may each hold an "input" of their own).
                        Component other = made.Find(o => f.FieldType.IsInstanceOfType(o) && o.name == f.Name && o.transform.IsChildOf(c.transform))
                            ?? made.Find(o => f.FieldType.IsInstanceOfType(o) && o.name == f.Name)
                            ?? made.Find(o => f.FieldType.IsInstanceOfType(o));
                        if (other != null) f.SetValue(c, other);
                    }
        }

        // An array or list of art in a scene lists blank placeholders named by their index: as many as arraySizes
        // gives for that script's field ("Class.field"), else ten.
        public static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int>();

        // Serialized fields ("Class.field") that the scene left empty: the script sets them at run time; "Root/path/Class.field":
        // only on the scripts of the parts under that path.
        public static readonly HashSet<string> emptyFields = new HashSet<string>();

        static string PathOf(Transform t) => t == null ? "" : t.parentTr == null ? t.go.name : PathOf(t.parentTr) + "/" + t.go.name;

        static int ArtLength(Type script, string field)
        {
            int n = PartLength(script, field);
            return n > 0 ? n : 10;
        }

        // An array of scene objects held as many children (named field0, field1...) as arraySizes gives; else none.
        static int PartLength(Type script, string field)
        {
            for (Type k = script; k != null; k = k.BaseType)
                if (arraySizes.TryGetValue(k.Name + "." + field, out int n)) return n;
            return 0;
        }

        static bool IsScript(Type t) { return typeof(MonoBehaviour).IsAssignableFrom(t) && !IsSceneType(t); }

        static bool IsArt(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)
                && t != typeof(TextAsset) && t.Assembly == engine;
        }

        // Array items that are the object of another field of the same script: "Class.fieldN" -> that field's name.
        public static readonly Dictionary<string, string> sameParts = new Dictionary<string, string>();

        // The child of that name the fill made already (an array item that is also another field's part).
        static GameObject Made(Component owner, string name)
        {
            foreach (Transform t in owner.transform.children)
                if (t.go.name == name && t.go.sceneMade && !t.destroyed) return t.go;
            return null;
        }

        // Serialized GameObject fields ("Class.field") that held a prefab, which the script instantiates: kept below the
        // script's object (for the scene table's paths) but not in the scene, so never updated, shown or hit.
        public static readonly HashSet<string> prefabFields = new HashSet<string>();

        static GameObject Template(Component owner, string name)
        {
            var g = new GameObject(name, false) { sceneMade = true, layer = owner.go.layer };
            g.transform.parentTr = owner.transform;
            owner.transform.children.Add(g.transform);
            return g;
        }

        static GameObject Child(Component owner, string name)
        {
            if (sameParts.ContainsValue(name) && Made(owner, name) is GameObject made) return made;
            var g = new GameObject(name, owner.go.inScene) { sceneMade = true, layer = owner.go.layer };
            g.transform.parent = owner.transform;
            return g;
        }

        // A blank art placeholder (texture, material, font, clip, mesh...) of that type and name.
        internal static Object Blank(Type t, string name)
        {
            if (t == typeof(GameObject)) return Prefab(name);
            if (t.IsAbstract || t == typeof(Object)) t = typeof(Texture).IsAssignableFrom(t) ? typeof(Texture2D) : null;
            if (t == null || typeof(Component).IsAssignableFrom(t)) return null;
            object o = null;
            foreach (ConstructorInfo ctor in t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] ps = ctor.GetParameters();
                if (ps.Length == 0) { o = ctor.Invoke(null); break; }
                if (o == null && Array.TrueForAll(ps, p => p.ParameterType == typeof(int)))
                    o = ctor.Invoke(Array.ConvertAll(ps, p => (object)1));
            }
            var obj = (Object)(o ?? RuntimeHelpers.GetUninitializedObject(t));
            obj.name = name;
            return obj;
        }

        // A blank prefab: a scene-made GameObject in no scene, which Instantiate copies.
        internal static GameObject Prefab(string name)
        {
            return new GameObject(name, false) { sceneMade = true };
        }

        // A prefab that holds game scripts or parts, as the prefab file held them (see prefabs), its parts where it held
        // them (places under its Resources path).
        internal static GameObject Prefab(string path, KeyValuePair<Type, string>[] scripts)
        {
            GameObject g = Prefab(path.Substring(path.LastIndexOf('/') + 1));
            var made = new List<Component>();
            foreach (var script in scripts)
            {
                Transform at = script.Value == null ? g.transform : g.transform.Find(script.Value);
                // The parts on a named path (a model's bones and boxes) hold what the table lists, no made-up components.
                for (Transform t = at; t != g.transform; t = t.parentTr) t.go.held = true;
                Component c = AddComponent(at.go, script.Key, false);
                if (c != null) { Fill(c, 0); made.Add(c); }
            }
            Link(made);
            foreach (var place in places)
                if (place.Key.StartsWith(path + "/")) Place(Parts(g.transform, place.Key.Substring(path.Length + 1)), place.Value);
            return g;
        }

        // Sets where the parts were held: local position, Euler angles, scale and layer (null: as made).
        static void Place(List<Transform> parts, object[] place)
        {
            foreach (Transform t in parts)
            {
                if (place[0] is Vector3 pos) t.localPosition = pos;
                if (place[1] is Vector3 euler) t.localEulerAngles = euler;
                if (place[2] is Vector3 scale) t.localScale = scale;
                if (place[3] is int layer) t.gameObject.layer = layer;
            }
        }

        // The parts a path names under the scene's roots ("Root/a/b"; none if no root has that name).
        static List<Transform> Parts(List<GameObject> roots, string path)
        {
            int cut = path.IndexOf('/');
            GameObject root = roots.Find(r => r.name == (cut < 0 ? path : path.Substring(0, cut)));
            return root == null ? new List<Transform>() : Parts(root.transform, cut < 0 ? "" : path.Substring(cut + 1));
        }

        // The parts at a path of child names below 'at' ("" for 'at' itself); "prefix*" stands for every child whose
        // name starts with prefix.
        static List<Transform> Parts(Transform at, string path)
        {
            var targets = new List<Transform> { at };
            if (path.Length > 0)
                foreach (string part in path.Split('/'))
                {
                    var next = new List<Transform>();
                    foreach (Transform t in targets)
                        if (!part.EndsWith("*")) next.Add(Part(t, part));
                        else foreach (Transform child in t) if (child.name.StartsWith(part.TrimEnd('*'))) next.Add(child);
                    targets = next;
                }
            return targets;
        }

        // ---------------------------------------------------------------- input feeding

        // A touch that begins in one frame and ends in the next, with the left mouse button down and up in those frames.
        public static void Tap(Vector2 screenPos)
        {
            Input.Queue(new Input.FrameInput { touch = TouchPhase.Began, pos = screenPos, mouseDown = true });
            Input.Queue(new Input.FrameInput { touch = TouchPhase.Ended, pos = screenPos, mouseUp = true });
        }

        // A touch (and left mouse button) pressed at 'from', moved over some frames to 'to', released there.
        public static void Drag(Vector2 from, Vector2 to, int steps = 5)
        {
            Input.Queue(new Input.FrameInput { touch = TouchPhase.Began, pos = from, mouseDown = true });
            for (int i = 1; i <= steps; i++)
            {
                float k = (float)i / steps;
                var p = new Vector2(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k);
                Input.Queue(new Input.FrameInput { touch = TouchPhase.Moved, pos = p });
            }
            Input.Queue(new Input.FrameInput { touch = TouchPhase.Ended, pos = to, mouseUp = true });
        }

        // Text into the open on-screen keyboard; done closes it, as the keyboard's return key does.
        public static void TypeText(string text, bool done)
        {
            if (keyboard == null) throw new InvalidOperationException("no keyboard is open");
            keyboard.text = text;
            if (done) keyboard.done = true;
        }

        // A key that is down for one frame.
        public static void Key(KeyCode key)
        {
            Input.Queue(new Input.FrameInput { key = key });
        }
    }
}
