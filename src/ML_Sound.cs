/*
 * Stores one editor sound's settings. save_file joins xnbDirectory, name and filetype with no dot
 * added, so name "boom" with filetype ".wav" gives xnbDirectory\boom.wav.
 */
using Microsoft.Xna.Framework;

namespace MoonlitDLL
{
    public class ML_sound
    {
        public int node_index;
        public string name;
        public int Id;
        public string path = "";
        public string filetype;
        public string kind = "Normal";
        public double pan = 0.0;
        public double volume = 1.0;
        public double pitch = 0.0;
        public string save_file { get { return MoonlitDLL.Export.Xna.PC.Export_Settings.xnbDirectory + "\\" + name + filetype; } }
    }
}
