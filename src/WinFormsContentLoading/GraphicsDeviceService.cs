using Microsoft.Xna.Framework.Graphics;

namespace WinFormsContentLoading
{
    /// <summary>
    /// Creates and holds the graphics device of a GraphicsDeviceControl, with a back buffer of the
    /// control's size.
    /// </summary>
    class GraphicsDeviceService : IGraphicsDeviceService
    {
        public GraphicsDevice GraphicsDevice { get; private set; }

        public GraphicsDeviceService(int width, int height)
        {
            GraphicsDevice = new GraphicsDevice(width, height);
        }
    }
}
