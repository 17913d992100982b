/*
 * Describes one editor room with its settings and content lists. The constructor always fills
 * background_list and view_list with 8 default entries each, so both start with slots 0 to 7. The
 * instance, tile and code lists start empty.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace MoonlitDLL
{
    public class ML_room
    {
        public int node_index;
        public string name;
        public int Id;
        public string path = ""; public string caption = "";
        public int room_width = 640; public int room_height = 480; public int speed = 60;
        /// <summary>
        /// Holds the byte components 0 to 255 as floats, not the 0 to 1 range of Color.ToVector3().
        /// </summary>
        public Vector3 background_color = new Vector3(Color.CornflowerBlue.R, Color.CornflowerBlue.G, Color.CornflowerBlue.B);
        public bool draw_background_color = true; public bool isometric = false; public bool persistent = false; public bool views_enabled = false; public int snap_X = 16; public int snap_Y = 16;
        public List<string> code = new List<string>(); 
        public List<ML_room_background> background_list = new List<ML_room_background>();
        public List<ML_room_instance> instance_list = new List<ML_room_instance>();
        public List<ML_room_tile> tile_list = new List<ML_room_tile>();
        public List<ML_room_view> view_list = new List<ML_room_view>();

        public ML_room()
        {
            for (int i = 0; i < 8; i++) 
            { 
                background_list.Add(new ML_room_background()); 
            }
            for (int i = 0; i < 8; i++) 
            { 
                view_list.Add(new ML_room_view()); 
            }
        }
    }
}
