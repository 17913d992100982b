/*
 * Holds one background resource as the editor keeps it: tree position, size, transparency and
 * tileset flags, the source Bitmap and its XNA texture, and tile grid settings.
 */
using System.Drawing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace MoonlitDLL
{
    //description:  Stores raster and some parameter information.
    public class ML_background
    {
        public string path = "";
        public int node_index;
        public string name;

        public int Id;

        public int width;
        public int height;
        public bool transparent;
        public bool tileset;

        public Bitmap image;
        public Texture2D texture2D;

        /// <summary>
        /// The tile grid defaults to 16x16 cells, with zero offset and zero separation.
        /// </summary>
        public int tile_width = 16;
        public int tile_height = 16;
        public Vector2 tile_offset = new Vector2(0, 0);
        public Vector2 tile_sep = new Vector2(0, 0);
    }
}
