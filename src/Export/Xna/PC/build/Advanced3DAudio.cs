/*
 * exportRawFile creates or truncates an empty Advanced3DAudio.xap in the output project's
 * Content\Sounds folder, which must already exist. exportCompiledFile does nothing.
 */
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using MoonlitDLL.Export.Xna.PC;

namespace MoonlitDLL.Export.Xna.PC.build
{
	public static class Advanced3DAudio
	{
        public static void exportCompiledFile()
        {
        }

        public static void exportRawFile()
        {
            TextWriter texWri = File.CreateText(Export_Settings.outputProjectDirectory + "\\Content\\Sounds\\Advanced3DAudio.xap");
            texWri.Close();
        }
	}
}
