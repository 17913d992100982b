/*
 * Builds per-user storage paths under the Personal special folder, with a fixed games subfolder
 * and, inside it, a folder named by ProgramDirectoryName.
 */
using System;
using System.IO;

namespace MoonlitDLL
{
    public static class Common
    {
        public static string StorageDirectory
        {
            get
            {
                // The path is rebuilt on every read, so a change to ProgramDirectoryName takes
                // effect on the next read.
                string result = Common.BelnetorGamesDirectory + "\\" + Common.ProgramDirectoryName;

                // Directory.CreateDirectory also creates any missing parent folders, so the games
                // folder need not exist beforehand.
                if (!Directory.Exists(result)) Directory.CreateDirectory(result);

                return result;
            }
        }

        public static string BelnetorGamesDirectory
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Belnetor Games";
            }
        }

        public static string ProgramDirectoryName = "Moonlit";
    }
}
