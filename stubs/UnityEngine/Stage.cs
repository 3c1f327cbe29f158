// Stand-in for the game engine (Unity): the stand-in's own driver (not an engine API). It keeps the
// scene's objects, sends the script messages, runs coroutines and invokes, loads scenes and prefabs,
// and runs frames at 60 a second for the host program and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Stage
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float resumeAt;
            public Coroutine handle;
        }

        class Scheduled
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
        }

        static List<GameObject> objects = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        static List<Scheduled> scheduled = new List<Scheduled>();
        static List<Object> toDestroy = new List<Object>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static int quiet;
        static bool buildingPrefab;
        static string pendingScene;
        static int pendingFrame;
        static AsyncOperation pendingLoad;

        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
        internal static System.Random random = new System.Random();

        public static readonly List<string> Output = new List<string>();
        public static readonly List<string> GizmoCalls = new List<string>();
        public static float time;
        public static int frameCount;
        public static string SceneName;
        public static event Action BeforeFrame;

        public static void Print(string line)
        {
            Output.Add(line);
            Console.WriteLine(line);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null && !go.destroyed) Remove(go);
            objects.Clear(); routines.Clear(); scheduled.Clear(); toDestroy.Clear(); scenes.Clear();
            prefabs.Clear(); prefs.Clear(); pressed.Clear(); down.Clear(); Output.Clear(); GizmoCalls.Clear();
            time = 0; frameCount = 0; SceneName = null; pendingScene = null; pendingLoad = null;
            BeforeFrame = null;
        }

        public static void Seed(int seed) { random = new System.Random(seed); }

        public static void RegisterScene(string sceneName, Action build) { scenes[sceneName] = build; }

        /// <summary>Builds a prefab outside the scene and registers it for Resources.Load by its name.</summary>
        public static GameObject Prefab(string prefabName, Action<GameObject> build)
        {
            bool was = buildingPrefab;
            buildingPrefab = true;
            quiet++;
            GameObject root = new GameObject(prefabName);
            build(root);
            quiet--;
            buildingPrefab = was;
            prefabs[prefabName] = root;
            return root;
        }

        public static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed).ToArray(); }

        public static void Press(KeyCode key) { pressed.Add(key); }

        internal static bool IsDown(KeyCode key) { return down.Contains(key); }

        public static void LoadNow(string sceneName)
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Remove(go);
            objects.Clear(); routines.Clear(); scheduled.Clear();
            SceneName = sceneName;
            quiet++;
            scenes[sceneName]();
            quiet--;
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Activated(go);
        }

        internal static AsyncOperation RequestLoad(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            pendingScene = sceneName;
            pendingFrame = frameCount;
            pendingLoad = new AsyncOperation();
            return pendingLoad;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            time += Time.deltaTime;
            // Keys queued by Press count as down for exactly the next frame, and no input device
            // is read, unlike Unity's Input.
            down = pressed;
            pressed = new HashSet<KeyCode>();
            BeforeFrame?.Invoke();
            MonoBehaviour[] live = Behaviours();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start", null); }
            foreach (MonoBehaviour mb in live)
                if (mb.started && Runs(mb)) Call(mb, "Update", null);
            foreach (Scheduled s in scheduled.ToArray())
            {
                if (s.owner.destroyed || !s.owner.go.activeInHierarchy || time < s.due - 1e-4f) continue;
                if (s.repeat < 0) scheduled.Remove(s); else s.due += s.repeat;
                Call(s.owner, s.method, null);
            }
            foreach (Routine r in routines.ToArray()) if (Ready(r)) Step(r);
            EndOfFrame();
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.isEnabled && mb.awoken && mb.go.activeInHierarchy; }

        static MonoBehaviour[] Behaviours()
        {
            return objects.Where(o => !o.destroyed).SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
        }

        /// <summary>Every live script in the scene, for callbacks sent by name.</summary>
        public static void Broadcast(string methodName, object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours()) if (mb.go.activeInHierarchy && !mb.destroyed) Call(mb, methodName, args);
        }

        static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in batch)
                {
                    if (o.destroyed) continue;
                    if (o is GameObject go) Remove(go);
                    else if (o is Component c)
                    {
                        if (c is MonoBehaviour mb) Finish(mb, c.go.activeInHierarchy);
                        c.go.components.Remove(c);
                        c.destroyed = true;
                    }
                }
            }
            if (pendingScene != null && frameCount > pendingFrame)
            {
                string sceneName = pendingScene;
                AsyncOperation op = pendingLoad;
                pendingScene = null;
                op.isDone = true;
                op.progress = 1;
                foreach (Routine r in routines.ToArray()) if (r.wait == op) Step(r);
                LoadNow(sceneName);
            }
        }

        static void Remove(GameObject go)
        {
            bool wasActive = go.activeInHierarchy;
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) Finish(mb, wasActive);
                c.destroyed = true;
            }
            if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Finish(MonoBehaviour mb, bool wasActive)
        {
            if (mb.awoken && wasActive && mb.isEnabled) Call(mb, "OnDisable", null);
            if (mb.awoken) Call(mb, "OnDestroy", null);
            StopCoroutines(mb);
            Cancel(mb, null);
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed) toDestroy.Add(obj);
        }

        internal static void Register(GameObject go)
        {
            if (buildingPrefab) go.isPrefab = true;
            else objects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (quiet == 0 && c is MonoBehaviour mb && c.go.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Call(mb, "Awake", null);
            if (mb.isEnabled && mb.go.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        internal static void Activated(GameObject go)
        {
            if (quiet > 0 || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (!mb.awoken) Wake(mb);
                    else if (mb.isEnabled) Call(mb, "OnEnable", null);
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Activated(child.gameObject);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.isEnabled) Call(mb, "OnDisable", null);
                    StopCoroutines(mb);
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Deactivated(child.gameObject);
        }

        /// <summary>Finds a method by name on the script's type, most derived first, public or not.</summary>
        public static MethodInfo FindMethod(Type type, string methodName)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] found = t.GetMethods(All).Where(m => m.Name == methodName).ToArray();
                if (found.Length > 0) return found.OrderBy(m => m.GetParameters().Length).First();
            }
            return null;
        }

        /// <summary>Calls a message on a script the way the engine does; an exception is logged, not thrown.</summary>
        public static object Call(MonoBehaviour mb, string methodName, object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), methodName);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] callArgs = ps.Length == 0 ? null : ps.Select((p, i) => args != null && i < args.Length ? args[i] : null).ToArray();
            try
            {
                object result = m.Invoke(mb, callArgs);
                // Any message that returns an enumerator, Update included, is started as a
                // coroutine here, while Unity runs only some messages, such as Start, as
                // coroutines and refuses Update.
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Only the exception type, its message and the first stack line are printed, where Unity's
        /// console keeps the whole stack trace.
        /// </summary>
        static void LogException(Exception e)
        {
            string frame = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Print(e.GetType().Name + ": " + e.Message + " " + frame);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner, handle = new Coroutine() };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines.Where(x => x.owner == (object)owner).ToArray()) End(r);
        }

        static void End(Routine r)
        {
            routines.Remove(r);
            r.handle.done = true;
        }

        static bool Ready(Routine r)
        {
            if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { End(r); return false; }
            if (r.wait is WaitForSeconds) return time >= r.resumeAt - 1e-4f;
            if (r.wait is AsyncOperation op) return op.isDone;
            if (r.wait is Coroutine c) return c.done;
            return true;
        }

        static void Step(Routine r)
        {
            if (!routines.Contains(r)) return;
            while (true)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); End(r); return; }
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) { End(r); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = y;
                if (y is WaitForSeconds w) r.resumeAt = time + w.seconds;
                return;
            }
        }

        internal static void Schedule(MonoBehaviour owner, string methodName, float delay, float repeat)
        {
            scheduled.Add(new Scheduled { owner = owner, method = methodName, due = time + delay, repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string methodName)
        {
            scheduled.RemoveAll(s => s.owner == (object)owner && (methodName == null || s.method == methodName));
        }

        /// <summary>Calls OnDrawGizmos on every script, as the editor does when it draws the scene view.</summary>
        public static void DrawGizmos()
        {
            GizmoCalls.Clear();
            foreach (MonoBehaviour mb in Behaviours()) if (mb.go.activeInHierarchy) Call(mb, "OnDrawGizmos", null);
        }

        // ---- serialization: defaults for added components, copies for Instantiate ----

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.FieldType.IsSubclassOf(typeof(Delegate))) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All)) if (Serialized(f)) yield return f;
        }

        internal static void SerializedDefaults(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false))
                {
                    object inner = Activator.CreateInstance(t, true);
                    SerializedDefaults(inner);
                    f.SetValue(target, inner);
                }
            }
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Action<GameObject> beforeAwake)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            quiet++;
            GameObject root = CopyTree(source, null, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            quiet--;
            root.name = source.name + "(Clone)";
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            beforeAwake?.Invoke(root);
            Activated(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            if (parent != null) copy.transform.SetParent(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                if (c is Behaviour b) ((Behaviour)n).isEnabled = b.isEnabled;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
