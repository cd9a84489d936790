/*
 * Simulates one flocking agent that moves at constant speed in a wrapping window and steers by
 * three rules checked against every boid in Game.Boids. Its heading is not stored on its own but
 * read from and written to the sprite rotation. Each Update moves the boid, wraps it, then turns
 * it toward a weighted sum of alignment, cohesion and separation.
 */
using System;
using System.Collections.Generic;
using Aiv.Fast2D;
using OpenTK;

namespace Boids
{
    internal class Boid
    {
        public bool IsActive;

        Texture texture;
        Sprite sprite;

        float speed;

        /// <summary>
        /// Random target used only to set the initial heading.
        /// </summary>
        Vector2 pointToReach;

        float visionRadiusAligment;
        float visionRadiusCohesion;
        float visionRadiusSeparation;

        float alignmentWeight;
        float cohesionWeight;
        float separationWeight;

        /// <summary>
        /// Used only by separation; at 150 degrees, boids within 30 degrees of straight behind are
        /// ignored.
        /// </summary>
        float halfConeVision;

        public Vector2 Position
        {
            get { return sprite.position; }
            set { sprite.position = value; }
        }

        /// <summary>
        /// Unit vector from the rotation; the setter keeps only direction via Atan2, e.g. setting
        /// (0, 2) gives rotation pi/2 and reads back as (0, 1).
        /// </summary>
        public Vector2 Forward
        {
            get { return new Vector2((float)Math.Cos(sprite.Rotation), (float)Math.Sin(sprite.Rotation)); }
            set { sprite.Rotation = (float)Math.Atan2(value.Y, value.X); }
        }

        public Boid(Vector2 spawnPoint)
        {
            texture = new Texture("Assets/boid.png");
            sprite = new Sprite(texture.Width, texture.Height);
            sprite.pivot = new Vector2(sprite.Width * 0.5f, sprite.Height * 0.5f);

            pointToReach = RandomGenerator.GetRandomPoint();

            Position = spawnPoint;
            Forward = (pointToReach - Position).Normalized();

            visionRadiusAligment = 65;
            visionRadiusCohesion = 69;
            visionRadiusSeparation = 67;

            alignmentWeight = 1.9f;
            cohesionWeight = 2.4f;
            separationWeight = 2.9f;

            halfConeVision = MathHelper.DegreesToRadians(150);

            speed = 100f;
            IsActive = false;
        }

        /// <summary>
        /// Returns a unit vector toward the mean position of boids within visionRadiusCohesion,
        /// counting this boid too since its distance is zero; alone in range, the sum equals
        /// Position and the result is zero.
        /// </summary>
        public Vector2 GetCohesion()
        {
            List<Boid> boids = Game.Boids;

            if (boids.Count > 1)
            {
                Vector2 vectorCohesion = Vector2.Zero;
                int neighborCount = 0;

                for (int i=0; i < boids.Count; i++)
                {
                    if ((boids[i].Position - Position).LengthSquared < visionRadiusCohesion * visionRadiusCohesion)
                    {
                        vectorCohesion += boids[i].Position;
                        neighborCount++;
                    }
                }

                if (vectorCohesion != Vector2.Zero && vectorCohesion != Position)
                {
                    vectorCohesion /= neighborCount;
                    return (vectorCohesion - Position).Normalized();
                }
            }
            return Vector2.Zero;
        }

        /// <summary>
        /// Like cohesion, but counts only neighbours inside the view cone and returns the unit
        /// vector pointing away from their mean position.
        /// </summary>
        public Vector2 GetSeparation()
        {
            List<Boid> boids = Game.Boids;

            if (boids.Count > 1)
            {
                Vector2 vectorSeparation = Vector2.Zero;
                int neighborCount = 0;

                for (int i = 0; i < boids.Count; i++)
                {
                    Vector2 direction = boids[i].Position - Position;

                    if (direction.LengthSquared < visionRadiusSeparation * visionRadiusSeparation)
                    {
                        // Clamping keeps Acos in its domain when rounding pushes the dot product
                        // past 1 or -1.
                        float value = MathHelper.Clamp(Vector2.Dot(Forward, direction.Normalized()), -1, 1);
                        float angle = (float)Math.Acos(value);

                        if (angle < halfConeVision)
                        {
                            vectorSeparation += boids[i].Position;
                            neighborCount++;
                        }

                    }
                }

                if (vectorSeparation != Vector2.Zero && vectorSeparation != Position)
                {
                    vectorSeparation /= neighborCount;
                    return -(vectorSeparation - Position).Normalized();
                }
            }
            return Vector2.Zero;
        }

        /// <summary>
        /// Returns the unnormalized mean Forward of boids in range, self included; if no other boid
        /// adds to the sum, it equals Forward, which is also the fallback.
        /// </summary>
        public Vector2 GetAlignment()
        {
            List<Boid> boids = Game.Boids;

            if (boids.Count > 1)
            {
                Vector2 vectorAlignment = Vector2.Zero;
                int neighborCount = 0;

                for (int i = 0; i < boids.Count; i++)
                {
                    if ((boids[i].Position - Position).LengthSquared < visionRadiusAligment * visionRadiusAligment)
                    {
                        vectorAlignment += boids[i].Forward;
                        neighborCount++;
                    }
                }

                if (vectorAlignment != Vector2.Zero && vectorAlignment != Forward)
                {
                    vectorAlignment /= neighborCount;
                    return vectorAlignment;
                }
            }
            return Forward;
        }

        public void Update()
        { 
            if (IsActive)
            {
                sprite.position += Forward * speed * Game.DeltaTime;
                CheckBounds();

                // Lerp with t = DeltaTime moves the heading only partway each frame, about 1.6
                // percent at 0.016 s; the Forward setter drops the length of the result.
                Forward = Vector2.Lerp(Forward, GetAlignment() * alignmentWeight + GetCohesion() * cohesionWeight + GetSeparation() * separationWeight, Game.DeltaTime);
            }
        }

        public void Draw()
        {
            if (IsActive)
            {
                sprite.DrawTexture(texture);
            }
        }

        /// <summary>
        /// Wraps each axis by one window size, e.g. X = -3 in a 1200 wide window becomes 1197; one
        /// shift suffices while a frame's step is smaller than the window.
        /// </summary>
        void CheckBounds()
        {
            if (Position.X < 0)
            {
                sprite.position.X += Game.Window.Width;
            }
            else if (Position.X >= Game.Window.Width)
            {
                sprite.position.X -= Game.Window.Width;
            }

            if (Position.Y < 0)
            {
                sprite.position.Y += Game.Window.Height;
            }
            else if (Position.Y >= Game.Window.Height)
            {
               sprite.position.Y -= Game.Window.Height;
            }
        }
    }
}
