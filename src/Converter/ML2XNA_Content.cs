/*
 * Converts the editor's ML resource lists into the XNA resource lists that the exporter builds
 * content from. call() runs the steps in a fixed order. After each step it checks
 * GlobalMoonlit.compileAborted_thread2 and returns false once the flag is set. create_list()
 * clears the XNA lists and makes one entry per ML resource, holding only name and path. sprites(),
 * sounds(), fonts() and backgrounds() then fill in the rest by pairing XNA entry i with ML entry
 * i, and XNA_resources_add() appends the built-in fonts and sprites last. All state lives in
 * static lists on GlobalMoonlit, so the XNA lists are rebuilt from scratch on every call.
 */
using System;
using System.IO;
using System.Windows.Forms;

using System.Drawing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Build.Framework;
using MoonlitDLL;

namespace MoonlitDLL.Converter
{
    /// <summary>
    /// Has no instance state; call() is the only public entry, and the private steps assume the
    /// order in which it runs them.
    /// </summary>
    public class ML2XNA_Content
    {
        /// <summary>
        /// Set back to "none" by call() before each conversion, and the three index counters below
        /// are reset to 0 there too.
        /// </summary>
        private static string current_resourcetype = "none";
        private static int index_resource;
        private static int index_event;
        private static int index_item;

        //--------------------------------------------------------------//

        public static bool call()
        {
            // These are static, so they are reset first; otherwise they would keep the values left
            // by an earlier conversion.
            index_resource = 0;
            index_event = 0;
            index_item = 0;
            current_resourcetype = "none";

            // Runs against the ML lists before any XNA entry is made, so the Ids copied later by
            // sprites(), sounds(), fonts() and backgrounds() are the ones left after this call.
            Function.defrag_ML_Resource_IDs();
            // Each abort check returns false at once and skips every later step, so the XNA lists
            // may be left cleared or only partly filled.
            if (GlobalMoonlit.compileAborted_thread2 == true) { return false; }
            create_list();
            if (GlobalMoonlit.compileAborted_thread2 == true) { return false; }
            sprites();
            if (GlobalMoonlit.compileAborted_thread2 == true) { return false; }
            sounds();
            if (GlobalMoonlit.compileAborted_thread2 == true) { return false; }
            fonts();
            if (GlobalMoonlit.compileAborted_thread2 == true) { return false; }
            backgrounds();
            if (GlobalMoonlit.compileAborted_thread2 == true) { return false; }
            // Must stay after the four copy steps. Those loop over the XNA list counts and index
            // the ML lists with the same i, and the built-ins appended here have no ML
            // counterpart, so adding them earlier would make those loops index past the end of the
            // ML lists.
            XNA_resources_add();
            // No abort check follows XNA_resources_add(), so true is returned whenever none of the
            // earlier checks stopped the run.
            return true;
        }

        //--------------------------------------------------------------//

        /// <summary>
        /// create list of x xna objects from each resource type
        /// </summary>
        private static void create_list()
        {
            // Clearing first stops a repeated build from adding every resource twice. The images
            // are this converter's own copies, so they are released first.
            foreach (XNA_sprite sprite in GlobalMoonlit.XNA_sprite_list) { foreach (Bitmap bitmap in sprite.subimages_list) { if (bitmap != null) { bitmap.Dispose(); } } }
            foreach (XNA_background background in GlobalMoonlit.XNA_background_list) { if (background.image != null) { background.image.Dispose(); } }
            GlobalMoonlit.XNA_sprite_list.Clear();
            GlobalMoonlit.XNA_sound_list.Clear();
            GlobalMoonlit.XNA_background_list.Clear();
            GlobalMoonlit.XNA_font_list.Clear();

            //add XNA background resources to list
            for (int i = 0; i < GlobalMoonlit.ML_background_list.Count; i++)
            {
                // Only name and path are set here; backgrounds() fills the other fields later by
                // position, so entry i of XNA_background_list has to stay matched to entry i of
                // ML_background_list.
                XNA_background background = new XNA_background();
                background.name = GlobalMoonlit.ML_background_list[i].name;
                background.path = GlobalMoonlit.ML_background_list[i].path;
                GlobalMoonlit.XNA_background_list.Add(background);
            }

            //add XNA font resources to list
            for (int i = 0; i < GlobalMoonlit.ML_font_list.Count; i++)
            {
                XNA_font font = new XNA_font();
                font.name = GlobalMoonlit.ML_font_list[i].name;
                font.path = GlobalMoonlit.ML_font_list[i].path;
                GlobalMoonlit.XNA_font_list.Add(font);
            }

            //add XNA sound resources to list
            for (int i = 0; i < GlobalMoonlit.ML_sound_list.Count; i++)
            {
                XNA_sound sound = new XNA_sound();
                sound.name = GlobalMoonlit.ML_sound_list[i].name;
                sound.path = GlobalMoonlit.ML_sound_list[i].path;
                GlobalMoonlit.XNA_sound_list.Add(sound);
            }

            //add XNA sprite resources to list
            for (int i = 0; i < GlobalMoonlit.ML_sprite_list.Count; i++)
            {
                // Each sprite starts with an empty subimages_list, which sprites() fills with
                // copies of the ML subimages.
                XNA_sprite sprite = new XNA_sprite();
                sprite.name = GlobalMoonlit.ML_sprite_list[i].name;
                sprite.path = GlobalMoonlit.ML_sprite_list[i].path;
                GlobalMoonlit.XNA_sprite_list.Add(sprite);
            }
        }

        //--------------------------------------------------------------//

        /// <summary>
        /// add resources to reference when using XNA_resource in gml script
        /// 
        /// XNA_smoke1
        /// XNA_smoke2
        /// XNA_smoke3
        /// XNA_explosion1
        /// XNA_blank
        /// XNA_DefaultGameFont
        /// XNA_LoadingScreenFont
        /// </summary>
        private static void XNA_resources_add()
        {
            //XNA_LoadingScreenFont
            XNA_font loading_screen_font = new XNA_font();
            // The built-in fonts share the fixed "Fonts\\XNA" folder, while project fonts keep the
            // path from their ML entry.
            loading_screen_font.name = "XNA_LoadingScreenFont";
            loading_screen_font.path = "Fonts\\XNA";
            loading_screen_font.font_name = "Comic Sans MS";
            loading_screen_font.bold = false;
            loading_screen_font.italic = true;
            loading_screen_font.range_min = 32;
            loading_screen_font.range_max = 126;
            loading_screen_font.size = 23;
            // Id is the count before Add, so it equals this font's index: with 3 project fonts,
            // XNA_LoadingScreenFont gets Id 3 and XNA_DefaultGameFont below gets 4.
            loading_screen_font.Id = GlobalMoonlit.XNA_font_list.Count;
            GlobalMoonlit.XNA_font_list.Add(loading_screen_font);

            //XNA_DefaultGameFont
            XNA_font default_game_font = new XNA_font();
            default_game_font.name = "XNA_DefaultGameFont";
            default_game_font.path = "Fonts\\XNA";
            default_game_font.font_name = "Arial";
            default_game_font.bold = false;
            default_game_font.italic = false;
            default_game_font.range_min = 32;
            // Size 12 Arial over 32 to 127 matches ML_font's defaults, while the loading-screen
            // font above stops at 126.
            default_game_font.range_max = 127;
            default_game_font.size = 12;
            default_game_font.Id = GlobalMoonlit.XNA_font_list.Count;
            GlobalMoonlit.XNA_font_list.Add(default_game_font);

            //XNA_blank
            XNA_sprite blank_sprite = new XNA_sprite();
            blank_sprite.name = "XNA_blank";
            blank_sprite.path = "Sprites\\XNA";
            // The loop below visits every pixel row by row and sets it white. With width and
            // height both 1, the first pass sets (0,0), then the else branch moves to j = 1 and
            // the loop ends.
            int width = 1;
            int height = 1;
            blank_sprite.subimages_list.Add(new Bitmap(width, height));
            int i = 0;
            int j = 0;
            while (j < height)
            {
                blank_sprite.subimages_list[0].SetPixel(i, j, System.Drawing.Color.White);
                if (i < width - 1) { i++; }
                else { i = 0; j++; }
            }
            // Taken after all project sprites, so with 5 project sprites XNA_blank gets Id 5, its
            // index in the list.
            blank_sprite.Id = GlobalMoonlit.XNA_sprite_list.Count;
            GlobalMoonlit.XNA_sprite_list.Add(blank_sprite);

            //XNA_smoke1
            string smoke1_file = Application.StartupPath + "\\Include\\" + "XNA_smoke1_sub0.png";
            // Only the file's existence is checked, and the subimage added is a new blank 512 by
            // 512 bitmap. If the file is missing, a message box is shown and the sprite is
            // skipped, so each later built-in gets an Id one lower; with smoke1 missing,
            // XNA_smoke2 takes the Id smoke1 would have had.
            if (File.Exists(smoke1_file) == true)
            {
                XNA_sprite smoke1_sprite = new XNA_sprite();
                smoke1_sprite.name = "XNA_smoke1";
                smoke1_sprite.path = "Sprites\\XNA";
                // 256,256 is the centre of the 512 by 512 image.
                smoke1_sprite.origin = new Vector2(256, 256);
                smoke1_sprite.transparent = false;
                smoke1_sprite.width = 512;
                smoke1_sprite.height = 512;
                smoke1_sprite.image_number = 1;
                smoke1_sprite.subimages_list.Add(new Bitmap(512, 512));
                smoke1_sprite.Id = GlobalMoonlit.XNA_sprite_list.Count;
                GlobalMoonlit.XNA_sprite_list.Add(smoke1_sprite);
            }
            else { MessageBox.Show("the image XNA_smoke1_sub0.PNG was not found"); }

            //XNA_smoke2
            string smoke2_file = Application.StartupPath + "\\Include\\" + "XNA_smoke2_sub0.png";
            if (File.Exists(smoke2_file) == true)
            {
                XNA_sprite smoke2_sprite = new XNA_sprite();
                smoke2_sprite.name = "XNA_smoke2";
                smoke2_sprite.path = "Sprites\\XNA";
                smoke2_sprite.origin = new Vector2(256, 256);
                smoke2_sprite.transparent = false;
                smoke2_sprite.width = 512;
                smoke2_sprite.height = 512;
                smoke2_sprite.image_number = 1;
                smoke2_sprite.subimages_list.Add(new Bitmap(512, 512));
                smoke2_sprite.Id = GlobalMoonlit.XNA_sprite_list.Count;
                GlobalMoonlit.XNA_sprite_list.Add(smoke2_sprite);
            }
            else { MessageBox.Show("the image XNA_smoke2_sub0.PNG was not found"); }

            //XNA_smoke3
            string smoke3_file = Application.StartupPath + "\\Include\\" + "XNA_smoke3_sub0.png";
            if (File.Exists(smoke3_file) == true)
            {
                XNA_sprite smoke3_sprite = new XNA_sprite();
                smoke3_sprite.name = "XNA_smoke3";
                smoke3_sprite.path = "Sprites\\XNA";
                smoke3_sprite.origin = new Vector2(256, 256);
                smoke3_sprite.transparent = false;
                smoke3_sprite.width = 512;
                smoke3_sprite.height = 512;
                smoke3_sprite.image_number = 1;
                smoke3_sprite.subimages_list.Add(new Bitmap(512, 512));
                smoke3_sprite.Id = GlobalMoonlit.XNA_sprite_list.Count;
                GlobalMoonlit.XNA_sprite_list.Add(smoke3_sprite);
            }
            else { MessageBox.Show("the image XNA_smoke3_sub0.PNG was not found"); }

            //XNA_explosion1
            string explosion1_file = Application.StartupPath + "\\Include\\" + "XNA_explosion1_sub0.png";
            if (File.Exists(explosion1_file) == true)
            {
                XNA_sprite explosion1_sprite = new XNA_sprite();
                explosion1_sprite.name = "XNA_explosion1";
                explosion1_sprite.path = "Sprites\\XNA";
                explosion1_sprite.origin = new Vector2(256, 256);
                explosion1_sprite.transparent = false;
                explosion1_sprite.width = 512;
                explosion1_sprite.height = 512;
                explosion1_sprite.image_number = 1;
                explosion1_sprite.subimages_list.Add(new Bitmap(512, 512));
                explosion1_sprite.Id = GlobalMoonlit.XNA_sprite_list.Count;
                GlobalMoonlit.XNA_sprite_list.Add(explosion1_sprite);
            }
            else { MessageBox.Show("the image XNA_explosion1_sub0.PNG was not found"); }

        }

        //--------------------------------------------------------------//

        /// <summary>
        /// sprites
        /// </summary>
        private static void sprites()
        {
            // Loops over the XNA count but reads ML_sprite_list[i]. This relies on create_list()
            // having made exactly one XNA sprite per ML sprite, and on the built-ins not yet being
            // appended.
            for (int i = 0; i < GlobalMoonlit.XNA_sprite_list.Count; i++)
            {
                GlobalMoonlit.XNA_sprite_list[i].Id = GlobalMoonlit.ML_sprite_list[i].Id;
                GlobalMoonlit.XNA_sprite_list[i].origin = GlobalMoonlit.ML_sprite_list[i].origin;
                GlobalMoonlit.XNA_sprite_list[i].width = GlobalMoonlit.ML_sprite_list[i].width;
                GlobalMoonlit.XNA_sprite_list[i].height = GlobalMoonlit.ML_sprite_list[i].height;
                GlobalMoonlit.XNA_sprite_list[i].bounding_box = GlobalMoonlit.ML_sprite_list[i].bounding_box;

                // image_number is the ML subimage count. The XNA list, empty since create_list(),
                // then gets one copy per ML subimage, so the two counts agree.
                GlobalMoonlit.XNA_sprite_list[i].image_number = GlobalMoonlit.ML_sprite_list[i].subimages_list.Count;
                GlobalMoonlit.XNA_sprite_list[i].perpixel = GlobalMoonlit.ML_sprite_list[i].perpixel;
                foreach (Bitmap ml_bitmap in GlobalMoonlit.ML_sprite_list[i].subimages_list)
                {
                    // new Bitmap(ml_bitmap) is a separate bitmap, so MakeTransparent below changes
                    // only the XNA copy.
                    GlobalMoonlit.XNA_sprite_list[i].subimages_list.Add(new Bitmap(ml_bitmap));
                }

                //transparency
                foreach (Bitmap xna_bitmap in GlobalMoonlit.XNA_sprite_list[i].subimages_list)
                {
                    // For a transparent sprite, each subimage uses its own bottom-left pixel as
                    // the colour to clear. A frame whose pixel at (0, Height-1) is magenta loses
                    // every magenta pixel, and another frame may clear a different colour.
                    if (GlobalMoonlit.ML_sprite_list[i].transparent == true)
                    {
                        System.Drawing.Color transparent_color = xna_bitmap.GetPixel(0, xna_bitmap.Height - 1);
                        xna_bitmap.MakeTransparent(transparent_color);
                    }
                }
            }
        }

        /// <summary>
        /// sounds
        /// </summary>
        private static void sounds()
        {
            // Pairs XNA and ML sounds by index like sprites(); only settings are copied here and
            // no sound data is read.
            for (int i = 0; i < GlobalMoonlit.XNA_sound_list.Count; i++)
            {
                GlobalMoonlit.XNA_sound_list[i].Id = GlobalMoonlit.ML_sound_list[i].Id;
                GlobalMoonlit.XNA_sound_list[i].filetype = GlobalMoonlit.ML_sound_list[i].filetype;
                GlobalMoonlit.XNA_sound_list[i].kind = GlobalMoonlit.ML_sound_list[i].kind;
                GlobalMoonlit.XNA_sound_list[i].pan = GlobalMoonlit.ML_sound_list[i].pan;
                GlobalMoonlit.XNA_sound_list[i].volume = GlobalMoonlit.ML_sound_list[i].volume;
            }
        }

        /// <summary>
        /// fonts
        /// </summary>
        private static void fonts()
        {
            // Copies the full font description by index. The built-in fonts are appended after
            // this loop, so they get their values directly in XNA_resources_add().
            for (int i = 0; i < GlobalMoonlit.XNA_font_list.Count; i++)
            {
                GlobalMoonlit.XNA_font_list[i].Id = GlobalMoonlit.ML_font_list[i].Id;
                GlobalMoonlit.XNA_font_list[i].font_name = GlobalMoonlit.ML_font_list[i].font_name;
                GlobalMoonlit.XNA_font_list[i].size = GlobalMoonlit.ML_font_list[i].size;
                GlobalMoonlit.XNA_font_list[i].bold = GlobalMoonlit.ML_font_list[i].bold;
                GlobalMoonlit.XNA_font_list[i].italic = GlobalMoonlit.ML_font_list[i].italic;
                GlobalMoonlit.XNA_font_list[i].range_min = GlobalMoonlit.ML_font_list[i].range_min;
                GlobalMoonlit.XNA_font_list[i].range_max = GlobalMoonlit.ML_font_list[i].range_max;
            }
        }

        /// <summary>
        /// backgrounds
        /// </summary>
        private static void backgrounds()
        {
            // Pairs backgrounds by index; width and height come from the ML entry, not from the
            // image itself.
            for (int i = 0; i < GlobalMoonlit.XNA_background_list.Count; i++)
            {
                GlobalMoonlit.XNA_background_list[i].Id = GlobalMoonlit.ML_background_list[i].Id;
                GlobalMoonlit.XNA_background_list[i].tileset = GlobalMoonlit.ML_background_list[i].tileset;
                GlobalMoonlit.XNA_background_list[i].tile_width = GlobalMoonlit.ML_background_list[i].tile_width;
                GlobalMoonlit.XNA_background_list[i].tile_height = GlobalMoonlit.ML_background_list[i].tile_height;
                GlobalMoonlit.XNA_background_list[i].tile_offset = GlobalMoonlit.ML_background_list[i].tile_offset;
                GlobalMoonlit.XNA_background_list[i].tile_sep = GlobalMoonlit.ML_background_list[i].tile_sep;
                GlobalMoonlit.XNA_background_list[i].width = GlobalMoonlit.ML_background_list[i].width;
                GlobalMoonlit.XNA_background_list[i].height = GlobalMoonlit.ML_background_list[i].height;
                // The Bitmap is copied, as the sprites' are, so making it transparent below changes
                // only the XNA copy and not the editor's image.
                GlobalMoonlit.XNA_background_list[i].image = GlobalMoonlit.ML_background_list[i].image == null ? null : new Bitmap(GlobalMoonlit.ML_background_list[i].image);

                //transparency
                try
                {
                    // Skipped when there is no image. The colour key is the pixel at column 0 and
                    // row ML height - 1, which is the bottom-left corner when that height matches
                    // the image.
                    if (GlobalMoonlit.XNA_background_list[i].image != null && GlobalMoonlit.ML_background_list[i].transparent == true)
                    {
                        // If reading the pixel or keying the colour throws, the surrounding catch
                        // swallows it and the loop moves on to the next background.
                        GlobalMoonlit.XNA_background_list[i].image.MakeTransparent(GlobalMoonlit.XNA_background_list[i].image.GetPixel(0, GlobalMoonlit.ML_background_list[i].height - 1));
                    }
                }
                catch { }
            }
        }
    }
}
