// Stand-in for the Unity engine (UnityEngine): random numbers, time, the mouse, materials, sound, the
// inspector's attributes and the UI's text. Sound and the mouse are devices: nothing is heard, and the
// button is pressed through SetMouseButton.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        // 0 to 1, both ends in
        public static float value => generator.Next(0x1000001) / (float)0x1000000;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        // The frame's time times timeScale
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        static readonly bool[] buttons = new bool[3];

        public static bool GetMouseButton(int button) => buttons[button];

        // The stand-in's own: presses or releases a mouse button.
        public static void SetMouseButton(int button, bool down) => buttons[button] = down;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class AudioClip : Object
    {
        // In seconds; the stand-in's own setter.
        public float length;
    }

    public class AudioSource : Component
    {
        public bool loop;
        public float minDistance = 1;
        public float spatialBlend;

        public void PlayOneShot(AudioClip clip) { }
    }

    public struct LayerMask
    {
        public int value;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header) => this.header = header;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
