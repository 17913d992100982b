using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;

namespace WinFormsContentLoading
{
    /// <summary>
    /// A Windows Forms control that renders with an XNA graphics device. Once the control is
    /// created it gets a device for its window, registers the device's service in Services and
    /// calls Initialize; every paint then calls Draw and presents the frame to its window.
    /// </summary>
    public abstract class GraphicsDeviceControl : Control
    {
        private GraphicsDeviceService graphicsDeviceService;
        private ServiceContainer services = new ServiceContainer();

        /// <summary>
        /// Null until the control is created.
        /// </summary>
        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDeviceService == null ? null : graphicsDeviceService.GraphicsDevice; }
        }

        /// <summary>
        /// Holds the IGraphicsDeviceService once the control is created, for content managers.
        /// </summary>
        public ServiceContainer Services
        {
            get { return services; }
        }

        protected override void OnCreateControl()
        {
            if (graphicsDeviceService == null)
            {
                graphicsDeviceService = new GraphicsDeviceService(ClientSize.Width, ClientSize.Height);
                services.AddService<IGraphicsDeviceService>(graphicsDeviceService);
                Initialize();
            }
            base.OnCreateControl();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (graphicsDeviceService == null)
            {
                base.OnPaint(e);
                return;
            }
            // The back buffer follows the control's size.
            GraphicsDevice.Reset(ClientSize.Width, ClientSize.Height);
            Draw();
            GraphicsDevice.Present(Handle);
        }

        /// <summary>
        /// The frame covers the whole control, so the background is not painted first.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        protected abstract void Initialize();

        protected abstract void Draw();
    }
}
