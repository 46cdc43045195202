// Stand-in for the Unity engine's player loop. Engine keeps the one static world: its objects, their
// life cycle (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable), coroutines, scene loads,
// the clock and the input the host feeds in. The host (the example and the tests) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public const int ScreenWidth = 1280, ScreenHeight = 720;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        static int syncLoad = -1;
        static bool building;

        internal static Scene activeScene;
        internal static float time;
        internal static int frameCount;
        internal static string dataFolder;
        internal static bool running;

        /// <summary>Empties the world and points persistent data and PlayerPrefs at dataFolder.</summary>
        public static void Reset(string dataFolder)
        {
            foreach (GameObject g in objects)
                foreach (Transform t in g.transform.Descendants())
                    Forget(t.gameObject);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroys.Clear();
            scenes.Clear();
            asyncLoads.Clear();
            syncLoad = -1;
            building = false;
            time = 0;
            frameCount = 0;
            running = false;
            activeScene = new Scene();
            Input.Clear();
            SceneManager.ClearListeners();
            Engine.dataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(Application.persistentDataPath);
            PlayerPrefs.Load();
        }

        /// <summary>Registers a scene; build indices follow the order of registration.</summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>Loads scene 0, as the player does when the game starts.</summary>
        public static void Start()
        {
            running = true;
            LoadNow(0);
            EndOfFrame(false);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
                Frame();
        }

        public static void Frame()
        {
            frameCount++;
            time += FrameTime;
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.awoken && !b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // FixedUpdate runs exactly once a frame here, just before Update, with the fixed 1/60
            // s frame time; Unity runs it zero or more times a frame on its own fixed timestep.
            foreach (string method in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour b in behaviours.ToList())
                    if (b.started && b.isActiveAndEnabled && !b.destroyed)
                        Call(b, method);
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && c.Ready())
                    Step(c);
            coroutines.RemoveAll(c => c.done);
            EndOfFrame(true);
            Input.EndFrame();
        }

        /// <summary>Touches the screen at a point (pixels from the bottom left).</summary>
        public static void Press(Vector2 screenPoint)
        {
            Input.position = screenPoint;
            Input.down = true;
        }

        public static void Move(Vector2 screenPoint) { Input.position = screenPoint; }

        public static void Release()
        {
            Input.up = true;
        }

        /// <summary>The key is down in the next frame and up in the one after.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.keyDown = key;
            Frame();
            Input.keyUp = key;
            Frame();
        }

        // ---- the world ----

        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed); }

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static void Print(string kind, Object o, string what)
        {
            if (building)
                return;
            Transform t = o is GameObject ? ((GameObject)o).transform : o is Component && ((Component)o).gameObject != null ? ((Component)o).transform : null;
            string where = t == null ? o.name : t.parent == null ? t.name : t.parent.name + "/" + t.name;
            Console.WriteLine("[" + kind + "] " + where + ": " + what);
        }

        internal static void Added(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null)
                return;
            behaviours.Add(b);
            if (!building && b.gameObject.activeInHierarchy)
                Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                Call(b, "OnEnable");
        }

        /// <summary>Runs the callbacks of the scripts whose object became active or inactive.</summary>
        internal static void ActivationChanged(GameObject root, bool active)
        {
            if (building)
                return;
            foreach (Transform t in root.transform.Descendants().ToList())
            {
                if (active ? !t.gameObject.activeInHierarchy : !ActiveUpTo(t, root.transform))
                    continue;
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (active && !b.awoken)
                        Wake(b);
                    else if (b.awoken && b.enabled)
                        Call(b, active ? "OnEnable" : "OnDisable");
                    if (!active)
                        StopCoroutines(b);
                }
            }
        }

        static bool ActiveUpTo(Transform t, Transform root)
        {
            for (; t != root; t = t.parent)
                if (!t.gameObject.activeSelf)
                    return false;
            return true;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null)
                destroys.Add(new KeyValuePair<Object, float>(obj, time + delay));
        }

        /// <summary>
        /// Nothing here calls OnDestroy, which Unity calls on each destroyed script that has woken;
        /// a destroyed script only gets OnDisable, if it was active and enabled, before it and its
        /// coroutines are dropped.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject g = obj as GameObject;
            if (g == null)
            {
                Component c = (Component)obj;
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && ((MonoBehaviour)c).isActiveAndEnabled)
                    Call((MonoBehaviour)c, "OnDisable");
                c.gameObject.components.Remove(c);
                Forget(c);
                return;
            }
            if (g.activeInHierarchy)
                ActivationChanged(g, false);
            if (g.transform.parent != null)
                g.transform.parent.children.Remove(g.transform);
            foreach (Transform t in g.transform.Descendants())
                Forget(t.gameObject);
        }

        static void Forget(Object o)
        {
            o.destroyed = true;
            if (o is GameObject)
                foreach (Component c in ((GameObject)o).components)
                    Forget(c);
            if (o is MonoBehaviour)
            {
                StopCoroutines((MonoBehaviour)o);
                behaviours.Remove((MonoBehaviour)o);
            }
        }

        static void EndOfFrame(bool progressAsync)
        {
            FlushDestroys();
            if (syncLoad >= 0)
            {
                int index = syncLoad;
                syncLoad = -1;
                LoadNow(index);
            }
            else if (asyncLoads.Count > 0 && progressAsync)
            {
                AsyncOperation op = asyncLoads[0];
                // Progress climbs a fixed 0.3 per frame and caps at 0.9: 0.3, 0.6, then 0.9, when
                // an allowed activation loads the scene in that third frame; only the first queued
                // load advances, whereas Unity's progress follows the real loading work.
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    asyncLoads.RemoveAt(0);
                    LoadNow(op.sceneIndex);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            FlushDestroys();
            objects.RemoveAll(g => g.destroyed);
        }

        static void FlushDestroys()
        {
            foreach (KeyValuePair<Object, float> d in destroys.Where(d => d.Value <= time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        // ---- scenes ----

        internal static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
                throw new ArgumentException("Scene '" + name + "' is not in the build");
            return index;
        }

        internal static bool isLoading { get { return syncLoad >= 0 || asyncLoads.Count > 0; } }

        internal static void LoadLater(int index) { syncLoad = index; }

        internal static AsyncOperation LoadAsync(int index)
        {
            AsyncOperation op = new AsyncOperation { sceneIndex = index };
            asyncLoads.Add(op);
            return op;
        }

        static void LoadNow(int index)
        {
            foreach (GameObject g in AllObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
                DestroyNow(g);
            objects.RemoveAll(g => g.destroyed);
            activeScene = new Scene(scenes[index].Key, index);
            Console.WriteLine("[scene] " + activeScene.name + " loaded");
            int first = objects.Count;
            building = true;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                building = false;
            }
            WakeAll(objects.Skip(first).ToList());
            SceneManager.RaiseLoaded(activeScene);
        }

        static void WakeAll(List<GameObject> created)
        {
            foreach (GameObject g in created)
                if (g.activeInHierarchy && !g.destroyed)
                    foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                        if (!b.awoken)
                            Wake(b);
        }

        // ---- scripts ----

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a life-cycle method if the script has one; an IEnumerator one runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0);
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(b, null);
                if (result is IEnumerator)
                    StartCoroutine(b, (IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Report(b, name, e.InnerException);
            }
        }

        static void Report(MonoBehaviour b, string where, Exception e)
        {
            Console.WriteLine("[exception] " + b.GetType().Name + "." + where + ": " + e.GetType().Name + ": " + e.Message);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.WriteLine("[exception] Coroutine couldn't be started because " + owner.name + " is inactive");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner))
                c.done = true;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(c.owner, "coroutine", e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            object current = c.routine.Current;
            c.waitFrame = frameCount;
            c.waitUntil = current is WaitForSeconds ? time + ((WaitForSeconds)current).seconds - 1e-4f : 0;
            c.waitFor = current is IEnumerator ? StartCoroutine(c.owner, (IEnumerator)current) : current as YieldInstruction;
        }

        internal static bool Done(YieldInstruction y)
        {
            return y is Coroutine ? ((Coroutine)y).done : !(y is AsyncOperation) || ((AsyncOperation)y).isDone;
        }

        // ---- serialized fields and copies ----

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        /// <summary>Gives null serialized fields the values Unity's deserializer gives them.</summary>
        internal static void FillSerialized(object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.GetValue(target) != null)
                    continue;
                Type t = f.FieldType;
                if (t == typeof(string))
                    f.SetValue(target, "");
                else if (t.IsArray)
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(t);
                    FillSerialized(value);
                    f.SetValue(target, value);
                }
            }
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Instantiate: a deep copy of the hierarchy whose references into it point into the copy.</summary>
        internal static Object Copy(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy = CopyTree(source, map);
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
                Remap(c, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            building = wasBuilding;
            if (!building)
                WakeAll(copy.transform.Descendants().Select(t => t.gameObject).ToList());
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            Transform st = source.transform;
            GameObject g = st is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            g.tag = source.tag;
            if (!source.activeSelf)
                g.SetActive(false);
            Transform gt = g.transform;
            gt.localPosition = st.localPosition;
            gt.localRotation = st.localRotation;
            gt.localScale = st.localScale;
            if (st is RectTransform)
            {
                ((RectTransform)gt).sizeDelta = ((RectTransform)st).sizeDelta;
                ((RectTransform)gt).pivot = ((RectTransform)st).pivot;
            }
            map[source] = g;
            map[st] = gt;
            foreach (Component c in source.components.Skip(1))
            {
                // The clone copies every field, private and unserialized ones included, whereas
                // Unity's Instantiate copies only serialized fields and leaves the rest at their
                // initial values.
                Component cc = (Component)memberwiseClone.Invoke(c, null);
                if (cc is MonoBehaviour)
                    ((MonoBehaviour)cc).awoken = ((MonoBehaviour)cc).started = false;
                g.AddInternal(cc);
                Added(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.children)
                ((GameObject)CopyTree(child.gameObject, map)).transform.SetParent(gt, false);
            return g;
        }

        static void Remap(object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                object value = f.GetValue(target);
                object mapped;
                if (value == null)
                    continue;
                if (value is Object && map.TryGetValue(value, out mapped))
                    f.SetValue(target, mapped);
                else if (value is UnityEventBase)
                    f.SetValue(target, ((UnityEventBase)value).Copy());
                else if (value is Object[])
                {
                    Array a = (Array)((Array)value).Clone();
                    for (int i = 0; i < a.Length; i++)
                        if (a.GetValue(i) != null && map.TryGetValue(a.GetValue(i), out mapped))
                            a.SetValue(mapped, i);
                    f.SetValue(target, a);
                }
                else if (value is IList && !value.GetType().IsArray)
                    f.SetValue(target, Activator.CreateInstance(value.GetType(), value));
                else if (IsSerializableClass(value.GetType()) && !(value is Component))
                {
                    object copy = memberwiseClone.Invoke(value, null);
                    Remap(copy, map);
                    f.SetValue(target, copy);
                }
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int waitFrame;
        internal float waitUntil;
        internal YieldInstruction waitFor;

        internal bool Ready()
        {
            return Engine.frameCount > waitFrame && Engine.time >= waitUntil && (waitFor == null || Engine.Done(waitFor));
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
