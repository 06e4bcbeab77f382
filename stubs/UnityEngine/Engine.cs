// Stands in for Unity's engine, which is not on this machine: the components, clocks and inspector
// attributes the game's scripts name. Nothing is drawn or animated; each keeps the state it is given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the animator's bool parameters; a set trigger reads as true.
    /// </summary>
    public class Animator : Component
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && value;

        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AnimationCurve
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class Material : Object
    {
        public Color color { get; set; }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>
        /// A float from min to max, both ends included.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * generator.Next(16777217) / 16777216f;
    }

    public static class Time
    {
        /// <summary>
        /// Seconds since the last frame; whoever plays the frames sets it.
        /// </summary>
        public static float deltaTime { get; set; }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    public class SpaceAttribute : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
    }
}
