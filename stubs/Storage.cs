// Stand-in of the Unity engine: PlayerPrefs (kept in a JSON file, PlayerPrefs.FilePath) and
// JsonUtility (public fields mapped with System.Text.Json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>Stand-in only: the file the keys live in (set by the host; default in the working directory).</summary>
        public static string FilePath = "playerprefs.prefs";

        static Dictionary<string, string> values;
        static string loadedFrom;

        /// <summary>Read lazily from FilePath (again if the host points it elsewhere).</summary>
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out string v) ? v : "";
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        /// <summary>Writes the keys to FilePath (also done by Engine.Quit).</summary>
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }

        internal static void Forget()
        {
            values = null;
            loadedFrom = null;
        }
    }

    public static class JsonUtility
    {
        /// <summary>Public fields only (no properties), as Unity's serializer maps them.</summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind != JsonTypeInfoKind.Object)
                        {
                            return;
                        }
                        for (int i = info.Properties.Count - 1; i >= 0; i--)
                        {
                            if (!(info.Properties[i].AttributeProvider is FieldInfo))
                            {
                                info.Properties.RemoveAt(i);
                            }
                        }
                    },
                },
            },
        };

        public static string ToJson(object obj)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        /// <summary>An empty text gives null (default); text that is not JSON throws ArgumentException, as Unity's does.</summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }
}
