namespace MoonlitDLL
{
    /// <summary>
    /// XNA Font
    /// </summary>
    public class XNA_font
    {
        public string name;
        public int Id;
        public string path = "";
        public string font_name;
        public int size;
        public int range_min;
        public int range_max;
        public bool bold;
        public bool italic;

        /// <summary>
        /// Output Directory File Path With Formatting
        /// </summary>
        public string FilePath
        {
            get
            {
                // With Short_Names, every font outside "Fonts\XNA" goes to "Fonts".
                if (Game_Settings.Short_Names && path != "Fonts\\XNA") { return "Fonts"; }
                return path;
            }
        }

        /// <summary>
        /// Output File Name; with Short_Names, "font" plus its Id.
        /// </summary>
        public string FileName
        {
            get
            {
                if (Game_Settings.Short_Names && path != "Fonts\\XNA") { return "font" + Id; }
                return name;
            }
        }
    }
}
