// Stand-in for the Unity engine (not Unity's code): the host-side calls. They stand in for the
// editor, the scene files and the player loop; they are not Unity's API.
using System;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Registers a scene; the builder creates its objects as a scene file would.</summary>
        public static void AddScene(string name, Action build) => Engine.scenes[name] = build;

        /// <summary>Loads a scene now: all but DontDestroyOnLoad objects go, the builder runs, then Awake/OnEnable.</summary>
        public static void LoadScene(string name) => Engine.LoadScene(name);

        public static void Frame(float deltaTime = 1f / 60f) => Engine.Frame(deltaTime);

        public static void Wait(float seconds)
        {
            for (double end = Engine.now + seconds - 1e-6; Engine.now < end;)
            {
                Frame();
            }
        }

        /// <summary>Destroys every object but the assets, for a fresh start.</summary>
        public static void Clear() => Engine.Clear();

        /// <summary>A GameObject that is an asset: never awake, never run, only copied.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        /// <summary>Sets a serialized field as the Inspector would (private fields and base classes too).</summary>
        public static void Set(object target, string field, object value)
        {
            var info = Engine.FindField(target.GetType(), field);
            bool convert = value is IConvertible && !(value is string) && info.FieldType.IsPrimitive;
            info.SetValue(target, convert ? Convert.ChangeType(value, info.FieldType) : value);
        }
    }
}
