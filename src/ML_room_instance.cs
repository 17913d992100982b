/*
 * A placed room instance: position, name, id, its object's id (-1 until set), its own code lines
 * and an object_defrag string.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace MoonlitDLL
{
    public class ML_room_instance
    {
        // general
        public Vector2 position;
        public string name;
        public int id;
            public int object_id = -1;
            public List<string> code = new List<string>();
        // defrag
        public string object_defrag = "";
    }
}
