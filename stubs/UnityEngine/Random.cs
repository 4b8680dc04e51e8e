// Part of the stand-in for the Unity engine: random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // Integer range: max exclusive (min when max <= min).
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        // Float range: both ends inclusive.
        public static float Range(float min, float max) => min + (max - min) * value;
        public static float value => (float)rng.Next(0, 16777217) / 16777216f;
    }
}
