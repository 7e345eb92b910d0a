// Stand-in for the Unity engine's assets (UnityEngine): Resources.Load over the Resources folder
// beside the program, with views (prefabs in a plain text form, read below), .png textures and
// sprites, .wav clips and .txt text assets, and the built-in Plane mesh. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The size is read from the PNG header.
        /// </summary>
        internal static Texture2D __FromPng(string name, byte[] bytes)
        {
            int Read(int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
            return new Texture2D { name = name, width = Read(16), height = Read(20) };
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class AudioClip : Object
    {
        public float length;

        /// <summary>
        /// The length is the data size over the byte rate in the WAV header.
        /// </summary>
        internal static AudioClip __FromWav(string name, byte[] bytes)
        {
            return new AudioClip { name = name, length = (float)BitConverter.ToInt32(bytes, 40) / BitConverter.ToInt32(bytes, 28) };
        }
    }

    public class Material : Object
    {
    }

    public class Mesh : Object
    {
        private Vector3[] m_vertices = new Vector3[0];
        public Vector3[] vertices
        {
            get => (Vector3[])m_vertices.Clone();
            set => m_vertices = (Vector3[])value.Clone();
        }
        /// <summary>
        /// Does nothing in this stub; Unity recomputes the normals from the mesh's vertices and
        /// triangles.
        /// </summary>
        public void RecalculateNormals()
        {
        }

        /// <summary>
        /// Unity's built-in Plane: 10 x 10 units on x and z, 11 x 11 vertices.
        /// </summary>
        internal static Mesh __Plane()
        {
            var list = new List<Vector3>();
            for (int z = 0; z <= 10; z++)
            {
                for (int x = 0; x <= 10; x++)
                {
                    list.Add(new Vector3(5 - x, 0, 5 - z));
                }
            }
            return new Mesh { name = "Plane", m_vertices = list.ToArray() };
        }
    }

    public class AsyncOperation
    {
        public bool isDone;
        public event Action<AsyncOperation> completed;

        internal void __Complete()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }

    /// <summary>
    /// Loads from the Resources folder beside the program; a missing resource gives null.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> m_dicLoaded = new Dictionary<string, Object>();
        private static string m_root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }
        public static Object Load(string path, Type type)
        {
            return __Load(path, type);
        }
        public static AsyncOperation UnloadUnusedAssets()
        {
            // Empties the whole load cache at once, so later loads read the files again and give
            // new objects; Unity unloads only assets that nothing references, through an
            // asynchronous operation.
            m_dicLoaded.Clear();
            return new AsyncOperation { isDone = true };
        }

        private static Object __Load(string path, Type type)
        {
            var key = type == typeof(Sprite) ? path + "#sprite" : path;
            if (!m_dicLoaded.TryGetValue(key, out var asset))
            {
                var file = Path.Combine(m_root, path);
                var name = Path.GetFileName(path);
                if (File.Exists(file + ".view"))
                {
                    asset = ViewReader.__Read(name, File.ReadAllLines(file + ".view"));
                }
                else if (File.Exists(file + ".png"))
                {
                    var tex = Texture2D.__FromPng(name, File.ReadAllBytes(file + ".png"));
                    // Any PNG becomes a sprite here when a Sprite is asked for; Unity gives one
                    // only for a texture imported as a sprite.
                    asset = type == typeof(Sprite) ? new Sprite { name = name, texture = tex } : tex;
                }
                else if (File.Exists(file + ".wav"))
                {
                    asset = AudioClip.__FromWav(name, File.ReadAllBytes(file + ".wav"));
                }
                else if (File.Exists(file + ".txt"))
                {
                    asset = new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
                }
                m_dicLoaded[key] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    /// <summary>
    /// Reads a view: one object a line, its depth in leading spaces, then its name and tokens:
    /// p=x,y,z, r=x,y,z and s=x,y,z (local position, euler angles, scale), off (inactive),
    /// &lt;Path (a copy of another view), and components as Type or Type{field=value;...}. List
    /// items are split by spaces; other objects are resources by path, and Plane is the built-in mesh.
    /// </summary>
    internal static class ViewReader
    {
        internal static GameObject __Read(string name, string[] lines)
        {
            var stack = new List<GameObject>();
            bool building = Engine.m_buildingAsset;
            Engine.m_buildingAsset = true;
            try
            {
                foreach (var line in lines.Where(l => l.Trim().Length > 0))
                {
                    int depth = line.Length - line.TrimStart(' ').Length;
                    var tokens = __Split(line.Trim());
                    var parent = depth > 0 ? stack[depth - 1].transform : null;
                    var include = tokens.FirstOrDefault(t => t.StartsWith("<"));
                    var go = include != null
                        ? ((GameObject)Resources.Load(include.Substring(1))).__CloneTree(parent)
                        : new GameObject(tokens[0], tokens.Contains("RectTransform") ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
                    go.name = tokens[0];
                    go.transform.SetParent(parent, false);
                    stack.RemoveRange(depth, stack.Count - depth);
                    stack.Add(go);
                    foreach (var token in tokens.Skip(1))
                    {
                        __Apply(go, token);
                    }
                }
            }
            finally
            {
                Engine.m_buildingAsset = building;
            }
            stack[0].name = name;
            return stack[0];
        }

        private static void __Apply(GameObject go, string token)
        {
            if (token.Length > 2 && token[1] == '=')
            {
                var v = (Vector3)__Parse(typeof(Vector3), token.Substring(2));
                if (token[0] == 'p')
                {
                    go.transform.localPosition = v;
                }
                else if (token[0] == 'r')
                {
                    go.transform.localRotation = Quaternion.Euler(v);
                }
                else
                {
                    go.transform.localScale = v;
                }
                return;
            }
            if (token == "off")
            {
                go.SetActive(false);
                return;
            }
            if (token.StartsWith("<") || token == "RectTransform")
            {
                return;
            }
            int brace = token.IndexOf('{');
            var typeName = brace < 0 ? token : token.Substring(0, brace);
            var type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !a.GetName().Name.StartsWith("System"))
                .SelectMany(a => a.GetExportedTypes()).First(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
            var com = go.GetComponent(type) ?? go.AddComponent(type);
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.GetValue(com) == null && (field.FieldType == typeof(string) || typeof(IList).IsAssignableFrom(field.FieldType)))
                {
                    field.SetValue(com, field.FieldType == typeof(string) ? "" : Activator.CreateInstance(field.FieldType));
                }
            }
            if (brace < 0)
            {
                return;
            }
            foreach (var pair in token.Substring(brace + 1, token.Length - brace - 2).Split(';'))
            {
                var member = pair.Substring(0, pair.IndexOf('='));
                var text = pair.Substring(member.Length + 1);
                var field = type.GetField(member);
                if (field != null)
                {
                    field.SetValue(com, __Parse(field.FieldType, text));
                }
                else
                {
                    var prop = type.GetProperty(member);
                    prop.SetValue(com, __Parse(prop.PropertyType, text));
                }
            }
        }

        private static object __Parse(Type type, string text)
        {
            var nums = text.Split(',').Select(n => float.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0).ToArray();
            if (type == typeof(string))
            {
                return text;
            }
            if (type == typeof(int) || type == typeof(float) || type == typeof(bool))
            {
                return Convert.ChangeType(type == typeof(bool) ? (object)(text == "true") : nums[0], type);
            }
            if (type == typeof(Vector3))
            {
                return new Vector3(nums[0], nums[1], nums[2]);
            }
            if (type == typeof(Vector2))
            {
                return new Vector2(nums[0], nums[1]);
            }
            if (type == typeof(Mesh))
            {
                return Mesh.__Plane();
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Resources.Load(text, type);
            }
            var list = (IList)Activator.CreateInstance(type);
            var item = type.GetGenericArguments()[0];
            foreach (var part in text.Split(' '))
            {
                list.Add(item == typeof(string) ? part : Convert.ChangeType(part, item, CultureInfo.InvariantCulture));
            }
            return list;
        }

        /// <summary>
        /// Splits at spaces outside braces.
        /// </summary>
        private static List<string> __Split(string line)
        {
            var tokens = new List<string> { "" };
            int depth = 0;
            foreach (var c in line)
            {
                depth += c == '{' ? 1 : c == '}' ? -1 : 0;
                if (c == ' ' && depth == 0)
                {
                    tokens.Add("");
                }
                else
                {
                    tokens[tokens.Count - 1] += c;
                }
            }
            return tokens;
        }
    }
}
