using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Windows.Forms;

namespace WinFormsContentLoading
{
    class Texture2DViewerControl : GraphicsDeviceControl
    {
        SpriteBatch spriteBatch;
        Texture2D texture2D;
        System.EventHandler idle;
        public Texture2D Texture2D
        {
            // Only stores the texture; the next idle repaint shows it.
            set { texture2D = value; }
            get { return texture2D; }
        }

      
        /// <summary>
        /// Initializes the control.
        /// </summary>
        protected override void Initialize()
        {
            // Create our SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Hook the idle event to constantly redraw the control.
            idle = delegate { Invalidate(); };
            Application.Idle += idle;
        }

        /// <summary>
        /// Unhooks the idle event, which would otherwise keep the disposed control alive.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Application.Idle -= idle;
            base.Dispose(disposing);
        }

        // Draws the control.
        protected override void Draw()
        {

            // The idle hook repaints constantly, so each frame is cleared first; with no texture,
            // only the background shows.
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // Draw the texture.
           if (texture2D != null)
            {
                // Begin and End must stay paired on every call, or the next Begin throws.
                spriteBatch.Begin();
                // Drawn at its own size at the fixed point 300,300; White leaves its colours
                // untinted.
                spriteBatch.Draw(texture2D, new Vector2(300,300), Color.White);
                spriteBatch.End();
            }

        }
    }
}
