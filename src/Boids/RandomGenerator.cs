/*
 * Supplies random vectors from one shared Random created once.
 */
using System;
using OpenTK;

namespace Boids
{
    static class RandomGenerator
    {
        static Random rand;

        static RandomGenerator()
        {
            rand = new Random();
        }

        public static Vector2 GetRandomDirection(float min, float max)
        {
            // Each component is uniform in [min, max).
            float x = (float)rand.NextDouble() * (max - min) + min;
            float y = (float)rand.NextDouble() * (max - min) + min;
            return new Vector2(x, y);
        }

        public static Vector2 GetRandomPoint()
        {
            // Next excludes its upper bound, so points fall in [0, Width) by [0, Height);
            // Game.Window must already exist.
            float x = rand.Next(0, Game.Window.Width);
            float y = rand.Next(0, Game.Window.Height);
            return new Vector2(x, y);
        }
    }
}
