using System.Collections.Generic;
using System.Drawing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MoonlitDLL
{
    //Description: Stores a sprite's subimages and its drawing and collision settings.
    public class ML_sprite
    {
        public string name;
        public int Id;
        public string path = "";

        public int width;
        public int height;
        public bool transparent;
        public bool perpixel;
        public Vector2 origin;

        /// <summary>
        /// bounding_box_radio is 0 for AUTO, 1 for FULL and 2 for MANUAL; bounding_box holds left,
        /// top, right and bottom as X, Y, Z and W.
        /// </summary>
        public int bounding_box_radio;
        public Vector4 bounding_box;

        /// <summary>
        /// subimages_list is the editor's frames; texture2D is the XNA copy of the first one, or
        /// null.
        /// </summary>
        public List<Bitmap> subimages_list = new List<Bitmap>();
        public Texture2D texture2D;
    }
}
