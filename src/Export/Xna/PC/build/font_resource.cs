/*
 * Turns the fonts in GlobalMoonlit.XNA_font_list into XNA sprite fonts. exportCompiledFile reuses
 * an existing .xnb for a font from the include directory's Reach\compile folder or from
 * xnbDirectory. Otherwise it writes a temporary .SPRITEFONT description into xnbDirectory, builds
 * it with the shared GlobalContent.contentBuilder and renames the result. exportRawFile writes the
 * same XML description, unbuilt, into the output project's Content folder for each font. Both rely
 * on the Export_Settings directories having been set first.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoonlitDLL.Export.Xna.PC.build
{
	public static class font_resource
	{
        /// <summary>
        /// For each font, builds the .xnb unless one already exists, then copies it under
        /// Content\FilePath when sendCopy is set. Returns early if compilation is aborted. Any
        /// exception stops the remaining fonts and is shown in a message.
        /// </summary>
        public static void exportCompiledFile(bool sendCopy)
        {
            try
            {
                // num counts up in step with the foreach, so XNA_font_list[num] below is the
                // current font. It starts at -1 because it is incremented before its first use.
                int num = -1;
                TextWriter texWri = null;
                foreach (XNA_font font in GlobalMoonlit.XNA_font_list)
                {
                    if (GlobalMoonlit.compileAborted_thread2) { return; }

                    num++;
                    string source = "";
                    string target = Export_Settings.obfuscatedDirectory + "\\Content\\" + font.FilePath + "\\" + font.name + ".xnb";
                    // A build happens only when neither xnbDirectory nor the include directory's
                    // Reach\compile folder holds <name>.xnb. A file already in either place is
                    // reused as it is.
                    if (!File.Exists(Export_Settings.xnbDirectory + "\\" + font.name + ".xnb") && !File.Exists(Export_Settings.includeDirectory + "\\Reach\\compile\\" + font.name + ".xnb"))
                    {
                        // The builder is shared, so it is cleared first and each Build compiles
                        // only this one font.
                        GlobalContent.contentBuilder.Clear();

                        string filename = Export_Settings.xnbDirectory + "\\" + font.name + ".SPRITEFONT";
                        texWri = File.CreateText(filename);
                        texWri.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                        texWri.WriteLine("<XnaContent xmlns:Graphics=\"Microsoft.Xna.Framework.Content.Pipeline.Graphics\">");
                        texWri.WriteLine("\t<Asset Type=\"Graphics:FontDescription\">");
                        texWri.WriteLine("\t\t<FontName>" + GlobalMoonlit.XNA_font_list[num].font_name + "</FontName>");
                        texWri.WriteLine("\t\t<Size>" + GlobalMoonlit.XNA_font_list[num].size + "</Size>");
                        texWri.WriteLine("\t\t<Spacing>2</Spacing>");

                        // The two flags map onto the four Style values: neither gives Regular,
                        // bold alone gives Bold, italic alone gives Italic, and both give "Bold,
                        // Italic".
                        if (!GlobalMoonlit.XNA_font_list[num].bold && !GlobalMoonlit.XNA_font_list[num].italic)
                        {
                            texWri.WriteLine("\t\t<Style>Regular</Style>");
                        }
                        else if (GlobalMoonlit.XNA_font_list[num].bold && !GlobalMoonlit.XNA_font_list[num].italic)
                        {
                            texWri.WriteLine("\t\t<Style>Bold</Style>");
                        }
                        else if (!GlobalMoonlit.XNA_font_list[num].bold && GlobalMoonlit.XNA_font_list[num].italic)
                        {
                            texWri.WriteLine("\t\t<Style>Italic</Style>");
                        }
                        else if (GlobalMoonlit.XNA_font_list[num].bold && GlobalMoonlit.XNA_font_list[num].italic)
                        {
                            texWri.WriteLine("\t\t<Style>Bold, Italic</Style>");
                        }

                        texWri.WriteLine("\t\t<CharacterRegions>");
                        texWri.WriteLine("\t\t\t<CharacterRegion>");
                        // Start and End are XML numeric character references. For example,
                        // range_min 32 and range_max 126 give "&#32;" and "&#126;".
                        texWri.WriteLine("\t\t\t\t<Start>&#" + GlobalMoonlit.XNA_font_list[num].range_min + ";</Start>");
                        texWri.WriteLine("\t\t\t\t<End>&#" + GlobalMoonlit.XNA_font_list[num].range_max + ";</End>");
                        texWri.WriteLine("\t\t\t</CharacterRegion>");
                        texWri.WriteLine("\t\t</CharacterRegions>");
                        texWri.WriteLine("\t</Asset>");
                        texWri.WriteLine("</XnaContent>");
                        texWri.Close();

                        // The asset name keeps the .SPRITEFONT extension, so the built file is
                        // read back from xnbDirectory as <name>.SPRITEFONT.xnb and then renamed.
                        GlobalContent.contentBuilder.Add(filename, font.name + ".SPRITEFONT", null, "FontDescriptionProcessor");
                        // A null or empty message from Build counts as success. Any other text is
                        // the error shown below.
                        string MLmsg = GlobalContent.contentBuilder.Build();
                        if (String.IsNullOrEmpty(MLmsg))
                        {
                            GC.Collect();

                            // Rename the built font
                            File.Move(Export_Settings.xnbDirectory + "\\" + font.name + ".SPRITEFONT.xnb", Export_Settings.xnbDirectory + "\\" + font.name + ".xnb");

                            File.Delete(filename);
                        }
                        else
                        {
                            // The loop goes on after a failed build. source then names an .xnb
                            // that was never produced, and the copy step reports it as missing
                            // when sendCopy is set.
                            MessageBox.Show(MLmsg, "Error");
                        }

                        source = Export_Settings.xnbDirectory + "\\" + font.name + ".xnb";
                    }
                    else if (File.Exists(Export_Settings.includeDirectory + "\\Reach\\compile\\" + font.name + ".xnb"))
                    {
                        source = Export_Settings.includeDirectory + "\\Reach\\compile\\" + font.name + ".xnb";
                    }
                    else
                    {
                        source = Export_Settings.xnbDirectory + "\\" + font.name + ".xnb";
                    }

                    // Removes the temporary description on every path. File.Delete does not fail
                    // when the file is already gone, as after a successful build.
                    File.Delete(Export_Settings.xnbDirectory + "\\" + font.name + ".SPRITEFONT");

                    if (sendCopy)
                    {
                        if (File.Exists(source))
                        {
                            // This File.Copy does not overwrite, so a target left by an earlier
                            // export throws here.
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

        /// <summary>
        /// Writes one unbuilt .SPRITEFONT per font into the output project, named by FileName
        /// rather than name. Content\&lt;FilePath&gt; must already exist, and existing files are
        /// overwritten.
        /// </summary>
        public static void exportRawFile()
        {
            for (int i = 0; i < GlobalMoonlit.XNA_font_list.Count; i++)
            {
                TextWriter texWri = File.CreateText(Export_Settings.outputProjectDirectory + "\\Content\\" + GlobalMoonlit.XNA_font_list[i].FilePath + "\\" + GlobalMoonlit.XNA_font_list[i].FileName + ".SPRITEFONT");
                texWri.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                texWri.WriteLine("<XnaContent xmlns:Graphics=\"Microsoft.Xna.Framework.Content.Pipeline.Graphics\">");
                texWri.WriteLine("\t<Asset Type=\"Graphics:FontDescription\">");
                texWri.WriteLine("\t\t<FontName>" + GlobalMoonlit.XNA_font_list[i].font_name + "</FontName>");
                texWri.WriteLine("\t\t<Size>" + GlobalMoonlit.XNA_font_list[i].size + "</Size>");
                texWri.WriteLine("\t\t<Spacing>2</Spacing>");

                if (!GlobalMoonlit.XNA_font_list[i].bold && !GlobalMoonlit.XNA_font_list[i].italic)
                {
                    texWri.WriteLine("\t\t<Style>Regular</Style>");
                }
                else if (GlobalMoonlit.XNA_font_list[i].bold && !GlobalMoonlit.XNA_font_list[i].italic)
                {
                    texWri.WriteLine("\t\t<Style>Bold</Style>");
                }
                else if (!GlobalMoonlit.XNA_font_list[i].bold && GlobalMoonlit.XNA_font_list[i].italic)
                {
                    texWri.WriteLine("\t\t<Style>Italic</Style>");
                }
                else if (GlobalMoonlit.XNA_font_list[i].bold && GlobalMoonlit.XNA_font_list[i].italic)
                {
                    texWri.WriteLine("\t\t<Style>Bold, Italic</Style>");
                }

                texWri.WriteLine("\t\t<CharacterRegions>");
                texWri.WriteLine("\t\t\t<CharacterRegion>");
                texWri.WriteLine("\t\t\t\t<Start>&#" + GlobalMoonlit.XNA_font_list[i].range_min + ";</Start>");
                texWri.WriteLine("\t\t\t\t<End>&#" + GlobalMoonlit.XNA_font_list[i].range_max + ";</End>");
                texWri.WriteLine("\t\t\t</CharacterRegion>");
                texWri.WriteLine("\t\t</CharacterRegions>");
                texWri.WriteLine("\t</Asset>");
                texWri.WriteLine("</XnaContent>");
                texWri.Close();
            }
        }
	}
}
