/*
 * Turns every sprite in GlobalMoonlit.XNA_sprite_list into content files. exportCompiledFile
 * builds one .xnb per frame with TextureProcessor and one sheet .xnb with SpriteSheetProcessor,
 * all through the shared GlobalContent.contentBuilder. exportRawFile builds nothing and writes the
 * frame PNGs and the sheet XML into the output project instead. The compiled path looks for an
 * existing .xnb first, preferring the copy under includeDirectory\Reach\compile, and builds only
 * when neither cached copy exists. A sprite with no frames gets one white 32x32 frame named _sub0
 * in both methods.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Intermediate;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using System.Drawing;
using System.Windows.Forms;

namespace MoonlitDLL.Export.Xna.PC.build
{
	/// <summary>
	/// Holds no state of its own; both methods read the global sprite list and Export_Settings
	/// paths, so those must be filled in before either is called.
	/// </summary>
	public static class sprite_resource
	{
	/// <summary>
	/// Walks the sprites in list order and gives each one frame files &lt;name&gt;_sub0.xnb,
	/// &lt;name&gt;_sub1.xnb and so on, plus a sheet &lt;name&gt;.xnb, in the build folders; with
	/// sendCopy true each file is also copied into Content\&lt;FilePath&gt; under the export target
	/// directory. A sprite named ship with 3 frames yields ship_sub0.xnb to ship_sub2.xnb and
	/// ship.xnb.
	/// </summary>
	public static void exportCompiledFile(bool sendCopy)//receives subimage collections for all sprites in the list.
        {
            // Any exception, from a bitmap, a move or a copy, falls into the catch, which shows it
            // and ends the export for all remaining sprites.
            try
            {
                // Starts at -1 and is raised at the top of each pass, so it always equals the
                // index of single_sprite; the sheet XML below reads the sprite back through
                // XNA_sprite_list[XNA_sprite_list_c].
                int XNA_sprite_list_c = -1;
                foreach (XNA_sprite single_sprite in GlobalMoonlit.XNA_sprite_list)
                {
                    // The abort flag is polled before each sprite and again before each frame;
                    // returning leaves every file already built or copied in place and skips the
                    // sheet of the current sprite.
                    if (GlobalMoonlit.compileAborted_thread2)
                    {
                        return;
                    }
                    XNA_sprite_list_c++;
                    // Raised before each use, so the first frame gets the suffix _sub0.
                    int subimages_list_c = -1;

                    #region -----Image template when list contains zero subimages-----
                    // With no frames a blank frame _sub0 is made so the sprite still has one frame
                    // file; the frame loop below then runs zero times.
                    if (single_sprite.subimages_list.Count == 0)
                    {
                        Bitmap blankImage = new Bitmap(32, 32);
                        int w = 0, h = 0;
                        // Fills row by row: w runs 0 to 31, then wraps to 0 while h steps, so the
                        // loop stops when h reaches 32, after all 1024 pixels are white.
                        while (h < 32)
                        {
                            blankImage.SetPixel(w, h, System.Drawing.Color.White);

                            if (w < 31) { w++; }
                            else { w = 0; h++; }
                        }

                        string source = "";
                        // Destination of the copy when sendCopy is set:
                        // Content\<FilePath>\<name>_sub0.xnb under the export target directory.
                        string target = Export_Settings.obfuscatedDirectory + "\\Content\\" + single_sprite.FilePath + "\\" + single_sprite.name + "_sub0.xnb";
                        // A build happens only when the file exists in neither the xnb directory
                        // nor includeDirectory\Reach\compile; in every branch the compile folder
                        // copy is chosen whenever it exists.
                        if (!File.Exists(Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub0.xnb"))//quick compile image check
                        {
                            if (!File.Exists(Export_Settings.includeDirectory + "\\Reach\\compile\\" + single_sprite.name + "_sub0.xnb"))
                            {
                            // Clearing first keeps earlier items out of this Build, so each Build
                            // produces exactly one frame.
                            GlobalContent.contentBuilder.Clear();

                            string raw_file_path = Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub0.PNG";

                                if (single_sprite.transparent)
                                {
                                    // The corner is read at the bitmap's own height, whatever height
                                    // the sprite declares. Every pixel matching that white corner
                                    // becomes transparent, which here is the whole image.
                                    Color temp_color = blankImage.GetPixel(0, blankImage.Height - 1);//make the sprite the bottom left pixel transparent.
                                    blankImage.MakeTransparent(temp_color);
                                }

                            // The frame is written as a PNG in the xnb directory for the builder
                            // to read, with the separators swapped to the platform's own.
                            blankImage.Save(raw_file_path.Replace('\\', Path.DirectorySeparatorChar));//work-around for the bmp file type bug.

                            // The success branch expects the builder's output as
                            // <name>_sub0.PNG.xnb in the xnb directory, named after this asset
                            // name.
                            GlobalContent.contentBuilder.Add(raw_file_path, single_sprite.name + "_sub0.PNG", null, "TextureProcessor");
                            // Build returns an error text, which is empty or null on success.
                            String buildError = GlobalContent.contentBuilder.Build();
                            if (string.IsNullOrEmpty(buildError))
                            {
                                GC.Collect();
                                string built_file = Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub0.PNG.xnb";
                                // Renaming to <name>_sub0.xnb lets the cache check above find the
                                // file on the next export; the PNG is then removed.
                                File.Move(built_file, Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub0.xnb");
                                File.Delete(raw_file_path);
                            }
                            else { MessageBox.Show(buildError, "Error"); }

                            // Set even when the build failed; in that case the file is absent, and
                            // with sendCopy the missing-file message below reports it.
                            source = Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub0.xnb";
                            }
                            else
                            {
                                source = Export_Settings.includeDirectory + "\\Reach\\compile\\" + single_sprite.name + "_sub0.xnb";
                            }
                            
                        }
                        else
                        {
                            if (File.Exists(Export_Settings.includeDirectory + "\\Reach\\compile\\" + single_sprite.name + "_sub0.xnb"))
                            {
                                source = Export_Settings.includeDirectory + "\\Reach\\compile\\" + single_sprite.name + "_sub0.xnb";
                            }
                            else
                            {
                                source = Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub0.xnb";
                            }
                            
                        }
                        // Without sendCopy nothing is copied, and the result stays only in the
                        // build folders.
                        if (sendCopy)
                        {
                            if (File.Exists(source))//if a copy of the sprite xnb exists
                            {
                                File.Copy(source, target);
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("The file: " + source + " does not exist!", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            }
                        }
                        // Disposed only after the copy step, since the build branch above still
                        // saves this bitmap.
                        blankImage.Dispose();
                    }
                    #endregion

                    // Each frame passes through the same cache-or-build-then-copy steps as the
                    // blank frame, with the running counter as its suffix.
                    foreach (Bitmap subimage_images in single_sprite.subimages_list) 
                    {
                        if (GlobalMoonlit.compileAborted_thread2)
                        {
                            return;
                        }

                        #region -----Image template when list contains 0 image-----
                            // A null entry is replaced by a new white 32x32 bitmap so the frame
                            // still gets a file; a non-null entry is the sprite's own bitmap, so
                            // the transparency step below changes that bitmap itself.
                            Bitmap item_copy = subimage_images;
                            if (item_copy == null)
                            {
                                item_copy = new Bitmap(32, 32);
                                int w = 0, h = 0;
                                while (h < 32)
                                {
                                    item_copy.SetPixel(w, h, System.Drawing.Color.White);

                                    if (w < 31) { w++; }
                                    else { w = 0; h++; }
                                }
                            }
                        #endregion

                        subimages_list_c++;

                        string source = "";
                        // Copy destination, e.g. Content\<FilePath>\ship_sub2.xnb for the third
                        // frame of sprite ship.
                        string target = Export_Settings.obfuscatedDirectory + "\\Content\\" + single_sprite.FilePath + "\\" + single_sprite.name + "_sub" + subimages_list_c + ".xnb";
                        // Same order as for the blank frame: build only if neither cached copy
                        // exists, otherwise prefer the compile folder copy.
                        if (!File.Exists(Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub" + subimages_list_c + ".xnb"))//quick compile image check
                        {
                            if (!File.Exists(Export_Settings.includeDirectory + "\\Reach\\compile\\" + single_sprite.name + "_sub" + subimages_list_c + ".xnb"))
                            {
                            GlobalContent.contentBuilder.Clear();

                            string raw_file_path = Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub" + subimages_list_c + ".PNG";

                                if (single_sprite.transparent)
                                {
                                    // The colour at x 0 on the bottom row becomes transparent
                                    // wherever it occurs in the frame, not only in that corner.
                                    Color temp_color = item_copy.GetPixel(0, item_copy.Height - 1);//make the sprite the bottom left pixel transparent.
                                    item_copy.MakeTransparent(temp_color);
                                }

                            item_copy.Save(raw_file_path.Replace('\\', Path.DirectorySeparatorChar));//work-around for the bmp file type bug.

                            GlobalContent.contentBuilder.Add(raw_file_path, single_sprite.name + "_sub" + subimages_list_c + ".PNG", null, "TextureProcessor");
                            String buildError = GlobalContent.contentBuilder.Build();
                            if (string.IsNullOrEmpty(buildError))
                            {
                                GC.Collect();
                                string built_file = Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub" + subimages_list_c + ".PNG.xnb";
                                // On success the .PNG.xnb output is renamed to <name>_sub<N>.xnb
                                // so later exports skip the build.
                                File.Move(built_file, Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub" + subimages_list_c + ".xnb");
                                File.Delete(raw_file_path);
                            }
                            else { MessageBox.Show(buildError, "Error"); }

                            source = Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub" + subimages_list_c + ".xnb";
                            }
                            else
                            {
                                source = Export_Settings.includeDirectory + "\\Reach\\compile\\" + single_sprite.name + "_sub" + subimages_list_c + ".xnb";
                            }
                        }
                        else
                        {
                            if (File.Exists(Export_Settings.includeDirectory + "\\Reach\\compile\\" + single_sprite.name + "_sub" + subimages_list_c + ".xnb"))
                            {
                                source = Export_Settings.includeDirectory + "\\Reach\\compile\\" + single_sprite.name + "_sub" + subimages_list_c + ".xnb";
                            }
                            else
                            {
                                source = Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub" + subimages_list_c + ".xnb";
                            }
                        }
                        if (sendCopy)
                        {
                            if (File.Exists(source))//if a copy of the sprite xnb exists
                            {
                                File.Copy(source, target);
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("The file: " + source + " does not exist!", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            }
                        }
                        // Releases the blank image made for a null frame.
                        if (subimage_images == null) { item_copy.Dispose(); }
                    }

                    // The sheet follows the same cache order: the compile folder copy wins if
                    // present, and a build happens only when neither copy exists.
                    string sheet_source = "";
                    string sheet_target = Export_Settings.obfuscatedDirectory + "\\Content\\" + single_sprite.FilePath + "\\" + single_sprite.name + ".xnb";
                    if (File.Exists(Export_Settings.xnbDirectory + "\\" + single_sprite.name + ".xnb") || File.Exists(Export_Settings.includeDirectory + "\\Reach\\compile\\" + single_sprite.name + ".xnb"))
                    {
                        if (File.Exists(Export_Settings.includeDirectory + "\\Reach\\compile\\" + single_sprite.name + ".xnb"))
                        {
                            sheet_source = Export_Settings.includeDirectory + "\\Reach\\compile\\" + single_sprite.name + ".xnb";
                        }
                        else
                        {
                            sheet_source = Export_Settings.xnbDirectory + "\\" + single_sprite.name + ".xnb";
                        }
                    }
                    else
                    {
                        // Clearing drops the last frame's item, so this Build covers only the
                        // sheet XML.
                        GlobalContent.contentBuilder.Clear();

                        string sheet_xml_path = Export_Settings.xnbDirectory + "\\" + single_sprite.name + ".xml";
                        // The XML is an XnaContent string array with one path per frame, in frame
                        // order, so array index N names frame N.
                        StreamWriter rawFile = File.CreateText(sheet_xml_path);

                        rawFile.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                        rawFile.WriteLine("<XnaContent>");
                        rawFile.WriteLine("  <Asset Type=\"System.String[]\">");

                        for (int i = 0; i < GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].subimages_list.Count; i++)
                        {
                            // In the C# literal each \\\\ becomes two backslash characters, so for
                            // sprite ship the item reads bin\\Content\\ship_sub0.png.
                            rawFile.WriteLine("    <Item>bin\\\\Content\\\\" + GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].name + "_sub" + i + ".png</Item><!--This would be index " + i + " in the spritesheet.-->");
                        }

                        // With no frames a single item for the blank _sub0 frame is written,
                        // matching the blank frame file made above.
                        if (GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].subimages_list.Count == 0)
                        {
                            rawFile.WriteLine("    <Item>bin\\\\Content\\\\" + GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].name + "_sub0.png</Item><!--There were no subimages for this sprite. This is a blank image.-->");
                        }

                        rawFile.WriteLine("  </Asset>");
                        rawFile.WriteLine("</XnaContent>");

                        rawFile.Close();

                        // The frame bitmaps are saved as PNGs beside the XML before the build and
                        // deleted after it.
                        for (int i = 0; i < single_sprite.subimages_list.Count; i++)
                        {
                            single_sprite.subimages_list[i].Save((Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub" + i + ".PNG").Replace('\\', Path.DirectorySeparatorChar));
                        }

                        #region -----Image template when list contains 0 image-----
                        // With no frames a fresh white 32x32 image is saved as _sub0.PNG, the file
                        // named by the single XML item.
                        if (single_sprite.subimages_list.Count == 0)
                        {
                            Bitmap blankImage = new Bitmap(32, 32);
                            int w = 0, h = 0;
                            while (h < 32)
                            {
                                blankImage.SetPixel(w, h, System.Drawing.Color.White);

                                if (w < 31) { w++; }
                                else { w = 0; h++; }
                            }
                            blankImage.Save((Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub0.PNG").Replace('\\', Path.DirectorySeparatorChar));
                            blankImage.Dispose();
                        }
                        #endregion

                        // Built with SpriteSheetProcessor; on success <name>.xml.xnb is renamed to
                        // <name>.xnb and the XML is deleted, while on failure the error is shown
                        // and the XML stays.
                        GlobalContent.contentBuilder.Add(sheet_xml_path, single_sprite.name + ".xml", null, "SpriteSheetProcessor");
                        String buildError = GlobalContent.contentBuilder.Build();
                        if (string.IsNullOrEmpty(buildError))
                        {
                            GC.Collect();
                            File.Move(Export_Settings.xnbDirectory + "\\" + single_sprite.name + ".xml.xnb", Export_Settings.xnbDirectory + "\\" + single_sprite.name + ".xnb");
                            File.Delete(sheet_xml_path);
                        }
                        else { MessageBox.Show(buildError, "Error"); }

                        sheet_source = Export_Settings.xnbDirectory + "\\" + single_sprite.name + ".xnb";
                    }
                    // The PNG cleanup runs whether the sheet was built or found cached;
                    // File.Delete raises no error for a file that is not there.
                    for (int i = 0; i < single_sprite.subimages_list.Count; i++)
                    {
                        File.Delete(Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub" + i + ".PNG");
                    }

                    #region -----Image template when list contains 0 image-----
                    if (single_sprite.subimages_list.Count == 0)
                    {
                        File.Delete(Export_Settings.xnbDirectory + "\\" + single_sprite.name + "_sub0.PNG");
                    }
                    #endregion

                    // The sheet is copied last, after all of its frames, to
                    // Content\<FilePath>\<name>.xnb.
                    if(sendCopy)
                        {
                            if (File.Exists(sheet_source))//if a copy of the sprite xnb exists
                            {
                                File.Copy(sheet_source, sheet_target);
                            }
                            else
                            {
                            System.Windows.Forms.MessageBox.Show("The file: " + sheet_source + " does not exist!", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            }
                        }
                }
            }catch (Exception ex) { MessageBox.Show(ex.Message, "Error"); }
        }
    

    //export the raw textures for a minigame
    public static void exportRawFile()
    {
        // Unlike exportCompiledFile, this builds nothing, checks no abort flag and has no catch,
        // so any IO error reaches the caller. Files take FileName rather than name and go straight
        // into the output project's Content\<FilePath> folder.
        for (int XNA_sprite_list_c = 0; XNA_sprite_list_c < GlobalMoonlit.XNA_sprite_list.Count; XNA_sprite_list_c++)
        {
            // Same XML shape as the compiled sheet, but each item path starts with FilePathx
            // instead of bin\\Content.
            StreamWriter rawFile = File.CreateText(Export_Settings.outputProjectDirectory + "\\Content\\" + GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].FilePath + "\\" + GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].FileName + ".xml");

            rawFile.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
            rawFile.WriteLine("<XnaContent>");
            rawFile.WriteLine("  <Asset Type=\"System.String[]\">");

            for (int i = 0; i < GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].subimages_list.Count; i++)
            {
                // For frame 0 of a sprite whose FileName is ship, this writes
                // <FilePathx>\\ship_sub0.png, with doubled backslashes.
                rawFile.WriteLine("    <Item>" + GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].FilePathx + "\\\\" + GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].FileName + "_sub" + i + ".png</Item><!--This would be index " + i + " in the spritesheet.-->");
            }

            if (GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].subimages_list.Count == 0)
            {
                rawFile.WriteLine("    <Item>" + GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].FilePathx + "\\\\" + GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].FileName + "_sub0.png</Item><!--There were no subimages for this sprite. This is a blank image.-->");
            }

            rawFile.WriteLine("  </Asset>");
            rawFile.WriteLine("</XnaContent>");

            rawFile.Close();


            // Frames are saved as .png without the transparency step that the compiled export
            // applies.
            for (int i = 0; i < GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].subimages_list.Count; i++)
            {
                GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].subimages_list[i].Save((Export_Settings.outputProjectDirectory + "\\Content\\" + GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].FilePath + "\\" + GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].FileName + "_sub" + i + ".png").Replace('\\', Path.DirectorySeparatorChar));
            }

            #region -----Image template when list contains 0 image-----
            // A sprite with no frames gets a white 32x32 _sub0.png, the file its single XML item
            // names.
            if (GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].subimages_list.Count == 0)
            {
                Bitmap blankImage = new Bitmap(32, 32);
                    int w = 0, h = 0;
                    while (h < 32)
                    {
                        blankImage.SetPixel(w, h, System.Drawing.Color.White);

                        if (w < 31) { w++; }
                        else { w = 0; h++; }
                    }
                blankImage.Save((Export_Settings.outputProjectDirectory + "\\Content\\" + GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].FilePath + "\\" + GlobalMoonlit.XNA_sprite_list[XNA_sprite_list_c].FileName + "_sub0.png").Replace('\\', Path.DirectorySeparatorChar));
                blankImage.Dispose();
            }
            #endregion
        }
    }
    }
}
