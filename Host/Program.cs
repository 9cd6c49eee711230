// The host example: does the engine's part for the game and no more. The scene holds "Main" (with
// Main) and the account SDK's Init prefab; frames run at Application.targetFrameRate until standard
// input ends or the game calls Application.Quit (RMS.CloseGame). One input line a frame:
//   tap <path>          a pointer click on the object at that path (UI101/G01/Btn_Login)
//   type <path> <text>  the text into that InputField, then the end of the edit
//   show                each active object under the open screens, with its text, input or toggle
//   wait <seconds>      the next line waits that long
//   key <KeyCode>       that key is down for the next frame (Input.GetKeyDown), e.g. key Escape
//   press <label>       the next OnGUI's GUI.Button with that text answers true (the test scenes)
//   drag [<path>] <dx> <dy>  the mouse dragged by (dx, dy) over frames, and the pointer and drag
//                       handlers of the object at that path when a path is given
// A handler that throws (tap, type) has its exception logged, as the engine's event system does,
// and the program goes on.
// A class named on the command line (dotnet run --project Host -- TestChangeEffect) is started in
// place of Main and the SDK prefab: the scene file Scene/<class> if the data holds one, else an
// object holding that class with its serialized fields filled as a prefab file's are.
// A path counts from a screen's root: the topmost object under a Canvas that holds a game script.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                if (!StartTestScene(args[0]))
                {
                    return;
                }
            }
            else
            {
                Start();
            }

            BlockingCollection<string> input = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    input.Add(line);
                }
                input.CompleteAdding();
            }) { IsBackground = true }.Start();

            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            double waitUntil = 0;
            while (!Application.isQuitting && !input.IsCompleted)
            {
                double now = clock.Elapsed.TotalSeconds;
                EngineLoop.RunFrame((float)(now - last));
                last = now;
                string line;
                if (now >= waitUntil && input.TryTake(out line))
                {
                    waitUntil = now + Run(line.Trim());
                }
                int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
                double next = last + 1.0 / rate - clock.Elapsed.TotalSeconds;
                if (next > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(next));
                }
            }
            if (Application.isQuitting)
            {
                Console.WriteLine("Application.Quit: the game closed itself");
            }
        }

        /// <summary>The scene: "Main" with Main, and the account SDK's Init prefab.</summary>
        public static void Start()
        {
            new GameObject("Main").AddComponent<global::Main>();
            GameObject sdk = Resources.Load<GameObject>("SDK/Init");
            if (sdk != null)
            {
                UnityEngine.Object.Instantiate(sdk).name = sdk.name;
            }
        }

        /// <summary>Runs one input line; answers how many seconds the next line waits.</summary>
        public static double Run(string line)
        {
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length > 0 ? words[0] : string.Empty;
            GameObject target = words.Length > 1 ? Find(words[1]) : null;
            if ((verb == "tap" || verb == "type") && target == null)
            {
                Console.WriteLine(verb + ": no active object at " + (words.Length > 1 ? words[1] : "(no path)"));
                return 0;
            }
            switch (verb)
            {
                case "tap":
                    try
                    {
                        Tap(target);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogException(e);
                    }
                    return 0;
                case "type":
                    InputField field = target.GetComponent<InputField>();
                    if (field == null)
                    {
                        Console.WriteLine("type: " + words[1] + " is no InputField");
                        return 0;
                    }
                    try
                    {
                        field.text = words.Length > 2 ? words[2] : string.Empty;
                        field.DeactivateInputField();
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogException(e);
                    }
                    return 0;
                case "key":
                    KeyCode key;
                    if (words.Length < 2 || !Enum.TryParse(words[1], out key))
                    {
                        Console.WriteLine("key: no KeyCode " + (words.Length > 1 ? words[1] : "(none)"));
                        return 0;
                    }
                    Input.PressKey(key);
                    return 0;
                case "show":
                    Console.WriteLine("--- show");
                    foreach (Transform screen in Screens())
                    {
                        Show(screen, screen.name);
                    }
                    ShowGUI();
                    Console.WriteLine("--- end");
                    return 0;
                case "press":
                    GUI.Press(line.Substring(verb.Length).Trim());
                    return 0;
                case "drag":
                    Drag(line);
                    return 0;
                case "wait":
                    double seconds;
                    return words.Length > 1 && double.TryParse(words[1], out seconds) ? seconds : 0;
                case "":
                    return 0;
                default:
                    Console.WriteLine("unknown line: " + line + " (tap <path>, type <path> <text>, show, wait <seconds>, key <KeyCode>)");
                    return 0;
            }
        }

        /// <summary>
        /// A pointer click as the event system sends it: down, up and click, each to the nearest
        /// object from the target upwards that handles it.
        /// </summary>
        private static void Tap(GameObject target)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.rawPointerPress = target;
            foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(target))
            {
                h.OnPointerDown(data);
            }
            foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(target))
            {
                h.OnPointerUp(data);
            }
            foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(target))
            {
                h.OnPointerClick(data);
            }
        }

        /// <summary>The test scene's object, when one was started.</summary>
        private static GameObject s_TestScene;

        /// <summary>
        /// A test scene in place of the game's: the scene file Scene/&lt;name&gt; if the data holds
        /// one, else an object holding the class of that name, its serialized fields filled as a
        /// prefab file's are.
        /// </summary>
        public static bool StartTestScene(string name)
        {
            Type script = typeof(global::Main).Assembly.GetType(name);
            if (script == null || !typeof(MonoBehaviour).IsAssignableFrom(script))
            {
                Console.WriteLine("no scene class " + name + " (a MonoBehaviour of the game, e.g. TestChangeEffect)");
                return false;
            }
            GameObject scene = Resources.Load<GameObject>("Scene/" + name);
            if (scene != null && scene.GetComponent(script) != null)
            {
                s_TestScene = UnityEngine.Object.Instantiate(scene);
                s_TestScene.name = scene.name;
            }
            else
            {
                s_TestScene = ScriptObject.Create(script);
            }
            return true;
        }

        /// <summary>The labels and buttons the last frame's OnGUI drew; a test scene's place.</summary>
        private static void ShowGUI()
        {
            if (s_TestScene != null)
            {
                Console.WriteLine(s_TestScene.name + " at " + s_TestScene.transform.position);
            }
            foreach (string drawn in GUI.drawn)
            {
                Console.WriteLine("GUI " + drawn);
            }
        }

        /// <summary>
        /// drag [&lt;path&gt;] &lt;dx&gt; &lt;dy&gt;: the mouse's left button pressed at the screen's
        /// centre (with a path: at the object's centre), moved by (dx, dy) over ten frames and
        /// released (Input.mousePosition and GetMouseButtonDown/GetMouseButton/GetMouseButtonUp);
        /// with a path, the object's handlers get the pointer down, begin drag, drag, up and end
        /// drag on those frames as the event system sends them.
        /// </summary>
        private static void Drag(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float dx, dy;
            if (words.Length < 3 || !float.TryParse(words[words.Length - 2], out dx) || !float.TryParse(words[words.Length - 1], out dy))
            {
                Console.WriteLine("drag: needs two numbers (drag [<path>] <dx> <dy>)");
                return;
            }
            GameObject target = null;
            if (words.Length > 3)
            {
                target = Find(words[1]);
                if (target == null)
                {
                    Console.WriteLine("drag: no active object at " + words[1]);
                    return;
                }
            }
            Vector2 from = target == null ? new Vector2(Screen.width / 2f, Screen.height / 2f) : ScreenPoint(target);
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.pressPosition = from;
            Input.DragMouse(from, new Vector2(dx, dy), 10, target == null ? null : (Action<int>)(frame => Pointer(target, data, frame, 10)));
        }

        /// <summary>
        /// One frame of a drag on target as the event system sends it, at the mouse's place: the
        /// press (pointer down), the first move (begin drag, pointerDrag the object that takes the
        /// drag), each move (drag), the release (pointer up, then end drag). A handler's exception is
        /// logged.
        /// </summary>
        private static void Pointer(GameObject target, PointerEventData data, int frame, int steps)
        {
            data.position = Input.mousePosition;
            try
            {
                if (frame == 0)
                {
                    Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
                    return;
                }
                if (frame == 1)
                {
                    List<IDragHandler> dragged = Handlers<IDragHandler>(target);
                    data.pointerDrag = dragged.Count > 0 ? ((Component)dragged[0]).gameObject : null;
                    Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
                }
                if (frame <= steps)
                {
                    Send<IDragHandler>(target, h => h.OnDrag(data));
                    return;
                }
                Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
                Send<IEndDragHandler>(target, h => h.OnEndDrag(data));
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>The screen point of the object's centre, as its top canvas's raycaster maps it.</summary>
        private static Vector2 ScreenPoint(GameObject target)
        {
            RectTransform rect = target.GetComponent<RectTransform>();
            Canvas root = null;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                root = t.GetComponent<Canvas>() ?? root;
            }
            if (rect == null || root == null)
            {
                return new Vector2(Screen.width / 2f, Screen.height / 2f);
            }
            Vector3 point = root.transform.InverseTransformPoint(rect.TransformPoint(rect.rect.center));
            return new Vector2(point.x * root.scaleFactor + Screen.width / 2f, point.y * root.scaleFactor + Screen.height / 2f);
        }

        /// <summary>One event to the nearest object from the target upwards that handles it.</summary>
        private static void Send<T>(GameObject target, Action<T> call) where T : class
        {
            foreach (T h in Handlers<T>(target))
            {
                call(h);
            }
        }

        private static List<T> Handlers<T>(GameObject target) where T : class
        {
            List<T> found = new List<T>();
            for (Transform t = target.transform; t != null && found.Count == 0; t = t.parent)
            {
                foreach (Component c in Own(t))
                {
                    Behaviour b = c as Behaviour;
                    if (c is T && (b == null || b.isActiveAndEnabled))
                    {
                        found.Add(c as T);
                    }
                }
            }
            return found;
        }

        /// <summary>The components on t's own object.</summary>
        private static List<Component> Own(Transform t)
        {
            List<Component> own = new List<Component>();
            foreach (Component c in t.GetComponentsInChildren<Component>(true))
            {
                if (c.gameObject == t.gameObject)
                {
                    own.Add(c);
                }
            }
            return own;
        }

        /// <summary>The open screens: under each top Canvas, the topmost active objects holding a game script.</summary>
        private static List<Transform> Screens()
        {
            List<Transform> screens = new List<Transform>();
            foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
            {
                if (canvas.transform.parent == null || canvas.transform.parent.GetComponentInParent<Canvas>() == null)
                {
                    Collect(canvas.transform, screens);
                }
            }
            return screens;
        }

        private static void Collect(Transform t, List<Transform> screens)
        {
            foreach (Component c in Own(t))
            {
                if (c.GetType().Assembly != typeof(GameObject).Assembly)
                {
                    screens.Add(t);
                    return;
                }
            }
            foreach (Transform child in t)
            {
                if (child.gameObject.activeSelf)
                {
                    Collect(child, screens);
                }
            }
        }

        /// <summary>The active object at a path from a screen's root, else from a scene root object.</summary>
        public static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            string root = slash < 0 ? path : path.Substring(0, slash);
            foreach (Transform screen in Screens())
            {
                Transform t = screen.name != root ? null : slash < 0 ? screen : screen.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return GameObject.Find(path.IndexOf('/') < 0 ? "/" + path : path);
        }

        private static void Show(Transform t, string path)
        {
            string state = string.Empty;
            Text text = t.GetComponent<Text>();
            InputField field = t.GetComponent<InputField>();
            Toggle toggle = t.GetComponent<Toggle>();
            if (text != null)
            {
                state += " \"" + text.text.Replace("\n", "\\n") + "\"";
            }
            if (field != null)
            {
                state += " input \"" + field.text.Replace("\n", "\\n") + "\"";
            }
            if (toggle != null)
            {
                state += toggle.isOn ? " toggle on" : " toggle off";
            }
            if (t.GetComponent<Button>() != null)
            {
                state += " button";
            }
            Console.WriteLine(path + state);
            foreach (Transform child in t)
            {
                if (child.gameObject.activeSelf)
                {
                    Show(child, path + "/" + child.name);
                }
            }
        }
    }
}
