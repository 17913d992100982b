/*
 * Holds the global game options as static fields; reset() restores defaults for every option
 * except GameIcon and GameThumbnail, which it leaves unchanged.
 */
using System.Drawing;

namespace MoonlitDLL
{
    public static class Game_Settings
    {
        //Display
        public static bool Start_Fullscreen;

        //Misc
        public static bool Display_Cursor; 
        /// <summary>
        /// Read by XNA_sprite.FilePath and FileName: when true, project sprites export into
        /// "Sprites" under "sprite" plus their Id, e.g. sprite4.
        /// </summary>
        public static bool Short_Names;
        public static bool Device_Startup;
        public static bool Load_Startup;

        //Controls
        public static bool F4_Switch_Fullscreen;
        public static bool Esc_End_Game;
        public static bool Back_End_Game;

        //Creator
        public static Bitmap GameIcon;
        public static Bitmap GameThumbnail;

        public static void reset()
        {
            Start_Fullscreen = false;
            Display_Cursor = true;
            Short_Names = false;
            Device_Startup = false;
            Load_Startup = false;
            F4_Switch_Fullscreen = true;
            Esc_End_Game = true;
            Back_End_Game = true;
        }
    }
}
