// Unity engine stand-in (plain stand-in): the player loop, scenes, taps, keys and the screen print, for the player program and the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityStandIn
{
    public static partial class Engine
    {
        public const float FrameTime = 1f / 32f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<GameObject> pendingRefresh = new List<GameObject>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<string> buildOrder = new List<string>();
        static readonly Dictionary<string, Func<Object>> resourceFactories = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<KeyPress> keyPresses = new List<KeyPress>();
        static int deferDepth;
        static int sceneHandle = 1;
        static AsyncOperation pendingLoadOperation;
        static string pendingScene;

        internal static bool BuildingAsset { get; private set; }
        internal static int ActiveSceneHandle { get { return sceneHandle; } }
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static bool quitRequested;

        public static string ActiveScene { get; private set; }
        public static bool QuitRequested { get { return quitRequested; } }

        /// <summary>Called once a frame, before the behaviours' Update, for the other stand-ins (network replies, tweens).</summary>
        public static event Action Frame;

        /// <summary>Called by <see cref="Reset"/>, so that the other stand-ins drop their state too.</summary>
        public static event Action Resetting;

        public static void Reset()
        {
            foreach (var go in objects.ToList()) DestroyNow(go);
            objects.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            pendingRefresh.Clear();
            sceneBuilders.Clear();
            buildOrder.Clear();
            resourceFactories.Clear();
            resources.Clear();
            keyPresses.Clear();
            keysHeld.Clear();
            keysDown.Clear();
            keysUp.Clear();
            heldTouch = null;
            deferDepth = 0;
            pendingScene = null;
            pendingLoadOperation = null;
            quitRequested = false;
            ActiveScene = null;
            Time.Reset();
            Resetting?.Invoke();
            PlayerPrefs.DeleteAll();
            UnityEngine.Random.InitState(1);
        }

        public static void RegisterScene(string name, Action build)
        {
            sceneBuilders[name] = build;
            if (!buildOrder.Contains(name)) buildOrder.Add(name);
        }

        public static void RegisterResource(string path, Func<Object> create) { resourceFactories[path] = create; }

        /// <summary>Builds a prefab: its objects stay out of every scene and never wake.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            BuildingAsset = true;
            try
            {
                return build();
            }
            finally
            {
                BuildingAsset = false;
            }
        }

        /// <summary>Wires a persistent listener, as the inspector does: it is kept when the object is cloned, pointed at the clone's target.</summary>
        public static void Wire(UnityEngine.Events.UnityEventBase evt, Object target, string methodName, string argument = null)
        {
            evt.AddPersistentCall(target, methodName, argument);
        }

        internal static Object LoadResource(string path)
        {
            if (resources.TryGetValue(path, out var found)) return found;
            if (!resourceFactories.TryGetValue(path, out var create)) return null;
            var obj = create();
            if (obj is GameObject go) go.name = path.Substring(path.LastIndexOf('/') + 1);
            resources[path] = obj;
            return obj;
        }

        internal static IEnumerable<string> ResourcePaths { get { return resourceFactories.Keys; } }

        internal static int SceneIndex(string name) { return buildOrder.IndexOf(name); }
        internal static string SceneName(int index) { return index >= 0 && index < buildOrder.Count ? buildOrder[index] : null; }
        internal static int SceneCount { get { return buildOrder.Count; } }

        internal static void RequestScene(string name, AsyncOperation operation)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = name;
            pendingLoadOperation = operation;
        }

        /// <summary>Loads a scene at once, as the player does at its start.</summary>
        public static void LoadScene(string name)
        {
            RequestScene(name, null);
            LoadPendingScene();
        }

        static void LoadPendingScene()
        {
            var name = pendingScene;
            var operation = pendingLoadOperation;
            pendingScene = null;
            pendingLoadOperation = null;
            foreach (var go in objects.Where(g => !g.asset && !g.destroyed && g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
            sceneHandle++;
            ActiveScene = name;
            using (DeferAwake())
            {
                sceneBuilders[name]();
            }
            var index = SceneIndex(name);
            foreach (var mb in Behaviours().Where(b => b.isOn).ToList()) Messages.Send(mb, "OnLevelWasLoaded", index);
            SceneManager.RaiseLoaded(new Scene(sceneHandle), LoadSceneMode.Single);
            ProcessDestroys();
            if (operation != null) operation.Complete();
        }

        public static IDisposable DeferAwake()
        {
            deferDepth++;
            return new Deferral();
        }

        sealed class Deferral : IDisposable
        {
            bool disposed;

            public void Dispose()
            {
                if (disposed) return;
                disposed = true;
                if (--deferDepth > 0) return;
                var pending = pendingRefresh.ToList();
                pendingRefresh.Clear();
                foreach (var go in pending) Refresh(go);
            }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(g => !g.destroyed && !g.asset).ToList();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToList();
        }

        /// <summary>Brings each behaviour of the hierarchy to its state: Awake once active, OnEnable/OnDisable as it turns on and off.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.asset || go.destroyed) return;
            if (deferDepth > 0)
            {
                if (!pendingRefresh.Contains(go)) pendingRefresh.Add(go);
                return;
            }
            foreach (var t in go.transform.Descendants(true).ToList())
            {
                foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed) continue;
                    if (!mb.gameObject.activeInHierarchy)
                    {
                        if (mb.isOn)
                        {
                            mb.isOn = false;
                            Messages.Send(mb, "OnDisable", null);
                        }
                        mb.StopAllCoroutines();
                        continue;
                    }
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        Messages.Send(mb, "Awake", null);
                    }
                    if (mb.destroyed) continue;
                    var on = mb.isActiveAndEnabled;
                    if (on && !mb.isOn)
                    {
                        mb.isOn = true;
                        Messages.Send(mb, "OnEnable", null);
                    }
                    else if (!on && mb.isOn)
                    {
                        mb.isOn = false;
                        Messages.Send(mb, "OnDisable", null);
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float when)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var t in go.transform.Descendants(true).Reverse().ToList())
                {
                    foreach (var c in t.gameObject.components.OrderBy(c => c is Transform).ToList()) DestroyComponent(c);
                    t.gameObject.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.isOn)
                {
                    mb.isOn = false;
                    Messages.Send(mb, "OnDisable", null);
                }
                mb.StopAllCoroutines();
                CancelInvoke(mb, null);
                if (mb.awoken) Messages.Send(mb, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeat;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, time = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.target == (object)target && (method == null || i.method == method));
        }

        sealed class KeyPress
        {
            public KeyCode key;
            public float from, to;
            public int frame = -1;
        }

        /// <summary>Presses a key at game time <paramref name="from"/> and holds it until <paramref name="to"/>; a press of no length lasts one frame.</summary>
        public static void PressKey(KeyCode key, float from, float to)
        {
            keyPresses.Add(new KeyPress { key = key, from = from, to = to });
        }

        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { PressKey(key, 0f, 0f); }

        static void UpdateKeys()
        {
            var held = new HashSet<KeyCode>();
            foreach (var k in keyPresses)
            {
                if (Time.time < k.from) continue;
                if (k.frame == -1) k.frame = Time.frameCount;
                if (k.frame == Time.frameCount || Time.time < k.to) held.Add(k.key);
            }
            keyPresses.RemoveAll(k => k.frame != -1 && k.frame != Time.frameCount && Time.time >= k.to);
            keysDown.Clear();
            keysUp.Clear();
            foreach (var k in held) if (!keysHeld.Contains(k)) keysDown.Add(k);
            foreach (var k in keysHeld) if (!held.Contains(k)) keysUp.Add(k);
            keysHeld.Clear();
            keysHeld.UnionWith(held);
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            if (pendingScene != null && (pendingLoadOperation == null || pendingLoadOperation.allowSceneActivation)) LoadPendingScene();
            else if (pendingLoadOperation != null) pendingLoadOperation.progress = 0.9f;
            UpdateKeys();
            UpdateTouch();
            Frame?.Invoke();

            var behaviours = Behaviours();
            foreach (var mb in behaviours)
            {
                if (mb.isOn && !mb.started)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start", null);
                }
            }
            foreach (var mb in behaviours) if (mb.isOn && mb.started) Messages.Send(mb, "FixedUpdate", null);
            Physics.TriggerPass();
            foreach (var mb in behaviours) if (mb.isOn && mb.started) Messages.Send(mb, "Update", null);

            foreach (var i in invokes.Where(x => x.time <= Time.time).ToList())
            {
                if (i.repeat > 0f) i.time += i.repeat;
                else invokes.Remove(i);
                if (i.target.destroyed) continue;
                Messages.Send(i.target, i.method, null);
            }

            RunCoroutines(false);
            foreach (var mb in behaviours) if (mb.isOn && mb.started) Messages.Send(mb, "LateUpdate", null);
            GuiLog.Labels.Clear();
            foreach (var mb in behaviours) if (mb.isOn && mb.started) Messages.Send(mb, "OnGUI", null);
            RunCoroutines(true);

            ProcessDestroys();
        }

        static void ProcessDestroys()
        {
            foreach (var d in destroyQueue.Where(x => x.Value <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var mb in Behaviours())
            {
                foreach (var c in mb.coroutines.ToList())
                {
                    if (c.Ready(endOfFrame)) c.Advance();
                }
            }
        }

        /// <summary>Runs frames until <paramref name="seconds"/> of game time have passed or the game quits.</summary>
        public static void Run(float seconds)
        {
            var end = Time.time + seconds;
            while (Time.time < end - FrameTime / 2 && !quitRequested) Step();
        }

        /// <summary>Runs frames until the condition holds, for at most <paramref name="seconds"/> of game time.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            var end = Time.time + seconds;
            while (!condition())
            {
                if (Time.time >= end || quitRequested) return false;
                Step();
            }
            return true;
        }

        /// <summary>Taps the active object at a hierarchy path: its pointer handlers (a Button's onClick, a Toggle) get a down, an up and a click.</summary>
        public static bool Tap(string path)
        {
            var go = Find(path);
            if (go == null)
            {
                Debug.LogWarning("Tap: no active object at " + path);
                return false;
            }
            Tap(go);
            return true;
        }

        /// <summary>The active object at a hierarchy path, as GameObject.Find; a segment NAME#n picks the n-th (from 0) child of that name.</summary>
        public static GameObject Find(string path)
        {
            if (!path.Contains("#")) return GameObject.Find(path);
            var level = LiveObjects().Where(g => g.transform.parent == null).Select(g => g.transform);
            Transform found = null;
            foreach (var part in path.Trim('/').Split('/'))
            {
                var hash = part.LastIndexOf('#');
                var n = hash < 0 ? 0 : int.Parse(part.Substring(hash + 1));
                var name = hash < 0 ? part : part.Substring(0, hash);
                found = level.Where(t => t.name == name).ElementAtOrDefault(n);
                if (found == null) return null;
                level = found.Cast<Transform>();
            }
            return found.gameObject.activeInHierarchy ? found.gameObject : null;
        }

        /// <summary>Types a text into the InputField at a hierarchy path and ends the edit, as a user does.</summary>
        public static bool Type(string path, string text)
        {
            var go = Find(path);
            var field = go != null ? go.GetComponent<InputField>() : null;
            if (field == null)
            {
                Debug.LogWarning("Type: no active InputField at " + path);
                return false;
            }
            field.text = text;
            field.onEndEdit.Invoke(text);
            return true;
        }

        public static void Tap(GameObject go)
        {
            var data = new PointerEventData(EventSystem.current) { pointerPress = go, pointerEnter = go };
            foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
        }

        /// <summary>The visible UI of the running scenes as an indented tree.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            sb.AppendLine("== screen: " + ActiveScene + " ==");
            foreach (var root in LiveObjects().Where(g => g.transform.parent == null && g.activeSelf)) Print(sb, root.transform, 0);
            foreach (var label in GuiLog.Labels) sb.AppendLine("GUI \"" + label + "\"");
            return sb.ToString();
        }

        static void Print(StringBuilder sb, Transform t, int depth)
        {
            var go = t.gameObject;
            if (!go.activeSelf) return;
            sb.Append(' ', depth * 2).Append(go.name);
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled) sb.Append(" \"").Append(text.text).Append('"');
            var image = go.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null) sb.Append(" [").Append(image.sprite.name).Append(']');
            if (image != null && image.enabled && image.fillAmount < 1f) sb.Append(" fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            if (t.localEulerAngles != Vector3.zero) sb.Append(" rotated ").Append(t.localEulerAngles);
            var group = go.GetComponent<CanvasGroup>();
            if (group != null && group.alpha < 1f) sb.Append(" alpha ").Append(group.alpha.ToString("0.00", CultureInfo.InvariantCulture));
            var button = go.GetComponent<Button>();
            if (button != null) sb.Append(button.interactable ? " (button)" : " (button, disabled)");
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null) sb.Append(toggle.isOn ? " (on)" : " (off)");
            var animator = go.GetComponent<Animator>();
            if (animator != null && animator.CurrentState != "") sb.Append(" <").Append(animator.CurrentState).Append('>');
            var audio = go.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying) sb.Append(" playing ").Append(audio.clip.name);
            sb.AppendLine();
            foreach (Transform child in t) Print(sb, child, depth + 1);
        }
    }
}
