using System;
using System.Collections.Generic;

using System.Drawing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MoonlitDLL
{
    /// <summary>
    /// XNA Sprite
    /// </summary>
    public class XNA_sprite
    {
        public string name;
        public int Id;
        public string path = "";
        public List<Bitmap> subimages_list = new List<Bitmap>();
        public int width;
        public int height;
        public bool transparent;
        public bool perpixel;
        public Vector2 origin;
        public Vector4 bounding_box;
        public List<String> geom_declare = new List<String>();
        public int image_number;

        /// <summary>
        /// Output Directory File Path With Formatting
        /// </summary>
        public string FilePath
        {
            get
            {
                // Built-in sprites under Sprites\XNA keep their own folder and name even when
                // Short_Names is on.
                if (Game_Settings.Short_Names && this.path != "Sprites\\XNA")
                {
                    //return parent folder name
                    return "Sprites";
                }
                else
                {
                    //return current folder name
                    return path;
                }
            }
        }

        /// <summary>
        /// Output File Name
        /// </summary>
        public string FileName
        {
            get
            {
                // Short names are built from Id, e.g. Id 7 gives "sprite7". Two user sprites with
                // the same Id would therefore get the same file name.
                if (Game_Settings.Short_Names && this.path != "Sprites\\XNA")
                {
                    //return a short name
                    return "sprite" + System.Convert.ToString(Id);
                }
                else
                {
                    //return current file name
                    return name;
                }
            }
        }

        /// <summary>
        /// Output Directory File Path With C# Formatting
        /// </summary>
        public string FilePathx { get { return FilePath.Replace("\\", "\\\\"); } }

        /// <summary>
        /// Like FilePathx above, this doubles each backslash for use inside a C# string literal,
        /// e.g. Sprites\XNA becomes Sprites\\XNA. The setter discards its value.
        /// </summary>
        public string pathx { get { return path.Replace("\\", "\\\\"); } set { } }
    }//EOC
}//EON
