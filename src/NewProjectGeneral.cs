/*
 * erase_call returns the editor to a blank project. It empties the content builder's output
 * directory, clears the resource lists and index counters, and resets game settings and the shared
 * code stores. It then issues fresh project and assembly GUIDs with default assembly text, and
 * reloads the default icon and thumbnail from the Include folder beside the application.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Drawing;
using MoonlitDLL.Export.Xna.PC;

namespace MoonlitDLL
{
    public static class NewProjectGeneral
    {
        public static void erase_call()
        {
            // The output directory is deleted with its contents and recreated empty. It must exist
            // before Game.ico is copied into it below.
            if (Directory.Exists(GlobalContent.contentBuilder.OutputDirectory))
            {
                Directory.Delete(GlobalContent.contentBuilder.OutputDirectory, true);
            }
            Directory.CreateDirectory(GlobalContent.contentBuilder.OutputDirectory);
            // Later relative paths resolve against Common.StorageDirectory.
            Directory.SetCurrentDirectory(Common.StorageDirectory);

            // clear all lists
            GlobalMoonlit.ML_sprite_list.Clear();
            GlobalMoonlit.ML_sound_list.Clear();
            GlobalMoonlit.ML_background_list.Clear();
            GlobalMoonlit.ML_script_list.Clear();
            GlobalMoonlit.ML_font_list.Clear();
            GlobalMoonlit.ML_object_list.Clear();
            GlobalMoonlit.ML_room_list.Clear();

            // reset all last indexes
            GlobalMoonlit.Last_Sprite_Index = 0;
            GlobalMoonlit.Last_Sound_Index = 0;
            GlobalMoonlit.Last_Background_Index = 0;
            GlobalMoonlit.Last_Path_Index = 0;
            GlobalMoonlit.Last_Script_Index = 0;
            GlobalMoonlit.Last_Font_Index = 0;
            GlobalMoonlit.Last_Timeline_Index = 0;
            GlobalMoonlit.Last_Object_Index = 0;
            GlobalMoonlit.Last_Room_Index = 0;
            GlobalMoonlit.Last_Group_Index = 0;
            GlobalMoonlit.Last_Instance_Index = 100000;
            GlobalMoonlit.Last_Tile_Index = 10000000;

            // reset game settings and mll code for assembly
            Game_Settings.reset();
            // reset the code
            ML_global.reset_mll_code();
            // Empties the declare, save and load lists in place.
            ML_storage.reset_mll_code();

            // Project ID value
            GlobalMoonlit.Project_ID = System.Guid.NewGuid().ToString();

            // Project XNA Id value
            GlobalMoonlit.Project_xnaID = System.Guid.NewGuid().ToString();

            // Assembly info Library ID
            GlobalMoonlit.assembly_typelib_id = System.Guid.NewGuid().ToString();
            // Assembly text fields go back to fixed placeholders. Trademark and culture become
            // empty.
            GlobalMoonlit.assembly_title = "Title";
            GlobalMoonlit.assembly_product = "Product";
            GlobalMoonlit.assembly_description = "Description";
            GlobalMoonlit.assembly_company = "Company Name";
            GlobalMoonlit.assembly_copyright = "Copyright ©  " + DateTime.Now.Year.ToString();
            GlobalMoonlit.assembly_trademark = "";
            GlobalMoonlit.assembly_culture = "";


            //Reset Game Icon
            if (System.IO.File.Exists(Application.StartupPath + "\\Include\\Default_GameIcon.ico"))
            {
                // Image.FromStream needs its stream to stay open for the image's lifetime. Copying
                // it into a new Bitmap lets the stream and the decoded image be disposed at once.
                System.IO.File.Copy(Application.StartupPath + "\\Include\\Default_GameIcon.ico", GlobalContent.contentBuilder.OutputDirectory + "\\Game.ico", true);
                // The copy to Game.ico overwrites any earlier file. A missing default only shows a
                // message and leaves the previous GameIcon in place.
                using (FileStream fs_icon = new FileStream(Application.StartupPath + "\\Include\\Default_GameIcon.ico", FileMode.Open))
                using (System.Drawing.Image icon = System.Drawing.Image.FromStream(fs_icon))
                {
                    Game_Settings.GameIcon = new Bitmap(icon);
                }
            }
            else
            {
                MessageBox.Show("Default_GameIcon.ico does not exist!");
            }

            //Reset Game Thumbnail
            if (System.IO.File.Exists(Application.StartupPath + "\\Include\\Default_GameThumbnail.png"))
            {
                // Loaded the same way as the icon. A missing default thumbnail likewise keeps the
                // earlier GameThumbnail.
                using (FileStream fs_thumb = new FileStream(Application.StartupPath + "\\Include\\Default_GameThumbnail.png", FileMode.Open))
                using (System.Drawing.Image thumb = System.Drawing.Image.FromStream(fs_thumb))
                {
                    Game_Settings.GameThumbnail = new Bitmap(thumb);
                }
            }
            else
            {
                MessageBox.Show("Default_GameThumbnail.png does not exist!");
            }
        }
    }
}
