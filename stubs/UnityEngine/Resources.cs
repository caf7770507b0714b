// Stand-in of the Unity engine: Resources (read from the Resources folder next to the program), TextAsset, JsonUtility.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Resources
    {
        // <AppContext.BaseDirectory>/Resources/<path>.<any extension>; null when absent or of another kind.
        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, name + ".*"))
            {
                T asset = Path.GetFileNameWithoutExtension(file) == name ? Read(file, name) as T : null;
                if (asset != null)
                {
                    return asset;
                }
            }
            return null;
        }

        static Object Read(string file, string name)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                    return new Sprite { name = name };
                case ".wav":
                    return ReadWav(file, name);
                // Only .json files become TextAssets here, while Unity also loads .txt, .bytes,
                // .csv and other text extensions as TextAsset.
                case ".json":
                    return new TextAsset(File.ReadAllText(file)) { name = name };
                default:
                    return null;
            }
        }

        // The clip's length comes from the RIFF header: the "fmt " chunk and the size of the "data" chunk.
        static AudioClip ReadWav(string file, string name)
        {
            byte[] b = File.ReadAllBytes(file);
            int channels = 1, frequency = 44100, bits = 16, dataSize = 0;
            for (int i = 12; i + 8 <= b.Length; )
            {
                string id = Encoding.ASCII.GetString(b, i, 4);
                int size = BitConverter.ToInt32(b, i + 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(b, i + 10);
                    frequency = BitConverter.ToInt32(b, i + 12);
                    bits = BitConverter.ToInt16(b, i + 22);
                }
                else if (id == "data")
                {
                    dataSize = size;
                    break;
                }
                i += 8 + size + (size & 1);
            }
            return AudioClip.Create(name, dataSize / Math.Max(1, channels * bits / 8), channels, frequency, false);
        }

        // Nothing is held, so there is nothing to unload.
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    // Unity's rules: public fields and [SerializeField] fields, no properties; keys match field names exactly.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                {
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
            }
        }

        /// <summary>
        /// Arrays, lists and primitives also deserialize at the top level here, and nested types
        /// need no [Serializable], while Unity's JsonUtility requires a JSON object and skips
        /// non-serializable nested classes.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }
}
