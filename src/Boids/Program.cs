/*
 * Creates the window and state, then runs the loop.
 */
namespace Boids
{
    class Program
    {
        static void Main(string[] args)
        {
            Game.Init();
            Game.Play();
        }
    }
}
