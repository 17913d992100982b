namespace MoonlitDLL
{
    /// <summary>
    /// A resource's place in the editor's tree: its kind ("sprites", "rooms", ...), name, group
    /// path and tree node index.
    /// </summary>
    public class treeViewItem
    {
        public string type;
        public string name;
        public string path;
        public int node_index;

        public treeViewItem(string type_, string name_, string path_, int node_index_)
        {
            type = type_;
            name = name_;
            path = path_;
            node_index = node_index_;
        }
    }
}
