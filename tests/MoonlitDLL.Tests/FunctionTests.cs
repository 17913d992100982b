/*
 * Exercises the project-wide operations of Function and the ML-to-XNA converter on one sample
 * project. Each test first calls LoadSample, which resets the library's static lists and fills
 * them again from a freshly written folder. The test then changes that state, runs one operation
 * and checks the lists in GlobalMoonlit. Defrag renumbers ids, and cleanup only clears references
 * to removed resources. ML2XNA_Content.call builds XNA copies whose file names follow
 * Game_Settings.Short_Names at the moment they are read.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using MoonlitDLL.Converter;
using Xunit;

namespace MoonlitDLL.Tests
{
    public class FunctionTests
    {
        /// <summary>
        /// Needed before every test, because every list lives in statics. No game.mlx file is ever
        /// written: the loader is handed that path while the project sits in the game folder beside
        /// it.
        /// </summary>
        private static void LoadSample()
        {
            TestProject.Reset();
            string parent = TestProject.NewFolder();
            TestProject.Write(parent, "game", false);
            Loading.Load(Path.Combine(parent, "game.mlx"), TestProject.NewFolder());
        }

        [Fact]
        public void Defrag_renumbers_every_list_and_keeps_each_reference_by_name()
        {
            LoadSample();
            ML_room room = Function.get_room("rm_start");
            // No object has id 99. Defrag is expected to set this instance's object_id to -1, as
            // the last instance check shows.
            room.instance_list.Add(new ML_room_instance { object_id = 99 });

            // Traced on the sample: sprite ids 3 and 5 become 0 and 1, sound ids 6 and 7 become 0
            // and 1, and room 13 becomes 0. obj_parent (11) and obj_player (12) become 0 and 1,
            // and the fields checked below are expected to hold the new ids.
            Function.defrag_ML_Resource_IDs();

            Assert.Equal(new[] { 0, 1 }, GlobalMoonlit.ML_sprite_list.Select(s => s.Id));
            Assert.Equal(new[] { 0, 1 }, GlobalMoonlit.ML_sound_list.Select(s => s.Id));
            Assert.Equal(0, GlobalMoonlit.ML_room_list[0].Id);
            ML_object player = Function.get_object("obj_player");
            Assert.Equal(1, player.Id);
            Assert.Equal("spr_player", Function.get_sprite(player.sprite_id).name);
            Assert.Equal("spr_wall", Function.get_sprite(player.mask_id).name);
            Assert.Equal("obj_parent", Function.get_object(player.parent_id).name);
            // The collision event named obj_parent by its old id 11, so after defrag it reads 0.
            Assert.Equal(0, player.events_list[1].collision_id);
            Assert.Equal(1, room.instance_list[0].object_id);
            Assert.Equal(-1, room.instance_list[1].object_id);
            Assert.Equal("bg_sky", Function.get_background(room.tile_list[0].background_id).name);
            Assert.Equal(0, room.background_list[0].background_id);
            // The room's second background slot never got an id in the XML, so it stays -1 rather
            // than being mapped.
            Assert.Equal(-1, room.background_list[1].background_id);
            Assert.Equal(1, room.view_list[1].object_id);
            // get_parentTree returns the names up the parent chain. obj_parent has no parent, so
            // its list is empty.
            Assert.Equal(new List<string> { "obj_parent" }, Function.get_parentTree(player.Id));
            Assert.Empty(Function.get_parentTree(Function.get_object("obj_parent").Id));
        }

        [Fact]
        public void Cleanup_resets_only_dangling_ids()
        {
            LoadSample();
            GlobalMoonlit.ML_sprite_list.Remove(Function.get_sprite("spr_wall"));
            GlobalMoonlit.ML_background_list.Clear();
            GlobalMoonlit.ML_object_list.Remove(Function.get_object("obj_parent"));

            // Ids are not renumbered here: only fields that name a resource no longer in its list
            // are set to -1.
            Function.cleanup_ML_Resource_IDs();

            ML_object player = Function.get_object("obj_player");
            // spr_player still exists, so its old id 3 is kept. mask_id held spr_wall's 5, which
            // now dangles.
            Assert.Equal(3, player.sprite_id);
            Assert.Equal(-1, player.mask_id);
            Assert.Equal(-1, player.parent_id);
            ML_room room = Function.get_room("rm_start");
            // The background list was cleared, so both the room background and the tile lose their
            // id 8.
            Assert.Equal(-1, room.background_list[0].background_id);
            Assert.Equal(-1, room.tile_list[0].background_id);
            // obj_player is still present, so its old id 12 survives in both the instance and the
            // view.
            Assert.Equal(12, room.instance_list[0].object_id);
            Assert.Equal(12, room.view_list[1].object_id);
        }

        [Fact]
        public void Converter_fills_the_xna_lists_with_copies_and_appends_the_built_ins()
        {
            LoadSample();
            ML_sprite player = Function.get_sprite("spr_player");
            Function.get_background("bg_sky").transparent = true;

            // Called twice on purpose. The second call rebuilds the lists instead of appending, so
            // seven sprites remain, not fourteen.
            Assert.True(ML2XNA_Content.call());
            Assert.True(ML2XNA_Content.call());

            // User sprites keep their list order, and five built-ins follow them; all seven are
            // numbered 0 to 6.
            Assert.Equal(new[] { "spr_player", "spr_wall", "XNA_blank", "XNA_smoke1", "XNA_smoke2", "XNA_smoke3", "XNA_explosion1" }, GlobalMoonlit.XNA_sprite_list.Select(s => s.name));
            Assert.Equal(Enumerable.Range(0, 7), GlobalMoonlit.XNA_sprite_list.Select(s => s.Id));
            XNA_sprite sprite = GlobalMoonlit.XNA_sprite_list[0];
            // Traced from the sprite XML: width 16, height 8 and origin X 8. image_number 3 counts
            // the blank third frame as well.
            Assert.Equal("16 8 8 3 True", sprite.width + " " + sprite.height + " " + sprite.origin.X + " " + sprite.image_number + " " + sprite.perpixel);
            // Each frame is a separate bitmap, so keying out the transparent colour alters only
            // the copy.
            Assert.NotSame(player.subimages_list[0], sprite.subimages_list[0]);
            // The bottom left colour becomes transparent in the copy, and only there.
            Assert.Equal(0, sprite.subimages_list[0].GetPixel(0, 7).A);
            Assert.Equal(Color.Red.ToArgb(), sprite.subimages_list[0].GetPixel(5, 0).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), player.subimages_list[0].GetPixel(0, 7).ToArgb());
            Assert.Equal(Color.White.ToArgb(), GlobalMoonlit.XNA_sprite_list[2].subimages_list[0].GetPixel(0, 0).ToArgb());

            Assert.Equal(new[] { ".wav", ".mp3" }, GlobalMoonlit.XNA_sound_list.Select(s => s.filetype));
            Assert.Equal(0.5, GlobalMoonlit.XNA_sound_list[0].volume);
            Assert.Equal(new[] { "fnt_score", "XNA_LoadingScreenFont", "XNA_DefaultGameFont" }, GlobalMoonlit.XNA_font_list.Select(f => f.name));
            Assert.Equal(new[] { 0, 1, 2 }, GlobalMoonlit.XNA_font_list.Select(f => f.Id));
            Assert.Equal("Verdana 14 48", GlobalMoonlit.XNA_font_list[0].font_name + " " + GlobalMoonlit.XNA_font_list[0].size + " " + GlobalMoonlit.XNA_font_list[0].range_min);
            XNA_background sky = GlobalMoonlit.XNA_background_list.Single();
            // Worked: id 0, tileset from the tile attribute, tile size 4 by 5, offset X 1 and
            // image width 20.
            Assert.Equal("0 True 4 5 1 20", sky.Id + " " + sky.tileset + " " + sky.tile_width + " " + sky.tile_height + " " + sky.tile_offset.X + " " + sky.width);
            // A transparent background is keyed in the copy too, never in the editor's image.
            Assert.Equal(0, sky.image.GetPixel(3, 3).A);
            Assert.Equal(Color.Blue.ToArgb(), Function.get_background("bg_sky").image.GetPixel(3, 3).ToArgb());

            // With the abort flag set, call returns false. The flag is cleared again because later
            // tests share it.
            GlobalMoonlit.compileAborted_thread2 = true;
            Assert.False(ML2XNA_Content.call());
            GlobalMoonlit.compileAborted_thread2 = false;
        }

        [Fact]
        public void Short_names_put_user_resources_under_their_kind_and_keep_the_built_ins()
        {
            LoadSample();
            ML2XNA_Content.call();
            // Short_Names is set after conversion, and the last check sees the long form once the
            // flag is back. FilePath and FileName therefore read the setting each time they are
            // accessed.
            Game_Settings.Short_Names = true;

            // A short name is the kind's folder plus the kind and list position, so sprite 0 is
            // sprite0 and the sound at index 1 is sound1. Built-ins keep their own names in an XNA
            // subfolder.
            Assert.Equal("Sprites sprite0", GlobalMoonlit.XNA_sprite_list[0].FilePath + " " + GlobalMoonlit.XNA_sprite_list[0].FileName);
            Assert.Equal("Sprites\\XNA XNA_blank", GlobalMoonlit.XNA_sprite_list[2].FilePath + " " + GlobalMoonlit.XNA_sprite_list[2].FileName);
            Assert.Equal("Backgrounds background0", GlobalMoonlit.XNA_background_list[0].FilePath + " " + GlobalMoonlit.XNA_background_list[0].FileName);
            Assert.Equal("Fonts font0", GlobalMoonlit.XNA_font_list[0].FilePath + " " + GlobalMoonlit.XNA_font_list[0].FileName);
            Assert.Equal("Fonts\\XNA XNA_DefaultGameFont", GlobalMoonlit.XNA_font_list[2].FilePath + " " + GlobalMoonlit.XNA_font_list[2].FileName);
            Assert.Equal("Sounds sound1", GlobalMoonlit.XNA_sound_list[1].FilePath + " " + GlobalMoonlit.XNA_sound_list[1].FileName);
            Game_Settings.Short_Names = false;
            Assert.Equal("Sprites\\Player spr_player", GlobalMoonlit.XNA_sprite_list[0].FilePath + " " + GlobalMoonlit.XNA_sprite_list[0].FileName);
        }
    }
}
