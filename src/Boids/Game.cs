/*
 * Owns the window and the shared boid list and runs the main loop: each frame it checks Escape,
 * spawns a boid on a new left click, updates every boid, then draws them all. Init must run before
 * Play, since boids read Game.Window and Game.Boids.
 */
using System.Collections.Generic;
using Aiv.Fast2D;
using OpenTK;

namespace Boids
{
    static class Game
    {
        /// <summary>
        /// Holds the button state from the last frame so one press spawns one boid, not one per
        /// frame.
        /// </summary>
        static bool isLeftClicked;

        public static Window Window { get; private set; }

        public static float DeltaTime
        {
            get { return Window.DeltaTime; }
        }

        public static Vector2 ScreenCentre
        {
            get { return new Vector2(Window.Width * 0.5f, Window.Height * 0.5f); }
        }

        public static List<Boid> Boids { get; private set; }

        public static void Init()
        {
            Window = new Window(1200, 800, "Boids");
            Window.SetVSync(false);

            Boids = new List<Boid>();

            isLeftClicked = false; 
        }

        public static void Play()
        {
            while (Window.IsOpened)
            {
                // Shows frames per second as 1 / DeltaTime, e.g. 0.016 s gives 62.5.
                Window.SetTitle(string.Format("FPS : {0}", 1 / Game.DeltaTime));
                Game.Exit();

                if (Window.MouseLeft)
                {
                    if (!isLeftClicked)
                    {
                        Game.SpawnBoid(Window.MousePosition);
                        isLeftClicked = true;
                    }
                }
                else if (isLeftClicked)
                {
                    isLeftClicked = false;
                }

                // All updates finish before any draw, and spawning happens before these loops, so
                // the list is not changed during enumeration.
                foreach (Boid b in Boids)
                {
                    b.Update();
                }

                foreach (Boid b in Boids)
                {
                    b.Draw();
                }

                Window.Update();
            }
        }

        public static void SpawnBoid(Vector2 spawnPoint)
        {
            Boid newBoid = new Boid(spawnPoint);
            newBoid.IsActive = true;
            Boids.Add(newBoid);
        }

        public static void Exit()
        {
            if (Window.GetKey(KeyCode.Escape))
            {
                Window.Exit();
            }
        }
    }
}
