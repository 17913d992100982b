/*
 * Writes the exported game's content. build() creates the Content folder tree under
 * Export_Settings' output directory, then exports each resource type, the shaders and the
 * sprite-sheet DLL. buildMissing() sets the include and xnb directories, reruns the ML-to-XNA
 * conversion, and exports only the four resource types. build() reads whatever the XNA lists hold,
 * so the conversion has to run before it. Every step checks GlobalMoonlit.compileAborted_thread2
 * and returns early once it is set, leaving any folders or files already written in place.
 */
using System;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Forms;
using MoonlitDLL.Export.Xna.PC.build;

namespace MoonlitDLL.Export_XNA_PC
{
    /// <summary>
    /// builds game resources
    /// </summary>
    public class XNA_assets
    {
        /// <summary>
        /// build all game resources
        /// </summary>
        public static void build()
        {
            // Folders are created first so they exist before exportContent() runs.
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }
            contentFolders();   //create folders in obfuscatedDirectory
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }
            exportContent();    //create xnb files
        }

        //--------------------------------------------------------------//

        /// <summary>
        /// create folders in obfuscatedDirectory
        /// </summary>
        private static void contentFolders()
        {
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }

            //create top level folder
            System.IO.Directory.CreateDirectory(MoonlitDLL.Export.Xna.PC.Export_Settings.obfuscatedDirectory + "\\Content");

            //create sprite related folders
            System.IO.Directory.CreateDirectory(MoonlitDLL.Export.Xna.PC.Export_Settings.obfuscatedDirectory + "\\Content\\Sprites");
            // Directory.CreateDirectory also creates missing parent folders, so a FilePath such as
            // "Sprites\\XNA" gets both levels. With Game_Settings.Short_Names set, project sprites
            // all return "Sprites" as FilePath and share one folder, while built-ins keep
            // "Sprites\\XNA".
            for (int i = 0; i < GlobalMoonlit.XNA_sprite_list.Count; i++)
            {
                //create folders recursively per sprite name
                if (GlobalMoonlit.compileAborted_thread2 == true) { return; }
                // The Exists check only skips the call for a folder an earlier sprite already
                // made; CreateDirectory does not fail on an existing folder anyway.
                if (System.IO.Directory.Exists(MoonlitDLL.Export.Xna.PC.Export_Settings.obfuscatedDirectory + "\\Content\\" + GlobalMoonlit.XNA_sprite_list[i].FilePath) == false)
                {
                    System.IO.Directory.CreateDirectory(MoonlitDLL.Export.Xna.PC.Export_Settings.obfuscatedDirectory + "\\Content\\" + GlobalMoonlit.XNA_sprite_list[i].FilePath);
                }
            }

            //create sound related folders
            System.IO.Directory.CreateDirectory(MoonlitDLL.Export.Xna.PC.Export_Settings.obfuscatedDirectory +
                                                                                   "\\Content\\Sounds");
            // Sounds, fonts and backgrounds follow the same pattern: the fixed type folder, then
            // one folder per FilePath.
            for (int i = 0; i < GlobalMoonlit.XNA_sound_list.Count; i++)
            {
                //create folders recursively per sound name
                if (GlobalMoonlit.compileAborted_thread2 == true) { return; }
                if (System.IO.Directory.Exists(MoonlitDLL.Export.Xna.PC.Export_Settings.obfuscatedDirectory + "\\Content\\" +
                                                                                         GlobalMoonlit.XNA_sound_list[i].FilePath) == false)
                {
                    System.IO.Directory.CreateDirectory(MoonlitDLL.Export.Xna.PC.Export_Settings.obfuscatedDirectory + "\\Content\\" +
                                                                                           GlobalMoonlit.XNA_sound_list[i].FilePath);
                }
            }

            //create font related folders
            System.IO.Directory.CreateDirectory(MoonlitDLL.Export.Xna.PC.Export_Settings.obfuscatedDirectory +
                                                                                   "\\Content\\Fonts");
            for (int i = 0; i < GlobalMoonlit.XNA_font_list.Count; i++)
            {
                //create folders recursively per font name
                if (GlobalMoonlit.compileAborted_thread2 == true) { return; }
                if (System.IO.Directory.Exists(MoonlitDLL.Export.Xna.PC.Export_Settings.obfuscatedDirectory + "\\Content\\" +
                                                                                         GlobalMoonlit.XNA_font_list[i].FilePath) == false)
                {
                    System.IO.Directory.CreateDirectory(MoonlitDLL.Export.Xna.PC.Export_Settings.obfuscatedDirectory + "\\Content\\" +
                                                                                           GlobalMoonlit.XNA_font_list[i].FilePath);
                }
            }

            //create background related folders
            System.IO.Directory.CreateDirectory(MoonlitDLL.Export.Xna.PC.Export_Settings.obfuscatedDirectory +
                                                                                   "\\Content\\Backgrounds");
            for (int i = 0; i < GlobalMoonlit.XNA_background_list.Count; i++)
            {
                //create folders recursively per background name
                if (GlobalMoonlit.compileAborted_thread2 == true) { return; }
                if (System.IO.Directory.Exists(MoonlitDLL.Export.Xna.PC.Export_Settings.obfuscatedDirectory + "\\Content\\\\" +
                                                                                         GlobalMoonlit.XNA_background_list[i].FilePath) == false)
                {
                    System.IO.Directory.CreateDirectory(MoonlitDLL.Export.Xna.PC.Export_Settings.obfuscatedDirectory + "\\Content\\" +
                                                                                           GlobalMoonlit.XNA_background_list[i].FilePath);
                }
            }

            //create folder for shaders
            System.IO.Directory.CreateDirectory(MoonlitDLL.Export.Xna.PC.Export_Settings.obfuscatedDirectory +
                                                                                   "\\Content\\Effects");
            
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }
        }

        //--------------------------------------------------------------//

        /// <summary>
        /// create content in folders created in contentFolders();
        /// </summary>
        private static void exportContent()
        {
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }

            // Each resource export gets true here, while buildMissing() passes false for the same
            // four calls.
            background_resource.exportCompiledFile(true);
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }

            font_resource.exportCompiledFile(true);
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }

            sound_resource.exportCompiledFile(true);
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }
            
            // The three shader exports and SpriteSheetRuntimeDLL run only in build();
            // buildMissing() does not call them.
            BloomCombine.exportCompiledFile();
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }

            BloomExtract.exportCompiledFile();
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }

            GaussianBlur.exportCompiledFile();
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }
            
            //pre-compiled dll list
            SpriteSheetRuntimeDLL.exportCompiledFile();
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }

            //do this last, just in case we need to stop and restart a game
            sprite_resource.exportCompiledFile(true);
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }
        }

        //--------------------------------------------------------------//

        /// <summary>
        /// build missing resources
        /// </summary>
        public static void buildMissing()
        {
            // Both directories are set before the conversion and exports. ML_sound.save_file, for
            // one, reads xnbDirectory every time it is used.
            MoonlitDLL.Export.Xna.PC.Export_Settings.includeDirectory = Application.StartupPath + "\\Include";
            // Output goes to the content builder's output directory, and this method creates no
            // folders before exporting.
            MoonlitDLL.Export.Xna.PC.Export_Settings.xnbDirectory = GlobalContent.contentBuilder.OutputDirectory;
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }

            // Reruns the whole conversion, which clears and rebuilds the XNA lists. Its bool
            // result is not used; the abort flag is checked instead.
            MoonlitDLL.Converter.ML2XNA_Content.call();
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }

            background_resource.exportCompiledFile(false);
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }

            font_resource.exportCompiledFile(false);
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }

            sound_resource.exportCompiledFile(false);
            if (GlobalMoonlit.compileAborted_thread2 == true) { return; }

            sprite_resource.exportCompiledFile(false); //do this last, just in case we need to stop and restart a game
        }

        //--------------------------------------------------------------//

    }//EOC
}//EON
