/*
 * Defines the integer codes shared across the framework: event kinds, the sub-event numbers used
 * inside the mouse, other and step events, mouse button ids, key codes, and controller button and
 * axis ids. All of them are compile-time constants, so their values are copied into any code that
 * uses them, and changing one means rebuilding those callers.
 */
using System;
using System.Drawing.Text;
using System.Windows.Forms;
using Microsoft.Build.Execution;
using Microsoft.Build.Logging;



namespace MoonlitDLL
{
    /// <summary>
    /// Values are distinct within a group, but groups reuse numbers: ev_create, ev_left_button,
    /// ev_outside, ev_step_normal, mb_none and vk_nokey are all 0. A code therefore has meaning
    /// only together with its group.
    /// </summary>
    public static class GlobalConstants
    {
        //these are the internal constants used by the framework.

        public const int ev_create = 0;
        /// <summary>
        /// Event kinds cover 0 to 10 but are not declared in value order: alarm is 2, step is 3 and
        /// collision is 4.
        /// </summary>
        public const int ev_destroy = 1;
        public const int ev_step = 3;
        public const int ev_alarm = 2;
        public const int ev_keyboard = 5;
        public const int ev_mouse = 6;
        public const int ev_collision = 4;
        public const int ev_other = 7;
        public const int ev_draw = 8;
        public const int ev_keypress = 9;
        public const int ev_keyrelease = 10;

        /// <summary>
        /// Sub-numbers for the mouse event: 0 to 11 for the button, press, release, enter and leave
        /// cases, 50 to 58 for the global buttons, and 60 and 61 for the wheel.
        /// </summary>
        public const int ev_left_button = 0;
        public const int ev_right_button = 1;
        public const int ev_middle_button = 2;
        public const int ev_no_button = 3;
        public const int ev_left_press = 4;
        public const int ev_right_press = 5;
        public const int ev_middle_press = 6;
        public const int ev_left_release = 7;
        public const int ev_right_release = 8;
        public const int ev_middle_release = 9;
        public const int ev_mouse_enter = 10;
        public const int ev_mouse_leave = 11;
        public const int ev_wheel_up = 60; 
        public const int ev_wheel_down = 61; 
        public const int ev_global_left_button = 50;
        public const int ev_global_right_button = 51;
        public const int ev_global_middle_button = 52;
        public const int ev_global_left_press = 53;
        public const int ev_global_right_press = 54;
        public const int ev_global_middle_press = 55;
        public const int ev_global_left_release = 56;
        public const int ev_global_right_release = 57;
        public const int ev_global_middle_release = 58;


        /// <summary>
        /// Sub-numbers for ev_other; they are not in value order, with ev_no_more_health at 9
        /// declared after ev_end_of_path at 8.
        /// </summary>
        public const int ev_outside = 0;
        public const int ev_boundary = 1;
        public const int ev_game_start = 2;
        public const int ev_game_end = 3;
        public const int ev_room_start = 4;
        public const int ev_room_end = 5;
        public const int ev_no_more_lives = 6;
        public const int ev_no_more_health = 9;
        public const int ev_animation_end = 7;
        public const int ev_end_of_path = 8;

        /// <summary>
        /// Sub-numbers for ev_step: normal is 0, begin is 1 and end is 2.
        /// </summary>
        public const int ev_step_normal = 0;
        public const int ev_step_begin = 1;
        public const int ev_step_end = 2;

        /// <summary>
        /// Mouse button ids: right is 2 and middle is 3, the reverse of their declaration order.
        /// </summary>
        public const int mb_none = 0;
        public const int mb_left = 1;
        public const int mb_middle = 3;
        public const int mb_right = 2;

        /// <summary>
        /// 0 and 1 are fixed values; every other vk_ code is the Windows Forms Keys value of that
        /// key, and the highest here is Keys.RMenu at 165.
        /// </summary>
        public const int vk_nokey = 0;
        public const int vk_anykey = 1;
        public const int vk_left = (int)Keys.Left;
        public const int vk_right = (int)Keys.Right;
        public const int vk_up = (int)Keys.Up;
        public const int vk_down = (int)Keys.Down;
        public const int vk_enter = (int)Keys.Enter;
        public const int vk_escape = (int)Keys.Escape;
        public const int vk_space = (int)Keys.Space;
        /// <summary>
        /// vk_shift, vk_control and vk_alt use the generic ShiftKey, ControlKey and Menu codes; the
        /// side-specific codes follow as vk_lshift to vk_ralt.
        /// </summary>
        public const int vk_shift = (int)Keys.ShiftKey;
        public const int vk_control = (int)Keys.ControlKey;
        public const int vk_alt = (int)Keys.Menu;
        public const int vk_backspace = (int)Keys.Back;
        public const int vk_tab = (int)Keys.Tab;
        public const int vk_home = (int)Keys.Home;
        public const int vk_end = (int)Keys.End;
        public const int vk_delete = (int)Keys.Delete;
        public const int vk_insert = (int)Keys.Insert;
        public const int vk_pageup = (int)Keys.PageUp;
        public const int vk_pagedown = (int)Keys.PageDown;
        public const int vk_pause = (int)Keys.Pause;
        public const int vk_printscreen = (int)Keys.PrintScreen;
        public const int vk_f1 = (int)Keys.F1;
        public const int vk_f2 = (int)Keys.F2;
        public const int vk_f3 = (int)Keys.F3;
        public const int vk_f4 = (int)Keys.F4;
        public const int vk_f5 = (int)Keys.F5;
        public const int vk_f6 = (int)Keys.F6;
        public const int vk_f7 = (int)Keys.F7;
        public const int vk_f8 = (int)Keys.F8;
        public const int vk_f9 = (int)Keys.F9;
        public const int vk_f10 = (int)Keys.F10;
        public const int vk_f11 = (int)Keys.F11;
        public const int vk_f12 = (int)Keys.F12;
        public const int vk_numpad0 = (int)Keys.NumPad0;
        public const int vk_numpad1 = (int)Keys.NumPad1;
        public const int vk_numpad2 = (int)Keys.NumPad2;
        public const int vk_numpad3 = (int)Keys.NumPad3;
        public const int vk_numpad4 = (int)Keys.NumPad4;
        public const int vk_numpad5 = (int)Keys.NumPad5;
        public const int vk_numpad6 = (int)Keys.NumPad6;
        public const int vk_numpad7 = (int)Keys.NumPad7;
        public const int vk_numpad8 = (int)Keys.NumPad8;
        public const int vk_numpad9 = (int)Keys.NumPad9;
        public const int vk_multiply = (int)Keys.Multiply;
        public const int vk_divide = (int)Keys.Divide;
        public const int vk_add = (int)Keys.Add;
        public const int vk_subtract = (int)Keys.Subtract;
        public const int vk_decimal = (int)Keys.Decimal;
        public const int vk_lshift = (int)Keys.LShiftKey;
        public const int vk_lcontrol = (int)Keys.LControlKey;
        public const int vk_lalt = (int)Keys.LMenu;
        public const int vk_rshift = (int)Keys.RShiftKey;
        public const int vk_rcontrol =(int)Keys.RControlKey;
        public const int vk_ralt = (int)Keys.RMenu;

        /// <summary>
        /// Controller button ids form one block from 360 to 374, above every vk_ value, so none of
        /// them equals a key code.
        /// </summary>
        public const int cb_LeftThumbstick = 360;
        public const int cb_RightThumbstick = 361;

        public const int cb_DPadLeft = 362;
        public const int cb_DPadRight = 363;
        public const int cb_DPadUp = 364;
        public const int cb_DPadDown = 365;

        public const int cb_Start = 366;
        public const int cb_Back = 367;
        public const int cb_BigButton = 368;

		public const int cb_X = 369;
		public const int cb_Y = 370;
		public const int cb_A = 371;
		public const int cb_B = 372;

		public const int cb_LeftShoulder = 373;
		public const int cb_RightShoulder=374;

		/// <summary>
		/// Controller axis ids form a separate block from 720 to 727, apart from the button ids.
		/// </summary>
		public const int cf_LeftThumbstickX = 720;
		public const int cf_LeftThumbstickY= 721;
		public const int cf_RightThumbstickX= 722;
		public const int cf_RightThumbstickY= 723;
		public const int cf_LeftTrigger= 724;
		public const int cf_RightTrigger= 725;
		public const int cf_LeftThumbstickAngle= 726;
		public const int cf_RightThumbstickAngle= 727;
    }
}
