/*
 * Plain grouping record holding a type, path, text and nesting level.
 */
namespace MoonlitDLL
{
    public class ML_group
    {
        public string type = "";
        public string path;
        public string text = "";
        public int level;
    }
}
