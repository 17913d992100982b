// Stand-in for the XNA framework's mouse input (XNA is not served here): reads the real pointer
// through Windows Forms.
using System.Windows.Forms;

namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState { Released = 0, Pressed = 1 }

    public struct MouseState
    {
        public int X;
        public int Y;
        public ButtonState LeftButton;
        public ButtonState RightButton;
        public ButtonState MiddleButton;
        public int ScrollWheelValue;
    }

    public static class Mouse
    {
        /// <summary>
        /// The pointer's screen position and the buttons held now. Windows Forms keeps no running
        /// wheel total outside a window's events, so ScrollWheelValue stays 0.
        /// </summary>
        public static MouseState GetState()
        {
            MouseButtons buttons = Control.MouseButtons;
            MouseState state = new MouseState();
            state.X = Control.MousePosition.X;
            state.Y = Control.MousePosition.Y;
            state.LeftButton = (buttons & MouseButtons.Left) != 0 ? ButtonState.Pressed : ButtonState.Released;
            state.RightButton = (buttons & MouseButtons.Right) != 0 ? ButtonState.Pressed : ButtonState.Released;
            state.MiddleButton = (buttons & MouseButtons.Middle) != 0 ? ButtonState.Pressed : ButtonState.Released;
            return state;
        }
    }
}
