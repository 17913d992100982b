using Microsoft.Xna.Framework;

namespace MoonlitDLL
{
    public class ML_room_tile
    {
        public Vector2 position;
        public string background = null;
        public Vector2 background_position;
        /// <summary>
        /// Negative means the tile does not refer to a background resource.
        /// </summary>
        public int background_id = -1;  //default to less than 0 because it is optional to create backgrounds from background resource list
        public string background_defrag = "";
        public int width;
        public int height;
        public int depth;
        public int id;
    }
}
