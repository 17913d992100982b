namespace MoonlitDLL.Export.Xna.PC
{
    /// <summary>
    /// Shared export paths and flags. The directories start empty and must be set before exporting;
    /// saveName defaults to "untitled".
    /// </summary>
    public static class Export_Settings
    {
        public static string outputProjectDirectory = "";
        public static string includeDirectory = "";
        public static string xnbDirectory = "";
        public static string saveName = "untitled";

        public static string obfuscatedDirectory = "";

        public static string errorLogLocation = "";

        public static bool debugMode = false;
    }
}
