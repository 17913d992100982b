/*
 * Mutable holder of public fields for a room view; view and port start at 640 by 480, borders at
 * 32, speed at (-1, -1) and object_id at -1.
 */
using System;
using Microsoft.Xna.Framework;

namespace MoonlitDLL
{
    public class ML_room_view
    {

        public bool visible;
        public Vector2 view;
        public Vector2 port;
        public string object_following;
        public Int32 view_width = 640;
        public Int32 view_height = 480;
        public Int32 port_width = 640;
        public Int32 port_height = 480;
        public Int32 border_horizontal = 32;
        public Int32 border_vertical = 32;
        public Vector2 speed = new Vector2( -1, -1);
        public Int32 object_id = -1;
        // defrag
        public string object_defrag = "";
    }
}
