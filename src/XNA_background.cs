using System.Drawing;
using Microsoft.Xna.Framework;

namespace MoonlitDLL
{
    /// <summary>
    /// XNA Background
    /// </summary>
    public class XNA_background
    {
        public string name;
        public int Id;
        public string path = "";
        public int width;
        public int height;
        public bool transparent;
        public bool tileset;
        public Bitmap image;
        public int tile_width;
        public int tile_height;
        public Vector2 tile_offset;
        public Vector2 tile_sep;

        /// <summary>
        /// Output Directory File Path With Formatting
        /// </summary>
        public string FilePath
        {
            get
            {
                // With Short_Names, every background outside "Backgrounds\XNA" goes to
                // "Backgrounds".
                if (Game_Settings.Short_Names && path != "Backgrounds\\XNA") { return "Backgrounds"; }
                return path;
            }
        }

        /// <summary>
        /// Output File Name; with Short_Names, "background" plus its Id.
        /// </summary>
        public string FileName
        {
            get
            {
                if (Game_Settings.Short_Names && path != "Backgrounds\\XNA") { return "background" + Id; }
                return name;
            }
        }
    }
}
