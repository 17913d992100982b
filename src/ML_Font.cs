/*
 * Stores one editor font; the defaults give 12-point Arial covering characters 32 to 127, neither
 * bold nor italic.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MoonlitDLL
{
    public class ML_font
    {
        public int node_index;
        public string name;
        public int Id;
        public string path = "";
        public string font_name = "Arial"; 
        public int size = 12;
        public int range_min = 32; 
        public int range_max = 127;
        public bool bold = false; 
        public bool italic = false;
    }
}
