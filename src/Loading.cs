/*
 * Reads a saved project into the program's shared static state. Load picks a reader by file
 * extension, and each reader sets the static directory fields, extracts the archive when the
 * format is zipped, and then runs one fixed chain of steps. The chain reads the game settings and
 * icons, then four optional files of mll code lines, then Treeview.xml, which names each resource
 * and hands it to a per-kind reader. Each per-kind reader parses the resource's own XML file,
 * appends an ML_* record and a tree entry to GlobalMoonlit lists, and copies its compiled .xnb
 * files into the output directory. Every step reads loadDirectory and outputDirectory rather than
 * parameters, so those fields must be set first and two loads must not overlap. repairCollision
 * runs last because it rewrites the collision events of the objects just loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using FolderZipper;
using Microsoft.Xna.Framework.Graphics;

namespace MoonlitDLL
{
    /// <summary>
    /// Loading Class. Loads any file format.
    /// </summary>
    public static class Loading
    {
        /// <summary>
        /// Loads any file type without loading images.
        /// </summary>
        /// <param name="fileFullPath_"></param>
        /// <param name="outputDirectory_"></param>
        public static void LoadNotClient(string fileFullPath_, string outputDirectory_)
        {
            // Runs NewProjectGeneral.erase_call before dispatching; apart from that call, the load
            // is exactly what Load does with the same two arguments.
            NewProjectGeneral.erase_call();
            Load(fileFullPath_, outputDirectory_);
        }
        
        /// <summary>
        /// Loads any file type.
        /// </summary>
        /// <param name="fileFullPath_"></param>
        /// <param name="outputDirectory_"></param>
        public static void Load(string fileFullPath_, string outputDirectory_)
        {
            // Path.GetExtension keeps the leading dot, so for "C:\games\demo.mld" filetype is
            // ".mld". The switch compares strings exactly, so a file named "demo.MLD" falls to the
            // default branch and loads nothing.
            string filetype = Path.GetExtension(fileFullPath_);
            switch (filetype)
            {
                case ".mld":
                    Load_MLD(fileFullPath_, outputDirectory_);
                    break;
                case ".mlx":
                    Load_MLX(fileFullPath_, outputDirectory_);
                    break;
                case ".mlc":
                    Load_MLC(fileFullPath_, outputDirectory_);
                    break;
                case ".mls":
                    Load_MLS(fileFullPath_, outputDirectory_);
                    break;
                default:
                    // An unrecognised extension loads nothing and changes no state; the message
                    // box appears only when the running app is Moonlit, so other app types get a
                    // silent no-op.
                    if (GlobalMoonlit.thisApp == GlobalMoonlit.AppType.Moonlit)
                    {
                        MessageBox.Show("Unknown Moonlit Project Format: " + filetype);
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Loads MLX format.
        /// </summary>
        /// <param name="fileFullPath_"></param>
        /// <param name="outputDirectory_"></param>
        public static void Load_MLX(string fileFullPath_, string outputDirectory_)
        {
            // MLX is read in place: nothing is extracted, and the project folder must sit beside
            // the file and carry its name, so "C:\games\demo.mlx" gives loadDirectory
            // "C:\games\demo".
            fileName = Path.GetFileNameWithoutExtension(fileFullPath_);
            fileFullPath = fileFullPath_;
            outputDirectory = outputDirectory_;
            loadDirectory = Path.GetDirectoryName(fileFullPath_) + "\\" + fileName;
            // The step order matches the zipped formats; Treeview must run before repairCollision,
            // which walks the objects Treeview loads. No folder is deleted afterwards, because
            // this load did not create the one it read from.
            game_settings();
            Global();
            storage_declare();
            game_save();
            game_load();
            Treeview(); 
            repairCollision();
        }
        
        /// <summary>
        /// Loads MLD format.
        /// </summary>
        /// <param name="fileFullPath_"></param>
        /// <param name="outputDirectory_"></param>
        public static void Load_MLD(string fileFullPath_, string outputDirectory_)
        {
            // The four static fields are set before anything else because every helper below
            // builds its paths from them instead of taking parameters.
            outputDirectory = outputDirectory_;
            fileFullPath = fileFullPath_;
            fileName = Path.GetFileNameWithoutExtension(fileFullPath_);
            // The archive must extract to a folder named after the file inside outputDirectory:
            // outputDirectory "D:\out" with "demo.mld" gives loadDirectory "D:\out\demo".
            loadDirectory = outputDirectory_ + "\\" + fileName;
            // Extraction has to finish before game_settings, which opens Game_Settings.xml from
            // loadDirectory and copies Game.ico out of it.
            ZipUtil.UnZipFiles(fileFullPath, outputDirectory, "", false);
            game_settings();
            Global();
            storage_declare();
            game_save();
            game_load();
            Treeview();
            repairCollision();
            // Removes the extracted folder once every file in it has been read or copied. The
            // delete is repeated with a one-second pause for as long as the folder is still
            // reported present, so the call blocks until it is gone.
            while (Directory.Exists(loadDirectory))
            {
                Directory.Delete(loadDirectory, true);
                Thread.Sleep(1000);
            }
        }
        
        /// <summary>
        /// Loads MLC format.
        /// </summary>
        /// <param name="fileFullPath_"></param>
        /// <param name="outputDirectory_"></param>
        public static void Load_MLC(string fileFullPath_, string outputDirectory_)
        {
            outputDirectory = outputDirectory_;
            fileFullPath = fileFullPath_;
            fileName = Path.GetFileNameWithoutExtension(fileFullPath_);
            // Same expected layout as MLD: "D:\out" plus "level.mlc" gives "D:\out\level".
            loadDirectory = outputDirectory_ + "\\" + fileName;
            ZipUtil.UnZipFiles(fileFullPath, outputDirectory, "", false);

            // When extraction did not produce a folder named after the file, the single subfolder
            // of outputDirectory is used instead. For "level.mlc" that extracts to
            // "D:\out\MyProject" as the only subfolder, loadDirectory becomes that path and
            // fileName becomes "MyProject". The count covers every subfolder of outputDirectory,
            // including any that existed before extraction.
            if (Directory.Exists(loadDirectory) == false)
            {
                DirectoryInfo fatherDI = new DirectoryInfo(outputDirectory + "\\");
                DirectoryInfo[] childDI = fatherDI.GetDirectories();
                if (childDI.Length == 1 && Directory.Exists(childDI[0].FullName))
                {
                    loadDirectory = childDI[0].FullName;
                    fileName = childDI[0].Name;
                }
                else
                {
                    // With zero or several subfolders nothing is loaded and nothing is deleted;
                    // the static fields keep the values set above.
                    return;
                }
            }
            
            game_settings();
            Global();
            storage_declare();
            game_save();
            game_load();
            Treeview();
            repairCollision();
            // Same cleanup as Load_MLD; it uses the folder actually read, so a fallback folder
            // chosen above is the one removed.
            while (Directory.Exists(loadDirectory))
            {
                Directory.Delete(loadDirectory, true);
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Loads MLS format.
        /// </summary>
        /// <param name="fileFullPath_"></param>
        /// <param name="outputDirectory_"></param>
        public static void Load_MLS(string fileFullPath_, string outputDirectory_)
        {
            // Follows the Load_MLD sequence exactly: set the fields, extract, run the chain,
            // remove the extracted folder.
            outputDirectory = outputDirectory_;
            fileFullPath = fileFullPath_;
            fileName = Path.GetFileNameWithoutExtension(fileFullPath_);
            loadDirectory = outputDirectory_ + "\\" + fileName;
            ZipUtil.UnZipFiles(fileFullPath, outputDirectory, "", false);
            game_settings();
            Global();
            storage_declare();
            game_save();
            game_load();
            Treeview();
            repairCollision();
            while (Directory.Exists(loadDirectory))
            {
                Directory.Delete(loadDirectory, true);
                Thread.Sleep(1000);
            }
        }
        /// <summary>
        /// Folder that holds the unpacked project; every helper builds its source paths from it.
        /// Each Load_* call reassigns it, so its value belongs to the most recent load.
        /// </summary>
        public static string loadDirectory = "";
        /// <summary>
        /// Destination of the copied Game.ico and .xnb files, and the base that IsInOutputDirectory
        /// resolves against.
        /// </summary>
        public static string outputDirectory = "";
        /// <summary>
        /// Full path of the project file given to the most recent Load_* call; the zipped readers
        /// pass it to ZipUtil.UnZipFiles.
        /// </summary>
        public static string fileFullPath = "";
        /// <summary>
        /// File name without extension, used to build loadDirectory; Load_MLC may replace it with
        /// the name of the extracted folder.
        /// </summary>
        public static string fileName = "";
        
        /// <summary>
        /// Store the local game settings.
        /// </summary>
        private static void game_settings()
        {
            //icon and thumbnail
            FileStream reader = null;
            try
            {
                // Game.ico is copied to the output folder before it is decoded, so the copy exists
                // even if decoding fails. Any exception in this block is swallowed; a failure on
                // the icon also skips the thumbnail, so both Game_Settings fields keep whatever
                // they held before.
                File.Copy(loadDirectory + "\\Game.ico", outputDirectory + "\\Game.ico", true);
                reader = new FileStream(loadDirectory + "\\Game.ico", FileMode.Open);
                // Wrapping the decoded image in new Bitmap copies its pixels, which lets the
                // stream be disposed on the next line; an Image from Image.FromStream needs its
                // stream open for as long as it is used.
                Game_Settings.GameIcon = new Bitmap(Image.FromStream(reader));
                reader.Dispose();
                reader = new FileStream(loadDirectory + "\\GameThumbnail.png", FileMode.Open);
                Game_Settings.GameThumbnail = new Bitmap(Image.FromStream(reader));
                reader.Dispose();
            }
            catch
            {
            }
            finally
            {
                // Closes a stream left open by a failed decode.
                if (reader != null) { reader.Dispose(); }
            }
            // Unlike the mll code files read next, Game_Settings.xml has no existence check, so
            // the project must contain it. Setting XmlResolver to null keeps the reader from
            // resolving external resources.
            XmlTextReader reader_xml = new XmlTextReader(loadDirectory + "\\Game_Settings.xml");
            reader_xml.XmlResolver = null;
            while (reader_xml.Read())
            {
                // Elements are matched by name alone, with no depth check, so the same name
                // appearing twice leaves the last value. ReadString returns the element's text
                // content.
                if (reader_xml.NodeType == XmlNodeType.Element)
                {
                    switch (reader_xml.Name)
                    {
                        case "guid_Project":
                            GlobalMoonlit.Project_ID = reader_xml.ReadString(); break;
                        case "guid_XNA":
                            GlobalMoonlit.Project_xnaID = reader_xml.ReadString(); break;
                        case "guid_Assembly":
                            GlobalMoonlit.assembly_typelib_id = reader_xml.ReadString(); break;
                        case "Assembly_Title":
                            GlobalMoonlit.assembly_title = reader_xml.ReadString(); break;
                        case "Assembly_Description":
                            GlobalMoonlit.assembly_description = reader_xml.ReadString(); break;
                        case "Assembly_Company":
                            GlobalMoonlit.assembly_company = reader_xml.ReadString(); break;
                        case "Assembly_Product":
                            GlobalMoonlit.assembly_product = reader_xml.ReadString(); break;
                        case "Assembly_Copyright":
                            GlobalMoonlit.assembly_copyright = reader_xml.ReadString(); break;
                        case "Assembly_Trademark":
                            GlobalMoonlit.assembly_trademark = reader_xml.ReadString(); break;
                        case "Assembly_Culture":
                            GlobalMoonlit.assembly_culture = reader_xml.ReadString(); break;
                        case "Last_Background_ID":
                            // The Last_*_ID counters go through Convert.ToInt32: text "12" becomes
                            // 12, while empty or non-numeric text throws FormatException and stops
                            // the whole load.
                            GlobalMoonlit.Last_Background_Index = Convert.ToInt32(reader_xml.ReadString()); break;
                        case "Last_Font_ID":
                            GlobalMoonlit.Last_Font_Index = Convert.ToInt32(reader_xml.ReadString()); break;
                        case "Last_Instance_ID":
                            GlobalMoonlit.Last_Instance_Index = Convert.ToInt32(reader_xml.ReadString()); break;
                        case "Last_Object_ID":
                            GlobalMoonlit.Last_Object_Index = Convert.ToInt32(reader_xml.ReadString()); break;
                        case "Last_Path_ID":
                            GlobalMoonlit.Last_Path_Index = Convert.ToInt32(reader_xml.ReadString()); break;
                        case "Last_Room_ID":
                            GlobalMoonlit.Last_Room_Index = Convert.ToInt32(reader_xml.ReadString()); break;
                        case "Last_Script_ID":
                            GlobalMoonlit.Last_Script_Index = Convert.ToInt32(reader_xml.ReadString()); break;
                        case "Last_Sound_ID":
                            GlobalMoonlit.Last_Sound_Index = Convert.ToInt32(reader_xml.ReadString()); break;
                        case "Last_Sprite_ID":
                            GlobalMoonlit.Last_Sprite_Index = Convert.ToInt32(reader_xml.ReadString()); break;
                        case "Last_Tile_ID":
                            GlobalMoonlit.Last_Tile_Index = Convert.ToInt32(reader_xml.ReadString()); break;
                        case "Last_Timeline_ID":
                            GlobalMoonlit.Last_Timeline_Index = Convert.ToInt32(reader_xml.ReadString()); break;
                        case "Start_Fullscreen":
                            // Convert.ToBoolean accepts "True" or "False" in any letter case; any
                            // other text throws FormatException.
                            Game_Settings.Start_Fullscreen = Convert.ToBoolean(reader_xml.ReadString()); break;
                        case "Display_Cursor":
                            Game_Settings.Display_Cursor = Convert.ToBoolean(reader_xml.ReadString()); break;
                        case "Short_Names":
                            Game_Settings.Short_Names = Convert.ToBoolean(reader_xml.ReadString()); break;
                        case "Device_Startup":
                            Game_Settings.Device_Startup = Convert.ToBoolean(reader_xml.ReadString()); break;
                        case "Load_Startup":
                            Game_Settings.Load_Startup = Convert.ToBoolean(reader_xml.ReadString()); break;
                        // Elements not listed, the root among them, are passed over without
                        // effect.
                        default:
                            break;
                    }
                }
            }
            reader_xml.Close();
        }
        
        /// <summary>
        /// Store the global mll code.
        /// </summary>
        private static void Global()
        {
            // global.xml is optional; when it is absent ML_global.mll_code is left as it is. This
            // method only appends, so it never clears lines from an earlier load.
            if (File.Exists(loadDirectory + "\\global.xml") == false) { return; }
            XmlTextReader reader_xml = new XmlTextReader(loadDirectory + "\\global.xml");
            reader_xml.XmlResolver = null;
            while (reader_xml.Read())
            {
                if (reader_xml.NodeType == XmlNodeType.Element)
                {
                    // Matches any element whose name contains "line", such as "line0" or "line17",
                    // and appends its text, so the list keeps the file's order.
                    if (reader_xml.Name.Contains("line"))
                    {
                        ML_global.mll_code.Add(reader_xml.ReadString());
                    }
                }
            }
            reader_xml.Close();
        }
        
        /// <summary>
        /// Store the storage declare mll code.
        /// </summary>
        private static void storage_declare()
        {
            // Same pattern as Global, for storage_declare.xml into ML_storage.declare_mll_code; a
            // missing file leaves the list untouched.
            if (File.Exists(loadDirectory + "\\storage_declare.xml") == false) { return; }
            XmlTextReader reader_xml = new XmlTextReader(loadDirectory + "\\storage_declare.xml");
            reader_xml.XmlResolver = null;
            while (reader_xml.Read())
            {
                if (reader_xml.NodeType == XmlNodeType.Element)
                {
                    if (reader_xml.Name.Contains("line"))
                    {
                        ML_storage.declare_mll_code.Add(reader_xml.ReadString());
                    }
                }
            }
            reader_xml.Close();
        }
        
        /// <summary>
        /// Store the game save mll code.
        /// </summary>
        private static void game_save()
        {
            // Same pattern as Global, for game_save.xml into ML_storage.save_mll_code.
            if (File.Exists(loadDirectory + "\\game_save.xml") == false) { return; }
            XmlTextReader reader_xml = new XmlTextReader(loadDirectory + "\\game_save.xml");
            reader_xml.XmlResolver = null;
            while (reader_xml.Read())
            {
                if (reader_xml.NodeType == XmlNodeType.Element)
                {
                    if (reader_xml.Name.Contains("line"))
                    {
                        ML_storage.save_mll_code.Add(reader_xml.ReadString());
                    }
                }
            }
            reader_xml.Close();
        }
        
        /// <summary>
        /// Store the game load mll code.
        /// </summary>
        private static void game_load()
        {
            // Same pattern as Global, for game_load.xml into ML_storage.load_mll_code.
            if (File.Exists(loadDirectory + "\\game_load.xml") == false) { return; }
            XmlTextReader reader_xml = new XmlTextReader(loadDirectory + "\\game_load.xml");
            reader_xml.XmlResolver = null;
            while (reader_xml.Read())
            {
                if (reader_xml.NodeType == XmlNodeType.Element)
                {
                    if (reader_xml.Name.Contains("line"))
                    {
                        ML_storage.load_mll_code.Add(reader_xml.ReadString());
                    }
                }
            }
            reader_xml.Close();
        }
        
        /// <summary>
        /// Load all the resources.
        /// </summary>
        private static void Treeview()
        {
            // Only the two tree lists are cleared here; the per-kind ML_* lists filled by the
            // helpers below are appended to.
            GlobalMoonlit.treeViewPath_list.Clear();
            GlobalMoonlit.treeViewItem_list.Clear();
            // Treeview.xml has no existence check, so every project must contain it.
            XmlTextReader reader = new XmlTextReader(loadDirectory + "\\Treeview.xml");
            reader.XmlResolver = null;
            // Depth-1 elements name a category (Groups, Sprites, Sounds and so on) and CurrId
            // remembers the latest one, so each depth-2 element is dispatched by the category it
            // sits under.
            string CurrId = "None";
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Depth == 1)
                    {
                        CurrId = reader.Name;
                    }
                    if (reader.Depth == 2)
                    {
                        // A depth-2 element's own name is the resource name, and its Path and
                        // Index attributes are passed on. For <Sprites><spr_hero
                        // Path="Sprites\Player" Index="4"/></Sprites> the call is
                        // Sprites("spr_hero", "Sprites\Player", 4), which reads
                        // loadDirectory\Sprites\Player\spr_hero.xml. A missing Index reads as 0
                        // because Convert.ToInt32(null) returns 0; unlisted categories fall
                        // through and are skipped.
                        switch (CurrId)
                        {
                            // Group entries record only a tree path and its position; no file is
                            // read for them.
                            case "Groups":
                                //path list
                                GlobalMoonlit.treeViewPath_list.Add(new treeViewPath(reader.GetAttribute("Path"), Convert.ToInt32(reader.GetAttribute("Index"))));
                                break;
                            case "Sprites":
                                Sprites(reader.Name, reader.GetAttribute("Path"), Convert.ToInt32(reader.GetAttribute("Index")));
                                break;
                            case "Sounds":
                                Sounds(reader.Name, reader.GetAttribute("Path"), Convert.ToInt32(reader.GetAttribute("Index")));
                                break;

                            case "Backgrounds":
                                Backgrounds(reader.Name, reader.GetAttribute("Path"), Convert.ToInt32(reader.GetAttribute("Index")));
                                break;

                            case "Fonts":
                                Fonts(reader.Name, reader.GetAttribute("Path"), Convert.ToInt32(reader.GetAttribute("Index")));
                                break;

                            case "Scripts":
                                Scripts(reader.Name, reader.GetAttribute("Path"), Convert.ToInt32(reader.GetAttribute("Index")));
                                break;

                            case "Objects":
                                Objects(reader.Name, reader.GetAttribute("Path"), Convert.ToInt32(reader.GetAttribute("Index")));
                                break;

                            case "Rooms":
                                Rooms(reader.Name, reader.GetAttribute("Path"), Convert.ToInt32(reader.GetAttribute("Index")));
                                break;
                        }
                    }
                }
            }
            reader.Close();
        }
        
        /// <summary>
        /// Loads sprite data and subimages.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <param name="node_index"></param>
        private static void Sprites(string name, string path, int node_index)
        {
            // Builds one ML_sprite from name.xml in its tree folder, loads its frame bitmaps,
            // registers it, then copies its .xnb files to the output folder.
            ML_sprite new_data = new ML_sprite();
            XmlTextReader reader = new XmlTextReader(loadDirectory + "\\" + path + "\\" + name + ".xml");
            reader.XmlResolver = null;
            new_data.path = path;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // The depth-0 Sprite root supplies the id and display name; an absent ID
                    // attribute reads as 0.
                    if (reader.Name == "Sprite" && reader.Depth == 0)
                    {
                        new_data.Id = Convert.ToInt32(reader.GetAttribute("ID"));
                        new_data.name = reader.GetAttribute("Name");
                    }
                    if (reader.Name == "Bounding_Box" && reader.Depth == 1)
                    {
                        // AUTO, FULL and MANUAL map to 0, 1 and 2; any other value leaves
                        // bounding_box_radio as it was.
                        switch (reader.GetAttribute("Radio"))
                        {
                            case "AUTO": new_data.bounding_box_radio = 0; break;
                            case "FULL": new_data.bounding_box_radio = 1; break;
                            case "MANUAL": new_data.bounding_box_radio = 2; break;
                        }
                        // The box is kept in one four-part value: X is left, Y top, Z right and W
                        // bottom.
                        new_data.bounding_box.X = Convert.ToInt32(reader.GetAttribute("Left"));
                        new_data.bounding_box.Y = Convert.ToInt32(reader.GetAttribute("Top"));
                        new_data.bounding_box.Z = Convert.ToInt32(reader.GetAttribute("Right"));
                        new_data.bounding_box.W = Convert.ToInt32(reader.GetAttribute("Bottom"));
                    }
                    if (reader.Name == "Dimensions" && reader.Depth == 1)
                    {
                        new_data.width = Convert.ToInt32(reader.GetAttribute("Width"));
                        new_data.height = Convert.ToInt32(reader.GetAttribute("Height"));
                    }
                    if (reader.Name == "Origin" && reader.Depth == 1)
                    {
                        new_data.origin.X = Convert.ToInt32(reader.GetAttribute("X"));
                        new_data.origin.Y = Convert.ToInt32(reader.GetAttribute("Y"));
                    }
                    if (reader.Name == "Per_Pixel" && reader.Depth == 1)
                    {
                        // Per_Pixel and Transparent are element text, not attributes, so they are
                        // read with ReadString.
                        new_data.perpixel = Convert.ToBoolean(reader.ReadString());
                    }
                    if (reader.Name == "Transparent" && reader.Depth == 1)
                    {
                        new_data.transparent = Convert.ToBoolean(reader.ReadString());
                    }
                    if (reader.Name == "Number_of_Subimages" && reader.Depth == 1)
                    {
                        // Frames are read from name_sub0.PNG up to name_sub{count-1}.PNG, so a
                        // count of 3 for spr_hero reads spr_hero_sub0 to spr_hero_sub2. Any
                        // exception that reaches the outer catch ends the loop and keeps the
                        // frames added so far.
                        int subimage_count = Convert.ToInt32(reader.ReadString());
                        try
                        {
                            for (int i = 0; i < subimage_count; i++)
                            {
                                // A missing frame file becomes a blank bitmap, keeping frame
                                // numbers aligned with file numbers. Its size comes from the
                                // Dimensions element only if that appears earlier in the file; if
                                // width or height is not positive at this point, the Bitmap
                                // constructor throws and the outer catch stops the frame loop.
                                if (File.Exists(loadDirectory + "\\" + path + "\\" + name + "_sub" + i + ".PNG"))
                                {
                                    FileStream cacheReader = new FileStream(loadDirectory + "\\" + path + "\\" + name + "_sub" + i + ".PNG", FileMode.Open);
                                    try
                                    {
                                        new_data.subimages_list.Add(new Bitmap(Image.FromStream(cacheReader)));
                                    }
                                    catch
                                    {
                                        // A frame that does not decode stays in its place as a blank
                                        // one, as a missing frame does, so the later frames load.
                                        new_data.subimages_list.Add(new Bitmap(new_data.width, new_data.height));
                                    }
                                    cacheReader.Dispose();
                                }
                                else
                                {
                                    new_data.subimages_list.Add(new Bitmap(new_data.width, new_data.height));
                                }
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            reader.Close();
            // The sprite is registered before the .xnb copies below, so a failed copy throws after
            // the sprite is already listed.
            GlobalMoonlit.ML_sprite_list.Add(new_data);
            // The tree entry records the kind key, the tree name, the folder and the Index from
            // Treeview.xml.
            GlobalMoonlit.treeViewItem_list.Add(new treeViewItem("sprites", name, path, node_index));
        
        

            //Load sprite subimage and file.
            for (int i = 0; i < new_data.subimages_list.Count; i++)
            {
                if (File.Exists(loadDirectory + "\\" + path + "\\" + name + "_sub" + i + ".xnb"))
                {
                    string target_path = loadDirectory + "\\" + path + "\\" + name + "_sub" + i + ".xnb";
                    File.Copy(target_path, outputDirectory + "\\" + name + "_sub" + i + ".xnb", true);
                    
                
                    // Only frame 0 is loaded as a texture, and only in the Moonlit app. The
                    // content name is the file name without extension; Path.GetFileName keeps just
                    // its last segment if the name holds a separator. GC.Collect follows each
                    // texture load.
                    if (i == 0 && GlobalMoonlit.thisApp == GlobalMoonlit.AppType.Moonlit)
                    {
                        new_data.texture2D = GlobalContent.contentManager.Load<Texture2D>(Path.GetFileName(name + "_sub0"));
                        GC.Collect();
                    }
                }
            }
        
            // The sprite's own name.xnb is copied too when present, with no texture load.
            if (File.Exists(loadDirectory + "\\" + path + "\\" + name + ".xnb"))
            {
                File.Copy(loadDirectory + "\\" + path + "\\" + name + ".xnb", outputDirectory + "\\" + name + ".xnb", true);
            }

        }
        
        /// <summary>
        /// Loads sound data and file.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <param name="node_index"></param>
        private static void Sounds(string name, string path, int node_index)
        {
            // Builds an ML_sound from name.xml, registers it, then copies the audio file and its
            // .xnb; the copies are named by the Name attribute from the XML, not by the tree name.
            ML_sound new_data = new ML_sound();
            XmlTextReader reader = new XmlTextReader(loadDirectory + "\\" + path + "\\" + name + ".xml");
            reader.XmlResolver = null;
            new_data.path = path;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // The root supplies the id and the name later used for the destination file
                    // names.
                    if (reader.Name == "Sound" && reader.Depth == 0)
                    {
                        new_data.Id = Convert.ToInt32(reader.GetAttribute("ID"));
                        new_data.name = reader.GetAttribute("Name");
                    }
                    if (reader.Name == "FileType" && reader.Depth == 1)
                    {
                        // FileType is appended straight onto names when paths are built, so it
                        // must include its dot: "step" with ".wav" gives "step.wav".
                        new_data.filetype = reader.ReadString();
                    }
                    if (reader.Name == "Exists" && reader.Depth == 1)
                    {
                        Convert.ToBoolean(reader.ReadString());
                    }
                    if (reader.Name == "Kind" && reader.Depth == 1)
                    {
                        new_data.kind = reader.ReadString();
                    }
                    if (reader.Name == "Volume" && reader.Depth == 1)
                    {
                        new_data.volume = Convert.ToDouble(reader.ReadString());
                    }
                    if (reader.Name == "Pan" && reader.Depth == 1)
                    {
                        new_data.pan = Convert.ToDouble(reader.ReadString());
                    }
                    if (reader.Name == "Pitch" && reader.Depth == 1)
                    {
                        new_data.pitch = Convert.ToDouble(reader.ReadString());
                    }
                }
            }
            reader.Close();
            GlobalMoonlit.ML_sound_list.Add(new_data);
            GlobalMoonlit.treeViewItem_list.Add(new treeViewItem("sounds", name, path, node_index));

            // The source is name plus filetype in the tree folder; the destination uses
            // new_data.name. Each copy runs only when its destination resolves inside
            // outputDirectory: with "D:\out", a Name of "step" gives "D:\out\step.wav" and passes,
            // while "..\step" resolves to "D:\step.wav" and is skipped. An absent Name leaves
            // new_data.name null, which concatenates as empty.
            if (File.Exists(loadDirectory + "\\" + path + "\\" + name + new_data.filetype) && IsInOutputDirectory(outputDirectory + "\\" + new_data.name + new_data.filetype))
            {
                File.Copy(loadDirectory + "\\" + path + "\\" + name + new_data.filetype, outputDirectory + "\\" + new_data.name + new_data.filetype, true);
            }

            // Same check for the compiled name.xnb, copied as new_data.name plus ".xnb".
            if (File.Exists(loadDirectory + "\\" + path + "\\" + name + ".xnb") && IsInOutputDirectory(outputDirectory + "\\" + new_data.name + ".xnb"))
            {
                File.Copy(loadDirectory + "\\" + path + "\\" + name + ".xnb", outputDirectory + "\\" + new_data.name + ".xnb", true);
            }

        }

        /// <summary>
        /// Checks that a destination path lies inside the output directory.
        /// </summary>
        /// <param name="target"></param>
        private static bool IsInOutputDirectory(string target)
        {
            // Both paths are made absolute with Path.GetFullPath, which resolves "." and ".."
            // segments, then compared as a case-insensitive prefix. The trailing backslash on the
            // base keeps a sibling folder from matching: with "D:\out", "D:\out\a.xnb" passes but
            // "D:\output\a.xnb" does not start with "D:\out\".
            string baseDir = Path.GetFullPath(outputDirectory + "\\");
            return Path.GetFullPath(target).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }
        
        /// <summary>
        /// Loads background data and file.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <param name="node_index"></param>
        private static void Backgrounds(string name, string path, int node_index)
        {
            // Builds an ML_background from name.xml and name.PNG, registers it, then copies its
            // .xnb files and, in the Moonlit app, loads its image texture.
            ML_background new_data = new ML_background();
            XmlTextReader reader = new XmlTextReader(loadDirectory + "\\" + path + "\\" + name + ".xml");
            reader.XmlResolver = null;
            new_data.path = path;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "Background" && reader.Depth == 0)
                    {
                        new_data.Id = Convert.ToInt32(reader.GetAttribute("ID"));
                        new_data.name = reader.GetAttribute("Name");
                    }
                    if (reader.Name == "Exists" && reader.Depth == 1)
                    {
                        Convert.ToBoolean(reader.ReadString());
                    }
                    // Dimensions appears at two depths: at depth 1 it is the size of the whole
                    // background, at depth 2, inside Tile, the size of one tile.
                    if (reader.Name == "Dimensions" && reader.Depth == 1)
                    {
                        new_data.width = Convert.ToInt32(reader.GetAttribute("Width"));
                        new_data.height = Convert.ToInt32(reader.GetAttribute("Height"));
                    }
                    if (reader.Name == "Transparent" && reader.Depth == 1)
                    {
                        new_data.transparent = Convert.ToBoolean(reader.ReadString());
                    }
                    if (reader.Name == "Tile" && reader.Depth == 1)
                    {
                        // tileset is read from an attribute rather than element text; an absent
                        // attribute gives false.
                        new_data.tileset = Convert.ToBoolean(reader.GetAttribute("tileset"));
                    }
                    if (reader.Name == "Dimensions" && reader.Depth == 2)
                    {
                        new_data.tile_width = Convert.ToInt32(reader.GetAttribute("Width"));
                        new_data.tile_height = Convert.ToInt32(reader.GetAttribute("Height"));
                    }
                    // Offset and Sep also sit inside Tile at depth 2, each as an X and Y pair;
                    // absent attributes read as 0.
                    if (reader.Name == "Offset" && reader.Depth == 2)
                    {
                        new_data.tile_offset.X = Convert.ToInt32(reader.GetAttribute("X"));
                        new_data.tile_offset.Y = Convert.ToInt32(reader.GetAttribute("Y"));
                    }
                    if (reader.Name == "Sep" && reader.Depth == 2)
                    {
                        new_data.tile_sep.X = Convert.ToInt32(reader.GetAttribute("X"));
                        new_data.tile_sep.Y = Convert.ToInt32(reader.GetAttribute("Y"));
                    }
                }
            }
            // The PNG is decoded through a copied Bitmap so the stream can be closed straight
            // away; without the file, image keeps its default.
            if (File.Exists(loadDirectory + "\\" + path + "\\" + name + ".PNG"))
            {
                FileStream reader2 = new FileStream(loadDirectory + "\\" + path + "\\" + name + ".PNG", FileMode.Open);
                new_data.image = new Bitmap(Image.FromStream(reader2));
                reader2.Dispose();
            }
            reader.Close();
            // As with sprites, registration comes before the .xnb copies and the texture load.
            GlobalMoonlit.ML_background_list.Add(new_data);
            GlobalMoonlit.treeViewItem_list.Add(new treeViewItem("backgrounds", name, path, node_index));



            // name_image.xnb is copied to the output folder and, only in the Moonlit app, loaded
            // as texture2D under the content name name_image; the plain name.xnb below is copied
            // without loading.
            if (File.Exists(loadDirectory + "\\" + path + "\\" + name + "_image.xnb"))
            {
                File.Copy(loadDirectory + "\\" + path + "\\" + name + "_image.xnb", outputDirectory + "\\" + name + "_image.xnb", true);
                if (GlobalMoonlit.thisApp == GlobalMoonlit.AppType.Moonlit)
                {
                    new_data.texture2D = GlobalContent.contentManager.Load<Texture2D>(Path.GetFileName(name + "_image"));
                    GC.Collect();
                }
            }
            if (File.Exists(loadDirectory + "\\" + path + "\\" + name + ".xnb"))
            {
                File.Copy(loadDirectory + "\\" + path + "\\" + name + ".xnb", outputDirectory + "\\" + name + ".xnb", true);
            }
        }

        /// <summary>
        /// Loads script data.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <param name="node_index"></param>
        private static void Scripts(string name, string path, int node_index)
        {
            // Reads script code: each depth-2 element inside Code whose name contains "line" adds
            // one code line, in file order.
            ML_script new_data = new ML_script();
            XmlTextReader reader = new XmlTextReader(loadDirectory + "\\" + path + "\\" + name + ".xml");
            reader.XmlResolver = null;
            new_data.path = path;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "Script" && reader.Depth == 0)
                    {
                        new_data.Id = Convert.ToInt32(reader.GetAttribute("ID"));
                        new_data.name = reader.GetAttribute("Name");
                    }
                    if (reader.Name == "Code" && reader.Depth == 1)
                    {
                        Convert.ToInt32(reader.GetAttribute("Lines"));
                    }
                    if (reader.Name.Contains("line") && reader.Depth == 2)
                    {
                        new_data.code.Add(reader.ReadString());
                    }
                }
            }
            reader.Close();
            // Scripts have no files to copy, so registering them finishes the work.
            GlobalMoonlit.ML_script_list.Add(new_data);
            GlobalMoonlit.treeViewItem_list.Add(new treeViewItem("scripts", name, path, node_index));
        }
        
        /// <summary>
        /// Loads font data and font files.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <param name="node_index"></param>
        private static void Fonts(string name, string path, int node_index)
        {
            // Reads font settings and copies name.xnb when present; no font or texture is loaded
            // here.
            ML_font new_data = new ML_font();
            XmlTextReader reader = new XmlTextReader(loadDirectory + "\\" + path + "\\" + name + ".xml");
            reader.XmlResolver = null;
            new_data.path = path;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "Font" && reader.Depth == 0)
                    {
                        new_data.Id = Convert.ToInt32(reader.GetAttribute("ID"));
                        new_data.name = reader.GetAttribute("Name");
                    }
                    if (reader.Name == "Font_Name" && reader.Depth == 1)
                    {
                        new_data.font_name = reader.ReadString();
                    }
                    if (reader.Name == "Size" && reader.Depth == 1)
                    {
                        new_data.size = Convert.ToInt32(reader.ReadString());
                    }
                    if (reader.Name == "Bold" && reader.Depth == 1)
                    {
                        new_data.bold = Convert.ToBoolean(reader.ReadString());
                    }
                    if (reader.Name == "Italic" && reader.Depth == 1)
                    {
                        new_data.italic = Convert.ToBoolean(reader.ReadString());
                    }
                    // Min and Max bound the character range; absent attributes read as 0.
                    if (reader.Name == "Character_Range" && reader.Depth == 1)
                    {
                        new_data.range_min = Convert.ToInt32(reader.GetAttribute("Min"));
                        new_data.range_max = Convert.ToInt32(reader.GetAttribute("Max"));
                    }
                }
            }
            reader.Close();
            GlobalMoonlit.ML_font_list.Add(new_data);
            GlobalMoonlit.treeViewItem_list.Add(new treeViewItem("fonts", name, path, node_index));
            if (File.Exists(loadDirectory + "\\" + path + "\\" + name + ".xnb"))
            {
                File.Copy(loadDirectory + "\\" + path + "\\" + name + ".xnb", outputDirectory + "\\" + name + ".xnb", true);
            }
        }
        
        /// <summary>
        /// Loads object data, events and actions.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <param name="node_index"></param>
        private static void Objects(string name, string path, int node_index)
        {
            // CurrId holds the Index of the most recent Action element and keeps it while later
            // elements are read, so depth-4 "line" elements are routed by the kind of action they
            // follow. It starts at -1, which routes no lines.
            int CurrId = -1;
            ML_object new_data = new ML_object();
            XmlTextReader reader = new XmlTextReader(loadDirectory + "\\" + path + "\\" + name + ".xml");
            reader.XmlResolver = null;
            new_data.path = path;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "Object" && reader.Depth == 0)
                    {
                        new_data.Id = Convert.ToInt32(reader.GetAttribute("ID"));
                        new_data.name = reader.GetAttribute("Name");
                    }
                    if (reader.Name == "Depth" && reader.Depth == 1)
                    {
                        new_data.depth = Convert.ToInt32(reader.ReadString());
                    }
                    if (reader.Name == "Persistent" && reader.Depth == 1)
                    {
                        new_data.persistent = Convert.ToBoolean(reader.ReadString());
                    }
                    if (reader.Name == "Solid" && reader.Depth == 1)
                    {
                        new_data.solid = Convert.ToBoolean(reader.ReadString());
                    }
                    if (reader.Name == "Visible" && reader.Depth == 1)
                    {
                        new_data.visible = Convert.ToBoolean(reader.ReadString());
                    }
                    // Parent, Mask and Sprite carry ids in an ID attribute; an absent attribute
                    // reads as 0.
                    if (reader.Name == "Parent" && reader.Depth == 1)
                    {
                        new_data.parent_id = Convert.ToInt32(reader.GetAttribute("ID"));
                    }
                    if (reader.Name == "Mask" && reader.Depth == 1)
                    {
                        new_data.mask_id = Convert.ToInt32(reader.GetAttribute("ID"));
                    }
                    if (reader.Name == "Sprite" && reader.Depth == 1)
                    {
                        new_data.sprite_id = Convert.ToInt32(reader.GetAttribute("ID"));
                    }
                    if (reader.Name == "Last_Event_ID" && reader.Depth == 1)
                    {
                        new_data.lastEventID = Convert.ToInt32(reader.ReadString());
                    }
                    if (reader.Name == "Last_Action_ID" && reader.Depth == 1)
                    {
                        new_data.lastActionID = Convert.ToInt32(reader.ReadString());
                    }
                    if (reader.Name == "Event" && reader.Depth == 1)
                    {
                        // An event with an Event_ID attribute keeps that id; without one the
                        // constructor is given the object instead of an id. An absent Collision_ID
                        // reads as 0.
                        if (reader.GetAttribute("Event_ID") != null)
                        {
                            new_data.events_list.Add(new ML_object_event(Convert.ToInt32(reader.GetAttribute("Event_ID")), reader.GetAttribute("Type"), reader.GetAttribute("Name"), Convert.ToInt32(reader.GetAttribute("Collision_ID"))));
                        }
                        else
                        {
                            new_data.events_list.Add(new ML_object_event(new_data, reader.GetAttribute("Type"), reader.GetAttribute("Name"), Convert.ToInt32(reader.GetAttribute("Collision_ID"))));
                        }
                    }
                    if (reader.Name == "Action" && reader.Depth == 2)
                    {
                        // Each Action is attached to the most recently read Event, so an Action
                        // before any Event would index events_list at -1 and throw
                        // ArgumentOutOfRangeException.
                        ML_object_event currEvent = new_data.events_list[new_data.events_list.Count - 1];
                        CurrId = Convert.ToInt32(reader.GetAttribute("Index"));
                        // The case labels need the GlobalMoonlit Action_*_Index members to be
                        // compile-time constants. Every case follows the event rule: a stored
                        // Action_ID is passed on, otherwise the object is passed.
                        switch (CurrId)
                        {
                            case GlobalMoonlit.Action_CallInherited_Index:
                                if (reader.GetAttribute("Action_ID") != null)
                                {
                                    currEvent.Actions.Add(new ML_object_action_CallInherited(Convert.ToInt32(reader.GetAttribute("Action_ID"))));
                                }
                                else
                                {
                                    currEvent.Actions.Add(new ML_object_action_CallInherited(new_data));
                                }
                                break;
                            case GlobalMoonlit.Action_CloseBlock_Index:
                                if (reader.GetAttribute("Action_ID") != null)
                                {
                                    currEvent.Actions.Add(new ML_object_action_CloseBlock(Convert.ToInt32(reader.GetAttribute("Action_ID"))));
                                }
                                else
                                {
                                    currEvent.Actions.Add(new ML_object_action_CloseBlock(new_data));
                                }
                                break;
                            // Comment and PieceOfCode actions start with an empty list; their text
                            // is added later from depth-4 line elements.
                            case GlobalMoonlit.Action_Comment_Index:
                                if (reader.GetAttribute("Action_ID") != null)
                                {
                                    currEvent.Actions.Add(new ML_object_action_Comment(Convert.ToInt32(reader.GetAttribute("Action_ID")), new List<string>()));
                                }
                                else
                                {
                                    currEvent.Actions.Add(new ML_object_action_Comment(new_data, new List<string>()));
                                }
                                break;
                            case GlobalMoonlit.Action_Else_Index:
                                if (reader.GetAttribute("Action_ID") != null)
                                {
                                    currEvent.Actions.Add(new ML_object_action_Else(Convert.ToInt32(reader.GetAttribute("Action_ID"))));
                                }
                                else
                                {
                                    currEvent.Actions.Add(new ML_object_action_Else(new_data));
                                }
                                break;
                            case GlobalMoonlit.Action_ExitEvent_Index:
                                if (reader.GetAttribute("Action_ID") != null)
                                {
                                    currEvent.Actions.Add(new ML_object_action_ExitEvent(Convert.ToInt32(reader.GetAttribute("Action_ID"))));
                                }
                                else
                                {
                                    currEvent.Actions.Add(new ML_object_action_ExitEvent(new_data));
                                }
                                break;
                            // NOT is read with Convert.ToBoolean, so an absent attribute gives
                            // false; Expression may be null when absent.
                            case GlobalMoonlit.Action_ExpressionTrue_Index:
                                if (reader.GetAttribute("Action_ID") != null)
                                {
                                    currEvent.Actions.Add(new ML_object_action_ExpressionTrue(Convert.ToInt32(reader.GetAttribute("Action_ID")), reader.GetAttribute("Expression"), Convert.ToBoolean(reader.GetAttribute("NOT"))));
                                }
                                else
                                {
                                    currEvent.Actions.Add(new ML_object_action_ExpressionTrue(new_data, reader.GetAttribute("Expression"), Convert.ToBoolean(reader.GetAttribute("NOT"))));
                                }
                                break;
                            case GlobalMoonlit.Action_OpenBlock_Index:
                                if (reader.GetAttribute("Action_ID") != null)
                                {
                                    currEvent.Actions.Add(new ML_object_action_OpenBlock(Convert.ToInt32(reader.GetAttribute("Action_ID"))));
                                }
                                else
                                {
                                    currEvent.Actions.Add(new ML_object_action_OpenBlock(new_data));
                                }
                                break;
                            case GlobalMoonlit.Action_PieceOfCode_Index:
                                if (reader.GetAttribute("Action_ID") != null)
                                {
                                    currEvent.Actions.Add(new ML_object_action_PieceOfCode(Convert.ToInt32(reader.GetAttribute("Action_ID")), new List<string>()));
                                }
                                else
                                {
                                    currEvent.Actions.Add(new ML_object_action_PieceOfCode(new_data, new List<string>()));
                                }
                                break;
                            // An absent Times attribute reads as 0.
                            case GlobalMoonlit.Action_Repeat_Index:
                                if (reader.GetAttribute("Action_ID") != null)
                                {
                                    currEvent.Actions.Add(new ML_object_action_Repeat(Convert.ToInt32(reader.GetAttribute("Action_ID")), Convert.ToInt32(reader.GetAttribute("Times"))));
                                }
                                else
                                {
                                    currEvent.Actions.Add(new ML_object_action_Repeat(new_data, Convert.ToInt32(reader.GetAttribute("Times"))));
                                }
                                break;
                            // The three settings are passed on as raw attribute strings, null when
                            // absent.
                            case GlobalMoonlit.Action_PreliminaryCheck_Index:
                                if (reader.GetAttribute("Action_ID") != null)
                                {
                                    currEvent.Actions.Add(new ML_object_action_PreliminaryCheck(Convert.ToInt32(reader.GetAttribute("Action_ID")), new List<string>(), reader.GetAttribute("checkSteps"), reader.GetAttribute("startStepType"), reader.GetAttribute("fixedStartStep")));
                                }
                                else
                                {
                                    currEvent.Actions.Add(new ML_object_action_PreliminaryCheck(new_data, new List<string>(), reader.GetAttribute("checkSteps"), reader.GetAttribute("startStepType"), reader.GetAttribute("fixedStartStep")));
                                }
                                break;
                            case GlobalMoonlit.Action_CollisionCheck_Index:
                                if (reader.GetAttribute("Action_ID") != null)
                                {
                                    currEvent.Actions.Add(new ML_object_action_CollisionCheck(Convert.ToInt32(reader.GetAttribute("Action_ID"))));
                                }
                                else
                                {
                                    currEvent.Actions.Add(new ML_object_action_CollisionCheck(new_data));
                                }
                                break;
                            default:
                                // An unknown Index shows a message and adds no action; CurrId
                                // keeps the unknown value, so its line elements match none of the
                                // three checks below and are dropped. This message appears in
                                // every app type, unlike the one in Load.
                                MessageBox.Show("Unknown action: " + reader.GetAttribute("Name") + "(" + reader.GetAttribute("Text") + ")");
                                break;
                        }
                    }
                    // Code lines sit at depth 4, one level below a child of the Action, and go to
                    // the last action of the last event. After an Action whose Index equals
                    // Action_PieceOfCode_Index, <line0>x = 1</line0> adds "x = 1" to that action's
                    // code.
                    if (CurrId == GlobalMoonlit.Action_PieceOfCode_Index && reader.Name.Contains("line") && reader.Depth == 4)
                    {
                        ML_object_event currEvent = new_data.events_list[new_data.events_list.Count - 1];
                        ML_object_action currAction = currEvent.Actions[currEvent.Actions.Count - 1];
                        ((ML_object_action_PieceOfCode)currAction).code.Add(reader.ReadString());
                    }
                    // Same routing for Comment actions, into their comment list.
                    if (CurrId == GlobalMoonlit.Action_Comment_Index && reader.Name.Contains("line") && reader.Depth == 4)
                    {
                        ML_object_event currEvent = new_data.events_list[new_data.events_list.Count - 1];
                        ML_object_action currAction = currEvent.Actions[currEvent.Actions.Count - 1];
                        ((ML_object_action_Comment)currAction).comment.Add(reader.ReadString());
                    }
                    //prelim
                    if (CurrId == GlobalMoonlit.Action_PreliminaryCheck_Index && reader.Name.Contains("line") && reader.Depth == 4)
                    {
                        // Same routing for PreliminaryCheck actions, into their code list.
                        ML_object_event currEvent = new_data.events_list[new_data.events_list.Count - 1];
                        ML_object_action currAction = currEvent.Actions[currEvent.Actions.Count - 1];
                        ((ML_object_action_PreliminaryCheck)currAction).code.Add(reader.ReadString());
                    }
                }
            }
            reader.Close();
            // The object is registered only once its whole file is read, so repairCollision later
            // sees every event and action.
            GlobalMoonlit.ML_object_list.Add(new_data);
            GlobalMoonlit.treeViewItem_list.Add(new treeViewItem("objects", name, path, node_index));
        }
        
        /// <summary>
        /// Loads room data.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <param name="node_index"></param>
        private static void Rooms(string name, string path, int node_index)
        {
            // CurrId names the section being read; it starts as "Properties" and changes only when
            // a Backgrounds, Views, Instances or Tiles element appears. Elements sharing a name,
            // such as Visible or Speed at depth 3, are routed by that section.
            string CurrId = "Properties";
            // For backgrounds and views CurrIndex comes from the Index attribute; for instances
            // and tiles it counts up from -1, while the fields are filled through newInstance and
            // newTile.
            int CurrIndex = -1;
            ML_room_instance newInstance = null;
            ML_room_tile newTile = null;
            ML_room new_data = new ML_room();
            XmlTextReader reader = new XmlTextReader(loadDirectory + "\\" + path + "\\" + name + ".xml");
            reader.XmlResolver = null;
            new_data.path = path;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "Room" && reader.Depth == 0)
                    {
                        new_data.Id = Convert.ToInt32(reader.GetAttribute("ID"));
                        new_data.name = reader.GetAttribute("Name");
                    }
                    if (reader.Name == "Caption" && reader.Depth == 1)
                    {
                        new_data.caption = reader.ReadString();
                    }
                    // Any depth-2 element whose name contains "line" goes to the room's own code,
                    // whatever section is current; instance code lines sit at depth 4 and are
                    // handled below.
                    if (reader.Name.Contains("line") && reader.Depth == 2)
                    {
                        new_data.code.Add(reader.ReadString());
                    }
                    if (reader.Name == "Isometric" && reader.Depth == 1)
                    {
                        new_data.isometric = Convert.ToBoolean(reader.ReadString());
                    }
                    if (reader.Name == "Persistent" && reader.Depth == 1)
                    {
                        new_data.persistent = Convert.ToBoolean(reader.ReadString());
                    }
                    if (reader.Name == "Dimensions" && reader.Depth == 1)
                    {
                        new_data.room_width = Convert.ToInt32(reader.GetAttribute("Width"));
                        new_data.room_height = Convert.ToInt32(reader.GetAttribute("Height"));
                    }
                    if (reader.Name == "Snap" && reader.Depth == 1)
                    {
                        new_data.snap_X = Convert.ToInt32(reader.GetAttribute("X"));
                        new_data.snap_Y = Convert.ToInt32(reader.GetAttribute("Y"));
                    }
                    // Speed at depth 1 is the room's own value; the depth-3 Speed elements belong
                    // to background or view entries.
                    if (reader.Name == "Speed" && reader.Depth == 1)
                    {
                        new_data.speed = Convert.ToInt32(reader.ReadString());
                    }
                    if (reader.Name == "Background_Color" && reader.Depth == 1)
                    {
                        // The colour is kept in X, Y and Z as R, G and B; Draw absent gives false.
                        new_data.draw_background_color = Convert.ToBoolean(reader.GetAttribute("Draw"));
                        new_data.background_color.X = Convert.ToInt32(reader.GetAttribute("R"));
                        new_data.background_color.Y = Convert.ToInt32(reader.GetAttribute("G"));
                        new_data.background_color.Z = Convert.ToInt32(reader.GetAttribute("B"));
                    }

                    //backgrounds
                    if (reader.Name == "Backgrounds" && reader.Depth == 1)
                    {
                        CurrId = "Backgrounds";
                    }
                    if (CurrId == "Backgrounds")
                    {
                        if (reader.Name == "Background" && reader.Depth == 2)
                        {
                            // background_list is indexed, not appended: Index="2" writes to slot
                            // 2, so the list must already hold that slot, and a missing Index
                            // reads as 0.
                            CurrIndex = Convert.ToInt32(reader.GetAttribute("Index"));
                        }
                        if (reader.Name == "Background" && reader.Depth == 3)
                        {
                            // The depth-3 Background element holds the id of the background
                            // resource for the current slot, apart from the depth-2 Background
                            // that opens the slot.
                            new_data.background_list[CurrIndex].background_id = Convert.ToInt32(reader.GetAttribute("ID"));
                        }
                        if (reader.Name == "Foreground" && reader.Depth == 3)
                        {
                            new_data.background_list[CurrIndex].foreground = Convert.ToBoolean(reader.ReadString());
                        }
                        if (reader.Name == "Position" && reader.Depth == 3)
                        {
                            new_data.background_list[CurrIndex].position.X = Convert.ToInt32(reader.GetAttribute("X"));
                            new_data.background_list[CurrIndex].position.Y = Convert.ToInt32(reader.GetAttribute("Y"));
                        }
                        if (reader.Name == "Speed" && reader.Depth == 3)
                        {
                            new_data.background_list[CurrIndex].speed.X = Convert.ToInt32(reader.GetAttribute("Horizontal"));
                            new_data.background_list[CurrIndex].speed.Y = Convert.ToInt32(reader.GetAttribute("Vertical"));
                        }
                        if (reader.Name == "Stretch" && reader.Depth == 3)
                        {
                            new_data.background_list[CurrIndex].stretch = Convert.ToBoolean(reader.ReadString());
                        }
                        if (reader.Name == "Tile" && reader.Depth == 3)
                        {
                            new_data.background_list[CurrIndex].tile_horizontal = Convert.ToBoolean(reader.GetAttribute("Horizontal"));
                            new_data.background_list[CurrIndex].tile_vertical = Convert.ToBoolean(reader.GetAttribute("Vertical"));
                        }
                        if (reader.Name == "Visible" && reader.Depth == 3)
                        {
                            new_data.background_list[CurrIndex].visible = Convert.ToBoolean(reader.ReadString());
                        }
                    }
                    //views
                    if (reader.Name == "Views" && reader.Depth == 1)
                    {
                        CurrId = "Views";
                        new_data.views_enabled = Convert.ToBoolean(reader.GetAttribute("Enabled"));
                    }
                    if (CurrId == "Views")
                    {
                        if (reader.Name == "View" && reader.Depth == 2)
                        {
                            // Views work like backgrounds: Index selects an existing slot in
                            // view_list, and the depth-3 elements after it fill that slot.
                            CurrIndex = Convert.ToInt32(reader.GetAttribute("Index"));
                        }
                        if (reader.Name == "Visible" && reader.Depth == 3)
                        {
                            new_data.view_list[CurrIndex].visible = Convert.ToBoolean(reader.ReadString());
                        }
                        if (reader.Name == "Object_Following" && reader.Depth == 3)
                        {
                            new_data.view_list[CurrIndex].object_id = Convert.ToInt32(reader.GetAttribute("ID"));
                        }
                        if (reader.Name == "Border" && reader.Depth == 3)
                        {
                            new_data.view_list[CurrIndex].border_horizontal = Convert.ToInt32(reader.GetAttribute("Horizontal"));
                            new_data.view_list[CurrIndex].border_vertical = Convert.ToInt32(reader.GetAttribute("Vertical"));
                        }
                        if (reader.Name == "Speed" && reader.Depth == 3)
                        {
                            new_data.view_list[CurrIndex].speed.X = Convert.ToInt32(reader.GetAttribute("Horizontal"));
                            new_data.view_list[CurrIndex].speed.Y = Convert.ToInt32(reader.GetAttribute("Vertical"));
                        }
                        if (reader.Name == "ViewInRoom" && reader.Depth == 3)
                        {
                            // X and Y go into the view's position value, Width and Height into
                            // separate fields; PortOnScreen below is stored the same way.
                            new_data.view_list[CurrIndex].view.X = Convert.ToInt32(reader.GetAttribute("X"));
                            new_data.view_list[CurrIndex].view.Y = Convert.ToInt32(reader.GetAttribute("Y"));
                            new_data.view_list[CurrIndex].view_width = Convert.ToInt32(reader.GetAttribute("Width"));
                            new_data.view_list[CurrIndex].view_height = Convert.ToInt32(reader.GetAttribute("Height"));
                        }
                        if (reader.Name == "PortOnScreen" && reader.Depth == 3)
                        {
                            new_data.view_list[CurrIndex].port.X = Convert.ToInt32(reader.GetAttribute("X"));
                            new_data.view_list[CurrIndex].port.Y = Convert.ToInt32(reader.GetAttribute("Y"));
                            new_data.view_list[CurrIndex].port_width = Convert.ToInt32(reader.GetAttribute("Width"));
                            new_data.view_list[CurrIndex].port_height = Convert.ToInt32(reader.GetAttribute("Height"));
                        }
                    }
                    //instances
                    if (reader.Name == "Instances" && reader.Depth == 1)
                    {
                        CurrId = "Instances";
                        CurrIndex = -1;
                    }
                    if (CurrId == "Instances")
                    {
                        if (reader.Name == "Instance" && reader.Depth == 2)
                        {
                            // Each Instance adds a new entry before its children are read, so the
                            // Object, Position and line elements that follow fill that newest
                            // instance.
                            newInstance = new ML_room_instance();
                            new_data.instance_list.Add(newInstance);
                            CurrIndex++;
                            newInstance.id = Convert.ToInt32(reader.GetAttribute("ID"));
                        }
                        if (reader.Name == "Object" && reader.Depth == 3)
                        {
                            newInstance.object_id = Convert.ToInt32(reader.GetAttribute("ID"));
                        }
                        if (reader.Name == "Position" && reader.Depth == 3)
                        {
                            newInstance.position.X = Convert.ToInt32(reader.GetAttribute("X"));
                            newInstance.position.Y = Convert.ToInt32(reader.GetAttribute("Y"));
                        }
                        if (reader.Name.Contains("line") && reader.Depth == 4)
                        {
                            newInstance.code.Add(reader.ReadString());
                        }
                    }
                    //tiles
                    if (reader.Name == "Tiles" && reader.Depth == 1)
                    {
                        CurrId = "Tiles";
                        CurrIndex = -1;
                    }
                    if (CurrId == "Tiles")
                    {
                        if (reader.Name == "Tile" && reader.Depth == 2)
                        {
                            // Each Tile likewise adds a new entry first, and the elements after it
                            // fill that newest tile.
                            newTile = new ML_room_tile();
                            new_data.tile_list.Add(newTile);
                            CurrIndex++;
                            newTile.id = Convert.ToInt32(reader.GetAttribute("ID"));
                        }
                        if (reader.Name == "Depth" && reader.Depth == 3)
                        {
                            newTile.depth = Convert.ToInt32(reader.ReadString());
                        }
                        if (reader.Name == "Background" && reader.Depth == 3)
                        {
                            newTile.background_id = Convert.ToInt32(reader.GetAttribute("ID"));
                        }
                        // Position appears at two depths: at depth 4, nested under the tile's
                        // Background element, it goes to background_position; at depth 3 it goes
                        // to the tile's position.
                        if (reader.Name == "Position" && reader.Depth == 4)
                        {
                            newTile.background_position.X = Convert.ToInt32(reader.GetAttribute("X"));
                            newTile.background_position.Y = Convert.ToInt32(reader.GetAttribute("Y"));
                        }
                        if (reader.Name == "Position" && reader.Depth == 3)
                        {
                            newTile.position.X = Convert.ToInt32(reader.GetAttribute("X"));
                            newTile.position.Y = Convert.ToInt32(reader.GetAttribute("Y"));
                        }
                        if (reader.Name == "Dimensions" && reader.Depth == 3)
                        {
                            newTile.width = Convert.ToInt32(reader.GetAttribute("Width"));
                            newTile.height = Convert.ToInt32(reader.GetAttribute("Height"));
                        }
                    }
                }
            }
            reader.Close();
            // The finished room is registered after its whole file has been read, like the other
            // kinds.
            GlobalMoonlit.ML_room_list.Add(new_data);
            GlobalMoonlit.treeViewItem_list.Add(new treeViewItem("rooms", name, path, node_index));
        }
        
        /// <summary>
        /// Repairs the unrepaired code from old projects.
        /// </summary>
        private static void repairCollision()
        {
            // Scans every object in ML_object_list, including any left from earlier loads. A
            // Collision event holding neither a CollisionCheck nor a PreliminaryCheck action is
            // wrapped in both. Example: actions [A, B] become [PreliminaryCheck, OpenBlock,
            // CollisionCheck, OpenBlock, A, B, CloseBlock, CloseBlock]. A repaired event then
            // holds both, so running this again changes nothing.
            foreach (ML_object currObject in GlobalMoonlit.ML_object_list)
            {
                foreach (ML_object_event currEvent in currObject.events_list)
                {
                    if (currEvent.event_type == "Collision")
                    {
                        bool hasCollisionAction = false;
                        bool hasBoundingAction = false;
                        int collisionIndex = -1;
                        int boundingIndex = -1;
                        int actionIndex = -1;
                        foreach (ML_object_action currAction in currEvent.Actions)
                        {
                            actionIndex++;
                            if (currAction.action_index == GlobalMoonlit.Action_CollisionCheck_Index && collisionIndex == -1)
                            {
                                hasCollisionAction = true;
                                collisionIndex = actionIndex;
                            }
                            if (currAction.action_index == GlobalMoonlit.Action_PreliminaryCheck_Index && boundingIndex == -1)
                            {
                                hasBoundingAction = true;
                                boundingIndex = actionIndex;
                            }
                        }
                        // An event with either kind of action, even alone, is left as it is.
                        if (hasBoundingAction == false && hasCollisionAction == false)
                        {
                            //need repair collision!
                            currEvent.Actions.Insert(0, new ML_object_action_PreliminaryCheck(currObject));
                            // The inserts use fixed positions 0 to 3, so the two opened blocks
                            // enclose the existing actions, and the two CloseBlock actions
                            // appended at the end close the inner block first and then the outer
                            // one.
                            currEvent.Actions.Insert(1, new ML_object_action_OpenBlock(currObject));
                            currEvent.Actions.Insert(2, new ML_object_action_CollisionCheck(currObject));
                            currEvent.Actions.Insert(3, new ML_object_action_OpenBlock(currObject));
                            currEvent.Actions.Add(new ML_object_action_CloseBlock(currObject));
                            currEvent.Actions.Add(new ML_object_action_CloseBlock(currObject));
                        }
                    }
                }
            }
        }


    }
}
