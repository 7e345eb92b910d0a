// The host's part (stubs/Player): builds what the game's scene would hold, a camera looking down
// on the board, "Main" with MainMono and its audio sources, an EventSystem; starts the avatar host;
// then runs frames and reads commands, one a line, from standard input:
//   wait S       run S seconds of frames
//   click PATH   a finger press and release on the first active object whose path ends with PATH
//   tap PATH     a finger tap on the screen point of that world object
//   screen       the active UI: each object with a Text, Toggle, Slider, Image or RawImage
//   quit         OnApplicationQuit (also at the end of input)
// Option: --data DIR, the saved-data folder (default: data).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using proLoveRollColor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Stubs
{
    public static class Game
    {
        public static void Main(string[] args)
        {
            int at = Array.IndexOf(args, "--data");
            Boot(at >= 0 && at + 1 < args.Length ? args[at + 1] : "data");
            string line;
            while ((line = Console.ReadLine()) != null && Command(line))
            {
            }
            if (line == null)
            {
                Command("quit");
            }
        }

        /// <summary>
        /// A new scene, as a new process would start: the game's singletons are dropped too.
        /// </summary>
        public static void Boot(string dataPath)
        {
            __Boot(dataPath);
        }

        /// <summary>
        /// Runs one command; false after quit.
        /// </summary>
        public static bool Command(string line)
        {
            return __Command(line);
        }

        private static void __Boot(string dataPath)
        {
            Engine.Reset(dataPath);
            lygame.LyAds.m_unavailable = false;
            foreach (var type in typeof(MainMono).Assembly.GetTypes())
            {
                var owner = type.BaseType != null && type.BaseType.IsGenericType ? type.BaseType : type;
                foreach (var field in owner.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Where(f => f.FieldType == type && !f.IsLiteral && !f.IsInitOnly))
                {
                    field.SetValue(null, null);
                }
            }
            var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            cam.transform.position = new Vector3(0, 30, 0);
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);
            var main = new GameObject("Main").AddComponent<MainMono>();
            var sources = Enumerable.Range(0, 7).Select(i => main.gameObject.AddComponent<AudioSource>()).ToArray();
            main.m_auBG = sources[0];
            main.m_auFront = sources[1];
            main.m_auFront2 = sources[2];
            main.m_auFront3 = sources[3];
            main.m_auFront4 = sources[4];
            main.m_auFront5 = sources[5];
            main.m_auFrontLoop = sources[6];
            new GameObject("EventSystem", typeof(EventSystem));
            AvatarHost.Start();
        }

        private static bool __Command(string line)
        {
            var parts = line.Trim().Split(' ', 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "wait":
                    Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "click":
                case "tap":
                    var go = Find(arg);
                    if (go == null)
                    {
                        Console.WriteLine("no active object: " + arg);
                        break;
                    }
                    Input.Press(parts[0] == "tap" ? Camera.main.WorldToScreenPoint(go.transform.position) : Vector3.zero, parts[0] == "click" ? go : null);
                    Engine.Step();
                    Engine.Step();
                    break;
                case "screen":
                    foreach (var obj in All().Where(o => o.activeInHierarchy))
                    {
                        var shown = obj.GetComponents<Component>().Select(Show).Where(s => s != null).ToList();
                        if (shown.Count > 0)
                        {
                            Console.WriteLine(PathOf(obj) + ": " + string.Join(" | ", shown));
                        }
                    }
                    break;
                case "quit":
                    Engine.Quit();
                    return false;
                case "":
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
            return true;
        }

        /// <summary>
        /// The first active object whose path is PATH or ends with /PATH.
        /// </summary>
        public static GameObject Find(string path)
        {
            return All().FirstOrDefault(o => o.activeInHierarchy && (PathOf(o) == path || PathOf(o).EndsWith("/" + path)));
        }

        public static IEnumerable<GameObject> All()
        {
            return Engine.roots.ToList().SelectMany(r => Below(r.transform));
        }

        public static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        private static IEnumerable<GameObject> Below(Transform tran)
        {
            return new[] { tran.gameObject }.Concat(tran.Cast<Transform>().SelectMany(Below));
        }

        private static string Show(Component com)
        {
            switch (com)
            {
                case Text text:
                    return text.text;
                case Toggle toggle:
                    return toggle.isOn ? "on" : "off";
                case Slider slider:
                    return slider.value.ToString("0.00", CultureInfo.InvariantCulture);
                case Image image:
                    return (image.sprite == null ? "-" : image.sprite.name) + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "");
                case RawImage raw:
                    return raw.texture == null ? "-" : raw.texture.name;
                default:
                    return null;
            }
        }
    }
}
