/*
 * These tests drive the static Game through boids placed at chosen points and headings. xUnit
 * builds a new GameTests for each test, so each one starts from Game.Init. Spawn adds a boid
 * through Game.SpawnBoid and fixes its heading. NextFrame advances Game.Window by one frame so a
 * nonzero frame time exists before Boid.Update runs. Steering tests call GetCohesion,
 * GetSeparation and GetAlignment directly on one boid as neighbours are added.
 */
using System.Threading;
using OpenTK;
using Xunit;

namespace Boids.Tests
{
    // Game is static and opens a real window, so every test that touches it stays in this one class.
    public class GameTests
    {
        public GameTests()
        {
            Game.Init();
        }

        static Boid Spawn(float x, float y, Vector2 forward)
        {
            Game.SpawnBoid(new Vector2(x, y));
            // The new boid is read as the last entry of Game.Boids, and its Forward is overwritten
            // so its heading is known.
            Boid boid = Game.Boids[Game.Boids.Count - 1];
            boid.Forward = forward;
            return boid;
        }

        static void NextFrame()
        {
            // The 20 ms sleep keeps the stopwatch time that Window.Update stores from being near
            // zero, so movement is large enough to measure.
            Thread.Sleep(20);
            Game.Window.Update();
        }

        static void AssertClose(Vector2 expected, Vector2 actual)
        {
            // Positions come from float products with DeltaTime, so they are compared by distance
            // within 0.001 rather than exactly.
            Assert.True((expected - actual).Length < 0.001f, string.Format("expected {0}, got {1}", expected, actual));
        }

        [Fact]
        public void SpawnBoidAddsOneActiveBoidAtThePoint()
        {
            Game.SpawnBoid(new Vector2(300, 200));

            Boid boid = Assert.Single(Game.Boids);
            Assert.True(boid.IsActive);
            Assert.Equal(new Vector2(300, 200), boid.Position);
        }

        [Fact]
        public void UpdateMovesAnActiveBoidAlongForwardAndLeavesAnInactiveOne()
        {
            Boid active = Spawn(300, 200, Vector2.UnitX);
            Boid inactive = Spawn(900, 600, Vector2.UnitY);
            inactive.IsActive = false;
            NextFrame();

            active.Update();
            inactive.Update();

            AssertClose(new Vector2(300 + 100 * Game.DeltaTime, 200), active.Position);
            Assert.Equal(new Vector2(900, 600), inactive.Position);
        }

        [Theory]
        [InlineData(1199, 400, 1, 0)]
        [InlineData(1, 400, -1, 0)]
        [InlineData(600, 799, 0, 1)]
        [InlineData(600, 1, 0, -1)]
        public void UpdateBringsABoidThatCrossesAnEdgeBackOnTheOppositeSide(float x, float y, float forwardX, float forwardY)
        {
            Boid boid = Spawn(x, y, new Vector2(forwardX, forwardY));
            NextFrame();

            boid.Update();

            Vector2 moved = new Vector2(x, y) + new Vector2(forwardX, forwardY) * 100 * Game.DeltaTime;
            // Adding the width or height before % wraps negative results, since C# % keeps the
            // sign of the left operand: x=1 moving left by 2 gives (-1+1200)%1200 = 1199, and
            // x=1199 moving right by 2 gives 1201%1200 = 1.
            AssertClose(new Vector2((moved.X + 1200) % 1200, (moved.Y + 800) % 800), boid.Position);
        }

        [Fact]
        public void CohesionPointsToTheNeighboursCentreAndIsZeroAlone()
        {
            Boid boid = Spawn(500, 400, Vector2.UnitX);
            Spawn(500, 300, Vector2.UnitX);
            // The boid 100 units away is expected not to count, so cohesion stays zero; the one 40
            // units ahead then gives UnitX, a unit length although the offset is 40.
            Assert.Equal(Vector2.Zero, boid.GetCohesion());

            Spawn(540, 400, Vector2.UnitX);
            AssertClose(Vector2.UnitX, boid.GetCohesion());
        }

        [Fact]
        public void SeparationPointsAwayFromANeighbourAheadAndIgnoresOneBehind()
        {
            Boid boid = Spawn(500, 400, Vector2.UnitX);
            Spawn(470, 400, Vector2.UnitX);
            Spawn(560, 460, Vector2.UnitX);
            // Neither the boid 30 units behind nor the one at offset (60, 60) is expected to push,
            // and the one 30 ahead gives -UnitX.
            Assert.Equal(Vector2.Zero, boid.GetSeparation());

            Spawn(530, 400, Vector2.UnitX);
            AssertClose(-Vector2.UnitX, boid.GetSeparation());
        }

        [Fact]
        public void AlignmentAveragesTheNeighboursHeadingsAndIsForwardAlone()
        {
            Boid boid = Spawn(500, 400, Vector2.UnitX);
            Spawn(600, 400, -Vector2.UnitX);
            // The boid 100 ahead is not expected to count, so the result is the boid's own
            // forward; adding UnitY 30 ahead averages (1,0) and (0,1) to (0.5, 0.5), which is left
            // unnormalised.
            AssertClose(Vector2.UnitX, boid.GetAlignment());

            Spawn(530, 400, Vector2.UnitY);
            AssertClose(new Vector2(0.5f, 0.5f), boid.GetAlignment());
        }
    }
}
