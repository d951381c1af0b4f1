// Stand-in for the engine (UnityEngine): time, logging, application and screen settings, input,
// the inspector attributes and the scene-reference placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float smoothDeltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        /// <summary>Kept in double so that many small steps add up exactly enough to time waits.</summary>
        internal static double now;
        public static float time { get { return (float)now; } }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
        }
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        /// <summary>The player stops at the end of the frame.</summary>
        public static void Quit()
        {
            Engine.quitRequested = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>True during the frame the key went down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>Presses a key for the next frame (the player's typed command, or a test).</summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    /// <summary>Scenes and prefabs are not in the sources: when a scene is built, each serialised
    /// reference of a script that is still null gets a blank object named after the field. It may
    /// stand for a prefab, so it is an asset: it outlives the scene, as prefabs do.</summary>
    static class Placeholders
    {
        internal static bool Serialized(FieldInfo f)
        {
            return !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        internal static void Fill(MonoBehaviour script)
        {
            for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) && f.GetValue(script) == null)
                        f.SetValue(script, Make(f.FieldType, f.Name));
        }

        static object Make(Type type, string name)
        {
            if (type.IsArray && Engine.IsEngineType(type.GetElementType()))
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Engine.IsEngineType(type.GetGenericArguments()[0]))
                return Activator.CreateInstance(type);
            if (!Engine.IsEngineType(type) || !typeof(Object).IsAssignableFrom(type))
                return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Engine.MakeAsset(new GameObject(name));
                if (type == typeof(GameObject))
                    return go;
                return go.GetComponent(type);
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }
}
