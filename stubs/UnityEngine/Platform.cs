// Stand-in for the Unity engine (not Unity's code): the console log, the data folder and JsonUtility.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// In this stub all three write to standard error, warnings and errors with only a text
        /// prefix, unlike Unity, which sends them to its own console and log with a log type.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>The folder in GAME_DATA_PATH, else one under the user's local application data.</summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("GAME_DATA_PATH") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
    }

    /// <summary>Unity's rules (public and [SerializeField] fields, no properties), written by System.Text.Json.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToNode(obj).ToJsonString();

        /// <summary>
        /// A top-level number, string, enum or list also parses in this stub, unlike Unity, whose
        /// FromJson takes only an object at the top level.
        /// </summary>
        public static T FromJson<T>(string json) => (T)FromNode(JsonNode.Parse(json), typeof(T));

        private static JsonNode ToNode(object value)
        {
            Type type = value?.GetType();
            if (value == null || type.IsPrimitive || value is string)
            {
                return JsonSerializer.SerializeToNode(value ?? "");
            }
            if (type.IsEnum)
            {
                return JsonValue.Create(Convert.ToInt32(value));
            }
            if (value is IList list)
            {
                return new JsonArray(list.Cast<object>().Select(ToNode).ToArray());
            }
            JsonObject node = new JsonObject();
            foreach (FieldInfo field in Engine.SerializedFields(type))
            {
                node[field.Name] = ToNode(field.GetValue(value));
            }
            return node;
        }

        private static object FromNode(JsonNode node, Type type)
        {
            if (type.IsPrimitive || type == typeof(string))
            {
                return node.Deserialize(type);
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, node.GetValue<int>());
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                object[] items = node.AsArray().Select(n => FromNode(n, element)).ToArray();
                IList list = type.IsArray ? Array.CreateInstance(element, items.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Length; ++i)
                {
                    if (type.IsArray)
                    {
                        list[i] = items[i];
                    }
                    else
                    {
                        list.Add(items[i]);
                    }
                }
                return list;
            }
            object obj = Activator.CreateInstance(type, true);
            foreach (FieldInfo field in Engine.SerializedFields(type))
            {
                if (node.AsObject().TryGetPropertyValue(field.Name, out JsonNode child))
                {
                    field.SetValue(obj, FromNode(child, field.FieldType));
                }
            }
            return obj;
        }
    }
}
