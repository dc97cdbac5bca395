// Stand-in for the Unity engine: the value types, assets and plain components the game uses. No
// drawing or sound is done.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    /// <summary>
    /// Has no alpha, unlike Unity's Color, whose three-argument constructor sets alpha to 1.
    /// </summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color blue => new Color(0, 0, 1);
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        /// <summary>
        /// Empty here, as are PlayOneShot and Stop, while Unity's AudioSource starts playing its
        /// clip.
        /// </summary>
        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Stop()
        {
        }
    }

    public class Canvas : Component
    {
        /// <summary>
        /// Does nothing: there is no layout to bring up to date.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
    }
}
