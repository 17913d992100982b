/*
 * Keeps a per-update snapshot of the mouse: call update once per frame, then read the static
 * fields. The pressed and released flags for each button are edges. They come from comparing the
 * down state left by the previous update with the current state, so each is true only on the
 * update where the change happened. Scroll direction likewise compares the stored wheel value with
 * the new one.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Input;

namespace MoonlitDLL
{
    public static class GlobalMouse
    {
        //Values--
        public static bool LeftButton_down;
        /// <summary>
        /// Pressed and released are one-update edge flags; the down field holds the current button
        /// level.
        /// </summary>
        public static bool LeftButton_pressed;
        public static bool LeftButton_released;

        public static bool RightButton_down;
        public static bool RightButton_pressed;
        public static bool RightButton_released;

        public static bool MiddleButton_down;
        public static bool MiddleButton_pressed;
        public static bool MiddleButton_released;

        public static int ScrollWheelValue;
        public static bool ScrollWheelUp;
        public static bool ScrollWheelDown;

        public static bool NoButton;

        public static float X;
        public static float Y;

        public static void update()
        {
            // Position of the mouse cursor
            MouseState mouse = Mouse.GetState();
            // X and Y come from separate GetState calls, so they may be sampled at slightly
            // different moments.
            X = mouse.X;

            mouse = Mouse.GetState();
            Y = mouse.Y;
            
            
            //Left Mouse Button--
            //Left_pressed
            LeftButton_pressed = false;
            // The edge flags are cleared first so they last only one update. Example: states up,
            // down, down, up give pressed on the second update, nothing on the third and released
            // on the fourth.
            LeftButton_released = false;
            if (LeftButton_down == false)
            {
                mouse = Mouse.GetState();
                // Convert.ToBoolean on ButtonState is true for Pressed, whose value is 1; Released
                // is 0.
                if (Convert.ToBoolean(mouse.LeftButton)) { LeftButton_pressed = true; }
            }
            //Left_released
            if (LeftButton_down)
            {
                mouse = Mouse.GetState();
                if (Convert.ToBoolean(mouse.LeftButton) == false) { LeftButton_released = true; }
            }
            //Left_down
            mouse = Mouse.GetState();
            // Storing the down state last is what lets the next update's edge tests compare
            // against this frame.
            LeftButton_down = Convert.ToBoolean(mouse.LeftButton);
            //==

            //Right Mouse Button--
            //Right_pressed
            RightButton_pressed = false;
            RightButton_released = false;
            if (RightButton_down == false)
            {
                mouse = Mouse.GetState();
                if (Convert.ToBoolean(mouse.RightButton)) { RightButton_pressed = true; }
            }
            //Right_released
            if (RightButton_down)
            {
                mouse = Mouse.GetState();
                if (Convert.ToBoolean(mouse.RightButton) == false) { RightButton_released = true; }
            }
            //Right_down
            mouse = Mouse.GetState();
            RightButton_down = Convert.ToBoolean(mouse.RightButton);
            //==

            //Middle Mouse Button--
            //Middle_pressed
            MiddleButton_pressed = false;
            MiddleButton_released = false;
            if (MiddleButton_down == false)
            {
                mouse = Mouse.GetState();
                if (Convert.ToBoolean(mouse.MiddleButton)) { MiddleButton_pressed = true; }
            }
            //Middle_released
            if (MiddleButton_down)
            {
                mouse = Mouse.GetState();
                if (Convert.ToBoolean(mouse.MiddleButton) == false) { MiddleButton_released = true; }
            }
            //Middle_down
            mouse = Mouse.GetState();
            MiddleButton_down = Convert.ToBoolean(mouse.MiddleButton);
            //==

            if (LeftButton_down == false && RightButton_down == false && MiddleButton_down == false) { NoButton = true; } else { NoButton = false; }

            //Scroll Wheel
            if (ScrollWheelValue < Mouse.GetState().ScrollWheelValue) { ScrollWheelUp = true; } else { ScrollWheelUp = false; }
            // The wheel value is cumulative, so its direction comes from comparing it with the
            // value kept by the previous update. The stored value starts at 0, so the first update
            // reports Up if the reading is above 0.
            if (ScrollWheelValue > Mouse.GetState().ScrollWheelValue) { ScrollWheelDown = true; } else { ScrollWheelDown = false; }
            // The value is saved only after both comparisons, so they measure the change since the
            // previous update.
            ScrollWheelValue = Mouse.GetState().ScrollWheelValue;
        }

    }
}
