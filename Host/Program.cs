// The host example: does the engine's part for the game and no more. The scene holds "Main" (with
// Main) and the account SDK's Init prefab; frames run at Application.targetFrameRate until standard
// input ends. One input line a frame:
//   tap <path>          a pointer click on the object at that path (UI101/G01/Btn_Login)
//   type <path> <text>  the text into that InputField, then the end of the edit
//   show                each active object under the open screens, with its text, input or toggle
//   wait <seconds>      the next line waits that long
//   drag <path> <dx> <dy> a pointer dragged by (dx, dy) from the object at that path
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
        public static void Main()
        {
            new GameObject("Main").AddComponent<global::Main>();
            GameObject sdk = Resources.Load<GameObject>("SDK/Init");
            if (sdk != null)
            {
                UnityEngine.Object.Instantiate(sdk).name = sdk.name;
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
        }

        /// <summary>Runs one input line; answers how many seconds the next line waits.</summary>
        private static double Run(string line)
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
                    Tap(target);
                    return 0;
                case "type":
                    InputField field = target.GetComponent<InputField>();
                    if (field == null)
                    {
                        Console.WriteLine("type: " + words[1] + " is no InputField");
                        return 0;
                    }
                    field.text = words.Length > 2 ? words[2] : string.Empty;
                    field.DeactivateInputField();
                    return 0;
                case "show":
                    Console.WriteLine("--- show");
                    foreach (Transform screen in Screens())
                    {
                        Show(screen, screen.name);
                    }
                    Console.WriteLine("--- end");
                    return 0;
                case "drag":
                    Drag(target, words);
                    return 0;
                case "wait":
                    double seconds;
                    return words.Length > 1 && double.TryParse(words[1], out seconds) ? seconds : 0;
                case "":
                    return 0;
                default:
                    Console.WriteLine("unknown line: " + line + " (tap <path>, type <path> <text>, show, wait <seconds>)");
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

        /// <summary>
        /// A pointer drag as the event system sends it: down, begin drag, drag by (dx, dy), end
        /// drag and up, each to the nearest object from the target upwards that handles it.
        /// </summary>
        private static void Drag(GameObject target, string[] words)
        {
            string[] delta = words.Length > 2 ? words[2].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
            float dx, dy;
            if (target == null || delta.Length < 2 || !float.TryParse(delta[0], out dx) || !float.TryParse(delta[1], out dy))
            {
                Console.WriteLine("drag: needs an active object and two numbers (drag <path> <dx> <dy>)");
                return;
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = new Vector2(Screen.width / 2f, Screen.height / 2f);
            data.pressPosition = data.position;
            foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(target))
            {
                h.OnPointerDown(data);
            }
            foreach (IBeginDragHandler h in Handlers<IBeginDragHandler>(target))
            {
                h.OnBeginDrag(data);
            }
            data.position += new Vector2(dx, dy);
            foreach (IDragHandler h in Handlers<IDragHandler>(target))
            {
                h.OnDrag(data);
            }
            foreach (IEndDragHandler h in Handlers<IEndDragHandler>(target))
            {
                h.OnEndDrag(data);
            }
            foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(target))
            {
                h.OnPointerUp(data);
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
        private static GameObject Find(string path)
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
