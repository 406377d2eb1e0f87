// Stand-in for the Unity player: starts the game's server stand-in, loads scene 0 and runs frames, driven by
// commands read one a line from standard input (or from the file named as the first argument).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            StandIn.runFolder = Path.Combine(Directory.GetCurrentDirectory(), "run");
            GameServer.Server server = GameServer.Server.Start(GameServer.Program.DefaultPort());
            try
            {
                Scenes.Register();
                Application.LoadLevel(0);
                StandIn.Frame();
                string line;
                while (!StandIn.quit && (line = input.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    Console.WriteLine("> " + line);
                    if (line == "quit")
                        break;
                    try
                    {
                        Run(line);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("! " + e.Message);
                    }
                }
            }
            finally
            {
                server.Stop();
            }
            return 0;
        }

        /// <summary>Runs one command line: frames, tap, drag, key, type, message or show.</summary>
        public static void Run(string line)
        {
            string[] w = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            switch (w[0])
            {
                case "frames":
                    Frames(int.Parse(w[1]));
                    break;
                case "tap":
                    string name = Rest(line, 1);
                    StandIn.Tap(name.StartsWith("#") ? StandIn.guiButtons[int.Parse(name.Substring(1)) - 1].Key.center : ScreenPoint(Touchable(Element(name))));
                    Frames(2);
                    break;
                case "drag":
                    // drag NAME DX DY [SECONDS]: a touch held for that long (a few frames if not given) on its way.
                    string[] d = line.Split(' ');
                    int steps = 5;
                    if (d.Length > 4 && d.Skip(d.Length - 3).All(IsNumber))
                    {
                        steps = Math.Max(steps, (int)(Float(d[d.Length - 1]) / StandIn.frameStep));
                        d = d.Take(d.Length - 1).ToArray();
                    }
                    Vector2 from = ScreenPoint(Touchable(Element(string.Join(" ", d.Skip(1).Take(d.Length - 3)))));
                    StandIn.Drag(from, from + new Vector2(Float(d[d.Length - 2]), Float(d[d.Length - 1])), steps);
                    Frames(steps + 3);
                    break;
                case "key":
                    StandIn.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    Frames(1);
                    break;
                case "type":
                    if (w[1] == "keyboard")
                    {
                        StandIn.TypeText(w.Length > 2 ? w[2] : string.Empty, false);
                        Frames(1);
                        StandIn.TypeText(w.Length > 2 ? w[2] : string.Empty, true);
                    }
                    else
                        SetText(Element(w[1]), w.Length > 2 ? w[2] : string.Empty);
                    Frames(1);
                    break;
                case "message":
                    string[] m = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
                    GameObject target = GameObject.Find(m[1]);
                    if (target == null)
                        throw new Exception("no object " + m[1]);
                    if (m.Length > 3)
                        target.SendMessage(m[2], m[3]);
                    else
                        target.SendMessage(m[2]);
                    Frames(1);
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                default:
                    throw new Exception("unknown command " + w[0]);
            }
        }

        /// <summary>Runs frames at the pace of a real player, so that the network answers in the game's time.</summary>
        public static void Frames(int n)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; i < n && !StandIn.quit; i++)
            {
                StandIn.Frame();
                int wait = (int)((i + 1) * StandIn.frameStep * 1000 - clock.ElapsedMilliseconds);
                if (wait > 0)
                    System.Threading.Thread.Sleep(wait);
            }
        }

        static string Rest(string line, int words)
        {
            return string.Join(" ", line.Split(' ').Skip(words));
        }

        static float Float(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        static bool IsNumber(string s)
        {
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// The active object of that name that is on the screen: a GUI element, or an object with a collider, one on the
        /// screen first. A name may be a path ("landCells2/flower": an object under its parents), where several objects share
        /// the last name, and may end in "#N": the Nth of that name, in that order ("3#2").
        /// </summary>
        public static GameObject Element(string name)
        {
            int hash = name.LastIndexOf('#'), nth = 1;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
                name = name.Substring(0, hash);
            else
                nth = 1;
            string[] path = name.Split('/');
            // On the screen first, then one that takes taps (a GUI element or a collider), each in the order they were made.
            List<GameObject> hits = StandIn.AllObjects.Where(g => g != null && g.activeInHierarchy && Named(g, path))
                .OrderByDescending(g => (OnScreen(g) ? 2 : 0) + (Has<GUIElement>(g) || Has<Collider>(g) ? 1 : 0)).ToList();
            if (hits.Count < nth)
                throw new Exception("no element " + name);
            return hits[nth - 1];
        }

        /// <summary>The element takes taps (an enabled GUI element or collider) where the screen shows it.</summary>
        public static bool Shown(GameObject g)
        {
            return (g.GetComponents<GUIElement>().Any(e => e.enabled) || g.GetComponents<Collider>().Any(c => c.enabled)) && OnScreen(g);
        }

        static bool OnScreen(GameObject g)
        {
            Vector3 p;
            GUIElement gui = Has<GUIElement>(g);
            if (gui != null && !gui.enabled)
                return false;
            if (gui != null)
                p = gui.GetScreenRect().center;
            else
            {
                Collider col = Has<Collider>(g);
                Camera cam = CameraOf(g);
                if (cam == null)
                    return false;
                p = cam.WorldToScreenPoint(col != null ? col.bounds.center : g.transform.position);
                if (p.z <= 0)
                    return false;
            }
            return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
        }

        static bool Named(GameObject g, string[] path)
        {
            Transform t = g.transform;
            for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != path[i])
                    return false;
            return true;
        }

        // A 3D object the player taps was clickable in its scene: it held a collider there. The scene kept it in front
        // of its camera; here scene objects and cameras all start at the origin, so a made collider the camera's ray
        // would start inside is moved one unit ahead of the camera.
        static GameObject Touchable(GameObject g)
        {
            if (Has<GUIElement>(g) == null && Has<Collider>(g) == null)
            {
                BoxCollider box = g.AddComponent<BoxCollider>();
                Camera cam = CameraOf(g);
                if (cam != null && box.bounds.Contains(cam.ScreenPointToRay(ScreenPoint(g)).origin))
                    box.center += g.transform.InverseTransformDirection(cam.transform.forward);
            }
            return g;
        }

        // Looks without adding: on scene-made objects GetComponent of an engine type adds it.
        static T Has<T>(GameObject g) where T : Component
        {
            return g.GetComponents<T>().FirstOrDefault();
        }

        /// <summary>The centre of an element on the screen.</summary>
        public static Vector2 ScreenPoint(GameObject g)
        {
            GUIElement gui = Has<GUIElement>(g);
            if (gui != null)
                return gui.GetScreenRect().center;
            Collider col = Has<Collider>(g);
            Vector3 world = col != null ? col.bounds.center : g.transform.position;
            Camera cam = CameraOf(g);
            Vector3 p = cam != null ? cam.WorldToScreenPoint(world) : world;
            return new Vector2(p.x, p.y);
        }

        // The camera that draws an object's layer, the frontmost where several do.
        static Camera CameraOf(GameObject g)
        {
            Camera cam = null;
            foreach (Camera c in Camera.allCameras)
                if ((c.cullingMask & (1 << g.layer)) != 0 && (cam == null || c.depth > cam.depth))
                    cam = c;
            return cam ?? Camera.main;
        }

        /// <summary>Types text into the element: the first component of it with a writable text.</summary>
        static void SetText(GameObject g, string text)
        {
            foreach (Component c in g.GetComponents<Component>())
            {
                PropertyInfo p = c.GetType().GetProperty("text");
                if (p != null && p.CanWrite && p.PropertyType == typeof(string))
                {
                    p.SetValue(c, text);
                    return;
                }
                FieldInfo f = c.GetType().GetField("text");
                if (f != null && f.FieldType == typeof(string))
                {
                    f.SetValue(c, text);
                    return;
                }
            }
            throw new Exception(g.name + " takes no text");
        }

        /// <summary>The screen as text: the loaded scenes, each active label with its text, each picture and button.</summary>
        public static string Show()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("scenes: " + string.Join(", ", StandIn.loadedScenes));
            List<string> pictures = new List<string>();
            List<string> buttons = new List<string>();
            foreach (GameObject g in StandIn.AllObjects)
            {
                if (g == null || !g.activeInHierarchy)
                    continue;
                foreach (Component c in g.GetComponents<Component>())
                {
                    string text = null;
                    if (c is GUIText)
                        text = ((GUIText)c).text;
                    else if (c is TextMesh)
                        text = ((TextMesh)c).text;
                    else if (c is UILabel l)
                        text = l.text;
                    if (!string.IsNullOrEmpty(text) && ((c is Behaviour) ? ((Behaviour)c).enabled : true))
                        sb.AppendLine("  " + g.name + ": " + text.Replace("\n", " / "));
                    if (c is GUITexture && ((GUITexture)c).enabled)
                        pictures.Add(g.name);
                    else if (c is Collider && ((Collider)c).enabled)
                        buttons.Add(g.name);
                }
            }
            sb.AppendLine("pictures: " + string.Join(", ", pictures.Distinct()));
            sb.AppendLine("buttons: " + string.Join(", ", buttons.Distinct()));
            for (int i = 0; i < StandIn.guiButtons.Count; i++)
                sb.AppendLine("  #" + (i + 1) + " [" + StandIn.guiButtons[i].Value + "]");
            return sb.ToString();
        }
    }
}
