// A plain stand-in for the Unity engine, not Unity: the members that src/ calls, and Engine, which runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new(0, 0, 0, 1);

        // Degrees, turned about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z)
        {
            float h = MathF.PI / 360, cx = MathF.Cos(x * h), sx = MathF.Sin(x * h), cy = MathF.Cos(y * h), sy = MathF.Sin(y * h), cz = MathF.Cos(z * h), sz = MathF.Sin(z * h);
            return new Quaternion(cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz, cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
        }
    }

    public class Transform { public Vector3 position, localScale = new(1, 1, 1); public Quaternion rotation = Quaternion.identity; }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class GameObject
    {
        public string name, tag;
        public bool activeSelf = true;
        public Transform transform = new();
        internal readonly Component[] components;

        public GameObject(string name, params Component[] components)
        {
            this.name = name;
            this.components = components;
            foreach (var part in components) part.gameObject = this;
            Engine.live.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// This stub also finds inactive objects, unlike Unity, whose Find returns only active
        /// ones.
        /// </summary>
        public static GameObject Find(string name) => Engine.live.Find(o => o.name == name);
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => Engine.At(time, () => SendMessage(methodName));

        public void SendMessage(string methodName, object value = null)
        {
            // Only this component's own method is called, and a missing method is ignored. Unity
            // calls it on every MonoBehaviour of the object and by default logs an error when none
            // receives it.
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return new GameObject(original.name, original.components.Select(part => part.Clone()).ToArray())
                { tag = original.tag, transform = new Transform { position = position, rotation = rotation, localScale = original.transform.localScale } };
        }

        public static void Destroy(GameObject obj, float t = 0)
        {
            // With no delay the object leaves the live list at once, unlike Unity, which destroys
            // it after the current Update loop.
            if (t > 0) Engine.At(t, () => Destroy(obj)); else Engine.live.Remove(obj);
        }
    }

    public static class Random
    {
        static readonly System.Random source = new();
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }

    public enum KeyCode { Space, S, A, W, D }

    public static class Input
    {
        public static readonly HashSet<KeyCode> down = new();  // this frame's
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public class Camera : Component
    {
        public float fieldOfView = 60;  // vertical, in degrees
        public int pixelWidth = 800, pixelHeight = 800;
        public static Camera main => Engine.live.Find(o => o.tag == "MainCamera")?.GetComponent<Camera>();

        // The camera looks along +z; p.z is the depth.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float half = p.z * MathF.Tan(fieldOfView * MathF.PI / 360);
            return transform.position + new Vector3((2 * p.x / pixelWidth - 1) * half * pixelWidth / pixelHeight, (2 * p.y / pixelHeight - 1) * half, p.z);
        }
    }

    public class Collision { public GameObject gameObject; }

    public static class Engine
    {
        public static readonly List<GameObject> live = new();
        static int frame;
        public static double time => frame * .02;
        static readonly HashSet<MonoBehaviour> started = new();
        static readonly List<(double at, Action act)> due = new();

        public static void Reset() { live.Clear(); started.Clear(); due.Clear(); frame = 0; }

        internal static void At(float seconds, Action act) => due.Add((time + seconds, act));

        // One frame of 0.02 s.
        public static void Frame()
        {
            // Inactive objects still get their messages in this stub, unlike Unity.
            var scripts = live.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var script in scripts) if (started.Add(script)) script.SendMessage("Start");
            foreach (var script in scripts) script.SendMessage("FixedUpdate");
            foreach (var script in scripts) script.SendMessage("Update");
            foreach (var d in due.Where(d => d.at <= time).ToList())
            {
                due.Remove(d);
                d.act();
            }
            Input.down.Clear();
            frame++;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}
