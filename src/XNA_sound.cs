/*
 * Sound resource data whose FilePath and FileName depend on Game_Settings.Short_Names.
 */
using System;
using MoonlitDLL.Export.Xna.PC;

namespace MoonlitDLL
{
    public class XNA_sound
    {
        public string name;
        public int Id;
        public string path = "";
        public string filetype;
        
        public string kind;
        public bool chorus;
        public bool echo;
        public bool flanger;
        public bool gargle;
        public double pan;
        public bool reverse;
        public double volume;

        public string FilePath
        {
            get
            {
                // With Short_Names on, any path other than "Sounds\XNA" collapses to "Sounds" and
                // the name to "sound" plus Id. For example, Id 3 in "Sounds\Music" gives Sounds
                // and sound3.
                if (Game_Settings.Short_Names && path != "Sounds\\XNA") { return "Sounds"; }
                return path;
            }
        }

        public string FileName
        {
            get
            {
                if (Game_Settings.Short_Names && path != "Sounds\\XNA") { return "sound" + Id; }
                return name;
            }
        }

        public string FilePathx
        {
            // Doubles each backslash, so "Sounds\Music" reads "Sounds\\Music".
            get { return FilePath.Replace("\\", "\\\\"); }
        }

        public string pathx
        {
            get { return path.Replace("\\", "\\\\"); }
            // Assignments to pathx are ignored.
            set { }
        }
        public string save_file
        {
            // name and filetype are joined with no separator inside xnbDirectory.
            get { return Export_Settings.xnbDirectory + "\\" + name + filetype; }
        }
    }
}
