using System;
using System.IO;
using System.Windows.Forms;

namespace MoonlitDLL.Export.Xna.PC.build
{
    /// <summary>
    /// Builds each sound in XNA_sound_list with the content builder, or reuses an existing .xnb.
    /// </summary>
    public static class sound_resource
    {
        /// <summary>
        /// For each sound, builds name.xnb from its file (save_file) unless one already exists,
        /// then copies it under Content\FilePath when sendCopy is set. Returns early if compilation
        /// is aborted. Any exception stops the remaining sounds and is shown in a message.
        /// </summary>
        public static void exportCompiledFile(bool sendCopy)
        {
            try
            {
                foreach (XNA_sound sound in GlobalMoonlit.XNA_sound_list)
                {
                    if (GlobalMoonlit.compileAborted_thread2) { return; }

                    string source = "";
                    string target = Export_Settings.obfuscatedDirectory + "\\Content\\" + sound.FilePath + "\\" + sound.name + ".xnb";
                    if (!File.Exists(Export_Settings.xnbDirectory + "\\" + sound.name + ".xnb") && !File.Exists(Export_Settings.includeDirectory + "\\Reach\\compile\\" + sound.name + ".xnb"))
                    {
                        GlobalContent.contentBuilder.Clear();

                        // A .wav becomes a sound effect; every other file type is a song.
                        string processor = string.Equals(sound.filetype, ".wav", StringComparison.OrdinalIgnoreCase) ? "SoundEffectProcessor" : "SongProcessor";
                        GlobalContent.contentBuilder.Add(sound.save_file, sound.name + sound.filetype, null, processor);
                        string MLmsg = GlobalContent.contentBuilder.Build();
                        if (String.IsNullOrEmpty(MLmsg))
                        {
                            GC.Collect();
                            File.Move(Export_Settings.xnbDirectory + "\\" + sound.name + sound.filetype + ".xnb", Export_Settings.xnbDirectory + "\\" + sound.name + ".xnb");
                        }
                        else
                        {
                            MessageBox.Show(MLmsg, "Error");
                        }

                        source = Export_Settings.xnbDirectory + "\\" + sound.name + ".xnb";
                    }
                    else if (File.Exists(Export_Settings.includeDirectory + "\\Reach\\compile\\" + sound.name + ".xnb"))
                    {
                        source = Export_Settings.includeDirectory + "\\Reach\\compile\\" + sound.name + ".xnb";
                    }
                    else
                    {
                        source = Export_Settings.xnbDirectory + "\\" + sound.name + ".xnb";
                    }

                    if (sendCopy)
                    {
                        if (File.Exists(source))
                        {
                            File.Copy(source, target);
                        }
                        else
                        {
                            MessageBox.Show("The file: " + source + " does not exist!", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }
    }
}
