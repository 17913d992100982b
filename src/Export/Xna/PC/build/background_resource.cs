/*
 * Turns each entry of GlobalMoonlit.XNA_background_list into two XNA assets: a texture named
 * name_image and a one-item spritesheet named name. exportCompiledFile builds each .xnb through
 * the shared GlobalContent.contentBuilder, unless a cached build in the xnb directory or a
 * prebuilt file in the include directory already exists. It can then copy the result into the
 * output Content folder. exportRawFile writes the uncompiled XML and PNG pair into the output
 * project instead. A background with no image gets a 32x32 white placeholder in both methods.
 */
using System;
using System.IO;
using System.Drawing;

namespace MoonlitDLL.Export.Xna.PC.build
{
    //description: Contains logic regarding of raw and compiled Background assets.
    public static class background_resource
    {
        /// <summary>
        /// sendCopy also copies each built .xnb into the output Content folder; File.Copy throws
        /// when the target exists, and any exception ends the whole export with a message.
        /// </summary>
        public static void exportCompiledFile(bool sendCopy)
        {
            try
            {
                // r starts at -1 and is increased first thing in each pass, so it always holds the
                // list index of the current background; the XML below reads
                // XNA_background_list[r], which is the same object.
                int r = -1;
                foreach (XNA_background background in GlobalMoonlit.XNA_background_list)
                {
                    // Checked once per background, so an abort stops between items and keeps the
                    // files already exported.
                    if (GlobalMoonlit.compileAborted_thread2)
                        return;

                    r++;

                    Bitmap bitmap1 = background.image;

                    if (bitmap1 == null)
                    {
                        // The loop below fills the placeholder row by row: x runs 0..31, then
                        // wraps to 0 while y moves to the next row, which gives 1024 white pixels.
                        bitmap1 = new Bitmap(32, 32);
                        int x = 0;
                        int y = 0;
                        while (y < 32)
                        {
                            bitmap1.SetPixel(x, y, Color.White);
                            if (x < 31)
                            {
                                x++;
                            }
                            else
                            {
                                x = 0;
                                y++;
                            }
                        }
                    }

                    string source = "";
                    string target = Export_Settings.obfuscatedDirectory + "\\Content\\" + background.FilePath + "\\" + background.name + "_image.xnb";

                    // A build runs only when neither copy exists. If the include directory has a
                    // prebuilt file, that file is used even when a cached build is also present.
                    if (!File.Exists(Export_Settings.xnbDirectory + "\\" + background.name + "_image.xnb")
                    && !File.Exists(Export_Settings.includeDirectory + @"\Reach\compile\" + background.name + "_image.xnb"))
                    {
                        // Clearing first keeps items queued by an earlier build from being built
                        // again.
                        GlobalContent.contentBuilder.Clear();
                        string filePath1 = Export_Settings.xnbDirectory + "\\" + background.name + "_image.PNG";

                        if (background.transparent)
                        {
                            // The bitmap's own bottom-left pixel chooses the transparent colour, so
                            // the 32x32 placeholder works whatever height is declared.
                            Color transparentColor1 = bitmap1.GetPixel(0, bitmap1.Height - 1);
                            // This acts on bitmap1 itself, so when the background has an image,
                            // that Bitmap is changed as well.
                            bitmap1.MakeTransparent(transparentColor1);
                        }

                        // Paths are built with backslashes, and these are swapped for the platform
                        // separator before saving.
                        bitmap1.Save(filePath1.Replace('\\', Path.DirectorySeparatorChar));


                        GlobalContent.contentBuilder.Add(filePath1, background.name + "_image.PNG", null, "TextureProcessor");

                        // An empty log means the build succeeded. The builder names its output
                        // after the asset name, so name_image.PNG.xnb is renamed to
                        // name_image.xnb, and the temporary PNG is deleted.
                        string log = GlobalContent.contentBuilder.Build();

                        if (string.IsNullOrEmpty(log))
                        {
                            GC.Collect();
                            File.Move(Export_Settings.xnbDirectory + "\\" + background.name + "_image.PNG.xnb", Export_Settings.xnbDirectory + "\\" + background.name + "_image.xnb");
                            File.Delete(filePath1);
                        }
                        else
                        {
                            // After a failed build, source still points at the expected .xnb. The
                            // File.Exists check below then reports it missing instead of copying.
                            System.Windows.Forms.MessageBox.Show(log, "Error");
                        }

                        source = Export_Settings.xnbDirectory + "\\" + background.name + "_image.xnb";
                    }
                    else if (File.Exists(Export_Settings.includeDirectory + @"\Reach\compile\" + background.name + "_image.xnb"))
                    {
                        source = Export_Settings.includeDirectory + @"\Reach\compile\" + background.name + "_image.xnb";
                    }
                    else
                    {
                        source = Export_Settings.xnbDirectory + "\\" + background.name + "_image.xnb";
                    }

                    if (sendCopy)
                    {
                        if (File.Exists(source))
                        {
                            File.Copy(source, target);
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("The file: " + source + " does not exist!", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                    }

                    // The second asset is the spritesheet, built from an XML file that lists the
                    // image.
                    source = "";
                    target = Export_Settings.obfuscatedDirectory + "\\Content\\" + background.FilePath + "\\" + background.name + ".xnb";

                    if (!File.Exists(Export_Settings.xnbDirectory + "\\" + background.name + ".xnb")
                    && !File.Exists(Export_Settings.includeDirectory + @"\Reach\compile\" + background.name + ".xnb"))
                    {
                        GlobalContent.contentBuilder.Clear();

                        string filePath1 = Export_Settings.xnbDirectory + "\\" + background.name + ".xml";

                        // Create spritesheet xml.
                        StreamWriter sw1 = File.CreateText(filePath1);
                        sw1.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                        sw1.WriteLine("<XnaContent>");
                        sw1.WriteLine("  <Asset Type=\"System.String[]\">");
                        // The written Item path uses doubled backslashes and always names
                        // bin\\Content\\<name>_image.png, whatever FilePath is.
                        sw1.WriteLine("    <Item>bin\\\\Content\\\\" + GlobalMoonlit.XNA_background_list[r].name + "_image.png</Item><!--This would be index 0 in the spritesheet.-->");
                        sw1.WriteLine("  </Asset>");
                        sw1.WriteLine("</XnaContent>");
                        sw1.Close();

                        // The PNG is written again here because the texture step deletes it after
                        // a successful build, or never writes it when that step was skipped.
                        bitmap1.Save((Export_Settings.xnbDirectory + "\\" + background.name + "_image.PNG").Replace('\\', Path.DirectorySeparatorChar));
                        GlobalContent.contentBuilder.Add(filePath1, background.name + ".xml", null, "SpriteSheetProcessor");

                        string log = GlobalContent.contentBuilder.Build();

                        if (string.IsNullOrEmpty(log))
                        {
                            GC.Collect();
                            // Same rename as for the texture: name.xml.xnb becomes name.xnb, and
                            // the XML is deleted.
                            File.Move(Export_Settings.xnbDirectory + "\\" + background.name + ".xml.xnb", Export_Settings.xnbDirectory + "\\" + background.name + ".xnb");
                            File.Delete(filePath1);
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(log, "Error");
                        }

                        source = Export_Settings.xnbDirectory + "\\" + background.name + ".xnb";
                    }
                    else if (File.Exists(Export_Settings.includeDirectory + @"\Reach\compile\" + background.name + ".xnb"))
                    {
                        source = Export_Settings.includeDirectory + @"\Reach\compile\" + background.name + ".xnb";
                    }
                    else
                    {
                        source = Export_Settings.xnbDirectory + "\\" + background.name + ".xnb";
                    }

                    // Runs whichever branch was taken. File.Delete does not throw when the file is
                    // already gone.
                    File.Delete(Export_Settings.xnbDirectory + "\\" + background.name + "_image.PNG");

                    if (sendCopy)
                    {
                        if (File.Exists(source))
                        {
                            File.Copy(source, target);
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("The file: " + source + " does not exist!", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                    }

                    // Releases the placeholder made above for a background without an image.
                    if (background.image == null) { bitmap1.Dispose(); }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop, so the remaining backgrounds are not exported.
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error");
            }
        }


        /// <summary>
        /// Description:  Exports all background resources to the Moonlit/XNA project folder.
        /// </summary>
        public static void exportRawFile()
        {
            // Unlike the compiled export, paths here use FileName, not name, and there is no abort
            // check.
            for (int i = 0; i < GlobalMoonlit.XNA_background_list.Count; i++)
            {
                //Create the xml file necessary for background to be correctly interpreted by XNA framework;  We need paths for xna
                StreamWriter sw1 = File.CreateText(Export_Settings.outputProjectDirectory + "\\Content\\" + GlobalMoonlit.XNA_background_list[i].FilePath + "\\" + GlobalMoonlit.XNA_background_list[i].FileName + ".xml");
                sw1.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                sw1.WriteLine("<XnaContent>");
                sw1.WriteLine("  <Asset Type=\"System.String[]\">");
                // The C# literal "\\\\" writes two backslashes between FilePath and the file name
                // in the XML text.
                sw1.WriteLine("    <Item>" + GlobalMoonlit.XNA_background_list[i].FilePath + "\\\\" + GlobalMoonlit.XNA_background_list[i].FileName + "_image.png</Item><!--This would be index 0 in the spritesheet.-->");
                sw1.WriteLine("  </Asset>");
                sw1.WriteLine("</XnaContent>");
                sw1.Close();

                if (GlobalMoonlit.XNA_background_list[i].image != null)
                {
                    GlobalMoonlit.XNA_background_list[i].image.Save((Export_Settings.outputProjectDirectory + "\\Content\\" + GlobalMoonlit.XNA_background_list[i].FilePath + "\\" + GlobalMoonlit.XNA_background_list[i].FileName + "_image.png").Replace('\\', Path.DirectorySeparatorChar));
                }
                else
                {
                    // This uses the same row-by-row white fill as the compiled export. The
                    // placeholder is disposed after saving, while a background's own image is
                    // saved and left open.
                    Bitmap bitmap1 = new Bitmap(32, 32);
                    int x = 0;
                    int y = 0;
                    while (y < 32)
                    {
                        bitmap1.SetPixel(x, y, Color.White);
                        if (x < 31)
                        {
                            x++;
                        }
                        else
                        {
                            x = 0;
                            y++;
                        }
                    }

                    bitmap1.Save((Export_Settings.outputProjectDirectory + "\\Content\\" + GlobalMoonlit.XNA_background_list[i].FilePath + "\\" + GlobalMoonlit.XNA_background_list[i].FileName + "_image.png").Replace('\\', Path.DirectorySeparatorChar));
                    bitmap1.Dispose();
                }
            }
        }
    }
}
