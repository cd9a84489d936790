// Stand-in for Aiv.Fast2D, the OpenGL window and sprite library that no registry here serves.
// It holds only the members that Boids calls, drawn with Windows Forms and System.Drawing.
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using OpenTK;

namespace Aiv.Fast2D
{
    public enum KeyCode
    {
        Escape = Keys.Escape
    }

    public class Window
    {
        internal static Graphics Frame;

        Form form;
        Bitmap frameImage;
        Stopwatch watch;
        HashSet<Keys> keysDown;

        public int Width { get; private set; }

        public int Height { get; private set; }

        public bool IsOpened { get; private set; }

        public float DeltaTime { get; private set; }

        public bool MouseLeft
        {
            get { return (Control.MouseButtons & MouseButtons.Left) != 0; }
        }

        public Vector2 MousePosition
        {
            get
            {
                Point point = form.PointToClient(Control.MousePosition);
                return new Vector2(point.X, point.Y);
            }
        }

        public Window(int width, int height, string title)
        {
            Width = width;
            Height = height;

            keysDown = new HashSet<Keys>();
            form = new Form();
            form.ClientSize = new Size(width, height);
            form.Text = title;
            form.KeyDown += (sender, e) => keysDown.Add(e.KeyCode);
            form.KeyUp += (sender, e) => keysDown.Remove(e.KeyCode);
            form.FormClosed += (sender, e) => IsOpened = false;
            form.Show();
            IsOpened = true;

            frameImage = new Bitmap(width, height);
            Frame = Graphics.FromImage(frameImage);
            Frame.Clear(Color.Black);
            watch = Stopwatch.StartNew();
        }

        /// <summary>
        /// SetVSync ignores its argument in this stub, while Aiv.Fast2D turns vertical sync on or
        /// off with it.
        /// </summary>
        public void SetVSync(bool enabled)
        {
        }

        public void SetTitle(string title)
        {
            form.Text = title;
        }

        public bool GetKey(KeyCode key)
        {
            return keysDown.Contains((Keys)key);
        }

        public void Exit()
        {
            form.Close();
        }

        public void Update()
        {
            if (IsOpened)
            {
                using (Graphics graphics = form.CreateGraphics())
                {
                    graphics.DrawImageUnscaled(frameImage, 0, 0);
                }
                Application.DoEvents();
            }
            Frame.Clear(Color.Black);

            DeltaTime = (float)watch.Elapsed.TotalSeconds;
            watch.Restart();
        }
    }

    public class Texture
    {
        internal Bitmap Bitmap;

        public int Width
        {
            get { return Bitmap.Width; }
        }

        public int Height
        {
            get { return Bitmap.Height; }
        }

        public Texture(string fileName)
        {
            Bitmap = new Bitmap(fileName);
        }
    }

    public class Sprite
    {
        public Vector2 position;
        public Vector2 pivot;

        public float Width { get; private set; }

        public float Height { get; private set; }

        public float Rotation { get; set; }

        public Sprite(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public void DrawTexture(Texture texture)
        {
            GraphicsState state = Window.Frame.Save();
            Window.Frame.TranslateTransform(position.X, position.Y);
            Window.Frame.RotateTransform(MathHelper.RadiansToDegrees(Rotation));
            Window.Frame.DrawImage(texture.Bitmap, -pivot.X, -pivot.Y, Width, Height);
            Window.Frame.Restore(state);
        }
    }
}
