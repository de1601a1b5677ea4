// Part of the stand-in for the Unity engine (UnityEngine): Engine, the frame loop that plays Unity's part
// (messages, coroutines, invokes, destroy queue, scene switches, pointer input). Not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every Step advances time by exactly one thirtieth of a second, so game time here is
        /// fixed per frame rather than measured as in Unity; three Steps make 0.1 seconds.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        const double Frame = 1.0 / 30.0, Eps = 1e-4;
        public static string assetsPath = "Assets";
        public static string prefsPath = "player.prefs";
        public static TextWriter log = Console.Out;
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        public static bool quit;
        /// Raised at the end of Reset, for stand-ins that keep their own statics.
        public static event Action onReset;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Timer> s_Timers = new List<Timer>();
        static List<(Object obj, double due)> s_DestroyQueue = new List<(Object, double)>();
        static readonly Dictionary<string, GameObject> s_PrefabAssets = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Queue<(int kind, GameObject target, Vector2 pos, bool overUI)> s_Pointer = new Queue<(int, GameObject, Vector2, bool)>();
        internal static double s_Time;
        internal static int s_Frame;
        static string s_PendingScene;
        static bool s_Resetting;
        // pointer state, read by Input, Event and EventSystem
        internal static bool s_Held, s_Down, s_Up, s_OverUI;
        internal static Vector3 s_Mouse;
        static EventType s_GuiType = EventType.Repaint;
        static PointerEventData s_Ped;
        static GameObject s_PressTarget, s_PressHandler, s_DragHandler;
        static bool s_DragTried, s_Dragging;

        // ---- loop ----
        public static void Reset()
        {
            s_Resetting = true;
            try
            {
                for (int pass = 0; pass < 4; pass++)
                    foreach (var go in s_Objects.ToArray())
                        if (!go.m_Destroyed && go.m_Transform.m_Parent is null) DestroyObject(go, pass < 3);
                foreach (var a in s_PrefabAssets.Values) DestroyObject(a, false);
            }
            finally { s_Resetting = false; }
            s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Timers.Clear(); s_DestroyQueue.Clear();
            s_PrefabAssets.Clear(); s_Messages.Clear(); s_Pointer.Clear();
            s_PendingScene = null;
            s_Time = 0; s_Frame = 0;
            s_Held = s_Down = s_Up = s_OverUI = s_Dragging = false; s_Mouse = Vector3.zero; s_Ped = null;
            s_PressTarget = s_PressHandler = s_DragHandler = null;
            s_GuiType = EventType.Repaint; Event.current = null;
            // The random generator restarts from seed 0 on each Reset, so runs repeat exactly,
            // unlike Unity, which seeds it differently at each start.
            quit = false; Random.s_Rng = new System.Random(0);
            PlayerPrefs.s_Values = null;
            onReset?.Invoke();
        }

        public static void Step()
        {
            s_Frame++;
            s_Time += Frame;
            PointerPhase();
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Started && mb.m_Awoken && mb.isActiveAndEnabled) { mb.m_Started = true; Call(mb, "Start"); }
            RunMessage("Update");
            RunCoroutines(false);
            RunTimers();
            RunMessage("LateUpdate");
            // OnGUI runs once per Step with one event of the frame's pointer type (Repaint when no
            // pointer action came), with y flipped so the top of the screen is 0; Unity calls
            // OnGUI several times a frame, with Layout and Repaint events besides the input ones.
            Event.current = new Event { type = s_GuiType, mousePosition = new Vector2(s_Mouse.x, Screen.height - s_Mouse.y) };
            RunMessage("OnGUI");
            Event.current = null;
            RunCoroutines(true);
            for (int guard = 0; guard < 8 && s_DestroyQueue.Count > 0; guard++)
            {
                var due = s_DestroyQueue.Where(d => s_Time >= d.due - Eps).Select(d => d.obj).ToList();
                if (due.Count == 0) break;
                s_DestroyQueue = s_DestroyQueue.Where(d => s_Time < d.due - Eps).ToList();
                foreach (var o in due) DestroyNow(o);
            }
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            if (s_PendingScene != null) SwitchScene();
        }

        public static void Run(float seconds)
        {
            double end = s_Time + seconds - Eps;
            while (!quit && s_Time < end) Step();
        }

        static void RunMessage(string msg)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started || !mb.isActiveAndEnabled) continue;
                var m = Msg(mb.GetType(), msg);
                if (m != null) Invoke(mb, m);
            }
        }

        // ---- messages ----
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo Msg(Type type, string name)
        {
            if (s_Messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, Any, null, Type.EmptyTypes, null);
            return s_Messages[(type, name)] = m;
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var m = t.GetMethod(name, Any, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        static object Invoke(object target, MethodInfo m)
        {
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        static void Call(MonoBehaviour mb, string msg)
        {
            var m = Msg(mb.GetType(), msg);
            if (m == null) return;
            var r = Invoke(mb, m);
            if (msg == "Start" && r is IEnumerator e && !mb.m_Destroyed) StartCoroutine(mb, e);
        }

        /// Exceptions thrown by game code in messages, coroutines, invokes and handlers go to the log, as Unity's console would.
        static void LogException(Exception e)
        {
            if (!s_Resetting) log.WriteLine("exception: " + e);
        }

        // ---- activation ----
        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
                Serialization.InitDefaults(mb, 0);
                Refresh(mb);
            }
        }

        /// Brings each behaviour of go and its children in line with its activity: Awake once when first
        /// active in hierarchy, OnEnable / OnDisable on changes; coroutines stop on inactive objects.
        internal static void RefreshTree(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && ReferenceEquals(mb.m_GameObject, go)) Refresh(mb);
            foreach (var ch in go.m_Transform.m_Children.ToArray())
                if (ReferenceEquals(ch.m_Parent, go.m_Transform)) RefreshTree(ch.m_GameObject);
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            var go = mb.m_GameObject;
            if (mb.m_Destroyed || go.m_Destroying) return;
            if (!mb.m_Awoken && go.activeInHierarchy)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
                if (mb.m_Destroyed) return;
            }
            bool run = mb.m_Enabled && go.activeInHierarchy;
            if (run && !mb.m_OnEnabled) { mb.m_OnEnabled = true; Call(mb, "OnEnable"); }
            else if (!run && mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, "OnDisable"); }
            if (!go.activeInHierarchy) StopCoroutines(mb);
        }

        internal static void ReplaceTransform(GameObject go)
        {
            var old = go.m_Transform;
            var rt = new RectTransform
            {
                m_GameObject = go, m_Parent = old.m_Parent, m_LocalPosition = old.m_LocalPosition, m_LocalScale = old.m_LocalScale,
                m_LocalRotation = old.m_LocalRotation, m_EulerHint = old.m_EulerHint,
            };
            if (old.m_Parent is not null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (var ch in rt.m_Children) ch.m_Parent = rt;
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
        }

        internal static IEnumerable<GameObject> LiveObjects() => s_Objects.ToArray().Where(g => !g.m_Destroyed && !g.m_Asset);

        /// The components of type T in the world (the files look for components only).
        internal static IEnumerable<T> FindAll<T>(bool includeInactive) =>
            LiveObjects().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.m_Components.ToArray()).Where(c => !c.m_Destroyed).OfType<T>();

        internal static List<Component> InChildren(GameObject go, bool includeInactive)
        {
            var list = new List<Component>();
            void Collect(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                list.AddRange(g.m_Components.Where(c => !c.m_Destroyed));
                foreach (var ch in g.m_Transform.m_Children.ToArray()) Collect(ch.m_GameObject);
            }
            Collect(go);
            return list;
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object o, float t)
        {
            if (o is null || o.m_Destroyed) return;
            s_DestroyQueue.Add((o, s_Time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.m_Destroyed) return;
            if (o is GameObject go) DestroyObject(go, true);
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) Unload(mb, true);
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
            }
            else o.m_Destroyed = true;
        }

        static void Unload(MonoBehaviour mb, bool messages)
        {
            if (messages && mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, "OnDisable"); }
            if (messages && mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy");
            mb.m_OnEnabled = false;
            StopCoroutines(mb);
            foreach (var t in s_Timers) if (ReferenceEquals(t.m_Owner, mb)) t.m_Dead = true;
        }

        static void DestroyObject(GameObject go, bool messages)
        {
            if (go.m_Destroyed || go.m_Destroying) return;
            var all = new List<GameObject>();
            void Collect(GameObject g) { all.Add(g); foreach (var ch in g.m_Transform.m_Children) Collect(ch.m_GameObject); }
            Collect(go);
            foreach (var g in all) g.m_Destroying = true;
            if (messages)
            {
                foreach (var mb in all.SelectMany(g => g.m_Components.OfType<MonoBehaviour>().ToArray()))
                    if (mb.m_OnEnabled && !mb.m_Destroyed) { mb.m_OnEnabled = false; Call(mb, "OnDisable"); }
                foreach (var mb in all.SelectMany(g => g.m_Components.OfType<MonoBehaviour>().ToArray()))
                    if (mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy");
            }
            foreach (var g in all)
            {
                foreach (var c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb) Unload(mb, false);
                    c.m_Destroyed = true;
                }
                g.m_Destroyed = true;
            }
            go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
        }

        // ---- prefabs ----
        /// The asset of a registered prefab: built once, inactive, outside the world.
        internal static GameObject LoadPrefab(string path)
        {
            if (prefabs == null || path == null || !prefabs.TryGetValue(path, out var build)) return null;
            if (s_PrefabAssets.TryGetValue(path, out var asset) && asset != null) return asset;
            asset = build();
            asset.m_Builder = build;
            void Mark(GameObject g)
            {
                g.m_Asset = true;
                s_Objects.Remove(g);
                foreach (var mb in g.m_Components.OfType<MonoBehaviour>()) s_Behaviours.Remove(mb);
                foreach (var ch in g.m_Transform.m_Children) Mark(ch.m_GameObject);
            }
            Mark(asset);
            return s_PrefabAssets[path] = asset;
        }

        /// Builds a fresh copy with the prefab's builder, activates it (so Awake runs) and returns the object
        /// of the original's type. The files instantiate nothing but Resources.Load results.
        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.m_GameObject;
            // Unity can clone any object; here only a GameObject carrying a prefab builder (the
            // loaded prefab asset or its clones, not their children) or a component on one can be
            // cloned. The copy is rebuilt by calling that builder again, so changes made to the
            // original after it was built are not carried over.
            if (src?.m_Builder == null) throw new NotSupportedException("Only prefabs can be instantiated here: " + original.name);
            var root = src.m_Builder();
            root.m_Builder = src.m_Builder;
            root.m_Active = false;
            Object result = root;
            if (original is Component oc)
            {
                var type = oc.GetType();
                int i = src.m_Components.Where(c => c.GetType() == type).ToList().IndexOf(oc);
                result = root.m_Components.Where(c => c.GetType() == type).ElementAtOrDefault(i);
            }
            root.m_Name = src.m_Name + "(Clone)";
            root.SetActive(true);
            return result;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null"); return null; }
            if (mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = mb };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(co); return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var y = top.Current;
                co.m_Wait = y;
                co.m_Frame = s_Frame;
                switch (y)
                {
                    case WaitForSeconds w: co.m_Kind = 1; co.m_Until = s_Time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: co.m_Kind = 2; return;
                    case Coroutine _: co.m_Kind = 3; return;
                    case CustomYieldInstruction _: co.m_Kind = 4; return;
                    case AsyncOperation _: co.m_Kind = 5; return;
                    case IEnumerator e: co.m_Stack.Push(e); continue;
                    default: co.m_Kind = 0; return;
                }
            }
        }

        static void Finish(Coroutine co) { co.m_Done = true; co.m_Stack.Clear(); }

        static bool Ready(Coroutine co)
        {
            bool later = co.m_Frame < s_Frame;
            switch (co.m_Kind)
            {
                case 1: return later && s_Time >= co.m_Until - Eps;
                case 3: return ((Coroutine)co.m_Wait).m_Done;
                case 4: return later && !((CustomYieldInstruction)co.m_Wait).keepWaiting;
                case 5: return later && ((AsyncOperation)co.m_Wait).isDone;
                default: return later;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done || (co.m_Kind == 2) != endOfFrame) continue;
                bool ready;
                try { ready = endOfFrame || Ready(co); }
                catch (Exception e) { LogException(e); Finish(co); continue; }
                if (ready) Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        /// Stops all of mb's coroutines.
        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in s_Coroutines)
                if (!co.m_Done && ReferenceEquals(co.m_Owner, mb)) Finish(co);
        }

        // ---- invokes and timers ----
        internal sealed class Timer
        {
            internal Object m_Owner;
            internal string m_Method;
            internal Action m_Action;
            internal double m_Due;
            internal float m_Rate;
            internal bool m_Repeat, m_Dead;
        }

        internal static Timer AddTimer(Object owner, float delay, Action action)
        {
            var t = new Timer { m_Owner = owner, m_Action = action, m_Due = s_Time + delay };
            s_Timers.Add(t);
            return t;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate, bool repeat)
        {
            if (repeat && rate <= 0.00001f) { Debug.LogError("Invoke repeat rate has to be larger than 0.00001F"); return; }
            var m = FindMethod(mb.GetType(), method);
            var t = AddTimer(mb, time, () =>
            {
                if (m == null) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called.");
                else Invoke(mb, m);
            });
            t.m_Method = method; t.m_Rate = rate; t.m_Repeat = repeat;
        }

        internal static void CancelInvokes(MonoBehaviour mb, string method)
        {
            foreach (var t in s_Timers)
                if (ReferenceEquals(t.m_Owner, mb) && t.m_Method != null && t.m_Method == method) t.m_Dead = true;
        }

        static void RunTimers()
        {
            foreach (var t in s_Timers.ToArray())
            {
                if (t.m_Dead) continue;
                if (t.m_Owner is not null && t.m_Owner.m_Destroyed) { t.m_Dead = true; continue; }
                if (s_Time < t.m_Due - Eps) continue;
                if (t.m_Repeat) t.m_Due += t.m_Rate; else t.m_Dead = true;
                try { t.m_Action(); } catch (Exception e) { LogException(e); }
            }
            s_Timers.RemoveAll(t => t.m_Dead);
        }

        // ---- scenes ----
        internal static void RequestScene(string name)
        {
            log.WriteLine("scene: " + name);
            s_PendingScene = name;
        }

        static void SwitchScene()
        {
            var name = s_PendingScene;
            s_PendingScene = null;
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent is null && !go.m_DontDestroy) DestroyObject(go, true);
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            // A scene name with no registered builder ends the run by setting quit, where Unity
            // logs an error and keeps the current scene; here the old objects have already been
            // destroyed by this point.
            if (scenes != null && scenes.TryGetValue(name, out var build)) build();
            else quit = true;
        }

        // ---- pointer ----
        /// A press on target (null: hits nothing) at a screen point; overUI is what EventSystem reports.
        public static void PointerDown(GameObject target, Vector2 screen, bool overUI) => s_Pointer.Enqueue((1, target, screen, overUI));
        public static void PointerMove(Vector2 screen) => s_Pointer.Enqueue((2, null, screen, false));
        public static void PointerUp() => s_Pointer.Enqueue((3, null, Vector2.zero, false));

        static void PointerPhase()
        {
            s_Down = s_Up = false;
            if (!s_Held) s_OverUI = false;
            s_GuiType = EventType.Repaint;
            if (s_Pointer.Count == 0) return;
            var a = s_Pointer.Dequeue();
            if (a.kind == 1) Down(a.target, a.pos, a.overUI);
            else if (a.kind == 2) Move(a.pos);
            else Up();
        }

        static void Down(GameObject target, Vector2 pos, bool overUI)
        {
            s_Held = s_Down = true;
            s_Mouse = pos; s_OverUI = overUI; s_PressTarget = target; s_DragTried = s_Dragging = false;
            s_GuiType = EventType.MouseDown;
            var ped = s_Ped = new PointerEventData { position = pos, pressPosition = pos };
            var down = FindUp<IPointerDownHandler>(target);
            s_PressHandler = down ?? FindUp<IPointerClickHandler>(target);
            Exec<IPointerDownHandler>(down, h => h.OnPointerDown(ped));
        }

        static void Move(Vector2 pos)
        {
            s_Mouse = pos;
            if (!s_Held) return;
            var ped = s_Ped;
            ped.position = pos;
            s_GuiType = EventType.MouseDrag;
            // Dragging begins on the first move after a press, however small, and the drag handler
            // is searched for only then; Unity waits until the pointer has passed the event
            // system's drag threshold.
            if (!s_DragTried)
            {
                s_DragTried = true;
                s_DragHandler = FindUp<IDragHandler>(s_PressTarget);
                if (s_DragHandler != null)
                {
                    s_Dragging = true;
                    Exec<IBeginDragHandler>(s_DragHandler, h => h.OnBeginDrag(ped));
                }
            }
            if (s_Dragging) Exec<IDragHandler>(s_DragHandler, h => h.OnDrag(ped));
        }

        static void Up()
        {
            if (!s_Held) return;
            var ped = s_Ped;
            s_Held = false; s_Up = true;
            s_GuiType = EventType.MouseUp;
            Exec<IPointerUpHandler>(s_PressHandler, h => h.OnPointerUp(ped));
            // Without a drag, the click goes to the handler above the press target wherever the
            // pointer is released; Unity sends a click only when the release lands on the same
            // handler as the press.
            if (s_Dragging) Exec<IEndDragHandler>(s_DragHandler, h => h.OnEndDrag(ped));
            else Exec<IPointerClickHandler>(FindUp<IPointerClickHandler>(s_PressTarget), h => h.OnPointerClick(ped));
            s_Dragging = false; s_DragHandler = s_PressHandler = null;
        }

        static IEnumerable<T> Handlers<T>(GameObject go) =>
            go.m_Components.ToArray().Where(c => !c.m_Destroyed && (c is Behaviour b ? b.isActiveAndEnabled : go.activeInHierarchy)).OfType<T>();

        static GameObject FindUp<T>(GameObject go)
        {
            if (go == null) return null;
            for (var t = go.m_Transform; t is not null; t = t.m_Parent)
                if (Handlers<T>(t.m_GameObject).Any()) return t.m_GameObject;
            return null;
        }

        static void Exec<T>(GameObject go, Action<T> f)
        {
            if (go == null) return;
            foreach (var h in Handlers<T>(go).ToList())
            {
                if (h is Behaviour b && !b.isActiveAndEnabled) continue;
                try { f(h); } catch (Exception e) { LogException(e); }
            }
        }

        /// <summary>
        /// True only while the pointer is held and on the frame of release, using the value given
        /// at the press; Unity's EventSystem also reports hovering over UI with no button down.
        /// </summary>
        internal static bool PointerOverUI => s_OverUI && (s_Held || s_Up);
    }

    /// Unity's serialization rules, as far as the scripts can see them: serialized fields (public or
    /// [SerializeField]) are never null after AddComponent (strings "", arrays empty, serializable classes made).
    static class Serialization
    {
        static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface) return false;
            // Any value type outside the system assembly counts here, with or without
            // [Serializable]; Unity requires that attribute on custom structs as it does on
            // classes.
            return t.IsValueType || t.IsSerializable;
        }

        internal static void InitDefaults(object obj, int depth)
        {
            for (var t = obj.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.FieldType.IsValueType || f.GetValue(obj) != null) continue;
                    var ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && !ft.ContainsGenericParameters && depth < 5 && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        // Nesting stops once depth reaches 5, and deeper class fields stay null;
                        // Unity's serializer goes down to 10 levels.
                        v = Activator.CreateInstance(ft);
                        InitDefaults(v, depth + 1);
                    }
                    if (v != null) f.SetValue(obj, v);
                }
        }
    }
}
