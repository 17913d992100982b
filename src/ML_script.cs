/*
 * A script's tree node index, name, id, path and code lines.
 */
using System.Collections.Generic;

namespace MoonlitDLL
{
    public class ML_script
    {
        public int node_index;
        public string name;
        public int Id;
        public string path = "";
        public List<string> code = new List<string>();
    }
}
