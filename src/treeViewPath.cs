/*
 * Pairs a path string with a tree node index.
 */
namespace MoonlitDLL
{
    public class treeViewPath
    {
        public string path;
        public int node_index;

        public treeViewPath(string path_, int node_index_)
        {
            path = path_;
            node_index = node_index_;
        }
    }
}
