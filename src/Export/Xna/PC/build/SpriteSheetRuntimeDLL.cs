using System.IO;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using System.Resources;
using MoonlitDLL.Export.Xna.PC;

namespace MoonlitDLL.Export.Xna.PC.build
{
	public static class SpriteSheetRuntimeDLL
	{
        public static void exportCompiledFile()
        {
            if (GlobalMoonlit.compileAborted_thread2) { return; }

            string RunTime = Export_Settings.includeDirectory + "\\Reach\\compile\\SpriteSheetRunTime.dll";
            string Target = Export_Settings.obfuscatedDirectory + "\\SpriteSheetRuntime.dll";
            if (File.Exists(RunTime))
            {
                // Overwrite is on, so repeated exports replace an earlier copy. A missing source
                // only shows a message.
                File.Copy(RunTime, Target, true);
            }
            else
            {
                MessageBox.Show("SpriteSheetRunTime.dll does not exist!");
            }
        }
	}
}
