/*
 * Loads the sample project from TestProject in each form the loader accepts and checks what lands
 * in GlobalMoonlit, the resource lists, Game_Settings and the output folder. Every test resets the
 * statics and writes a fresh project into its own temporary folder. Some tests then damage or
 * rewrite one file before calling Loading.Load with the project path and an output folder. The
 * expected values are traced from the XML in TestProject.Write, so a change there must be matched
 * here.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace MoonlitDLL.Tests
{
    public class LoadingTests
    {
        [Fact]
        public void Mld_fills_every_list_copies_built_files_and_removes_the_unpacked_folder()
        {
            TestProject.Reset();
            string parent = TestProject.NewFolder();
            TestProject.Write(parent, "game", true);
            string file = TestProject.Zip(parent, "game", "game.mld");
            string output = TestProject.NewFolder();

            // The .mld archive is expected to be unpacked into output and read. Its built and
            // sound files are then copied out flat, and the unpacked game folder is removed.
            Loading.Load(file, output);

            Assert.Equal(new[] { "Sprites", "Sprites\\Player" }, GlobalMoonlit.treeViewPath_list.Select(p => p.path));
            // Ten items: two sprites, two sounds, one background, one font, one script, two
            // objects and one room. The two groups go into treeViewPath_list instead.
            Assert.Equal(10, GlobalMoonlit.treeViewItem_list.Count);
            // node_index is the Index attribute from Treeview.xml, which is 2 for spr_player.
            Assert.Equal("sprites spr_player Sprites\\Player 2", string.Join(" ", new[] { GlobalMoonlit.treeViewItem_list[0] }.Select(i => i.type + " " + i.name + " " + i.path + " " + i.node_index)));
            Assert.Equal("rooms", GlobalMoonlit.treeViewItem_list[9].type);

            Assert.Equal("p-guid", GlobalMoonlit.Project_ID);
            Assert.Equal("Jumper", GlobalMoonlit.assembly_title);
            // Last_Object_Index comes from Last_Object_ID, 12.
            Assert.Equal(12, GlobalMoonlit.Last_Object_Index);
            Assert.True(Game_Settings.Start_Fullscreen);
            Assert.False(Game_Settings.Display_Cursor);
            Assert.Equal(new Size(6, 4), Game_Settings.GameThumbnail.Size);
            Assert.Equal(new[] { "int score;" }, ML_global.mll_code);
            Assert.Equal(new[] { "int best;" }, ML_storage.declare_mll_code);
            Assert.Equal(new[] { "save(best);" }, ML_storage.save_mll_code);
            Assert.Equal(new[] { "best = load();" }, ML_storage.load_mll_code);

            ML_sprite player = Function.get_sprite("spr_player");
            Assert.Equal(3, player.Id);
            Assert.Equal("Sprites\\Player", player.path);
            // The MANUAL radio value is stored as 2, and bounding_box.Z holds Right, 14.
            Assert.Equal(2, player.bounding_box_radio);
            Assert.Equal(14, player.bounding_box.Z);
            Assert.Equal(4, player.origin.Y);
            Assert.True(player.perpixel && player.transparent);
            // The XML declares three frames, although only two PNG files exist.
            Assert.Equal(3, player.subimages_list.Count);
            Assert.Equal(Color.Red.ToArgb(), player.subimages_list[0].GetPixel(5, 0).ToArgb());
            Assert.Equal(Color.Lime.ToArgb(), player.subimages_list[1].GetPixel(5, 0).ToArgb());
            // A frame without its image is a blank one of the sprite's size.
            Assert.Equal(new Size(16, 8), player.subimages_list[2].Size);
            Assert.Empty(Function.get_sprite("spr_wall").subimages_list);
            // texture2D stays null because Reset chose the Compiler host.
            Assert.Null(player.texture2D);

            ML_sound jump = GlobalMoonlit.ML_sound_list[0];
            Assert.Equal(".wav", jump.filetype);
            Assert.Equal(0.5, jump.volume);
            Assert.Equal(-0.25, jump.pan);
            Assert.Equal("Background", GlobalMoonlit.ML_sound_list[1].kind);

            ML_background sky = Function.get_background("bg_sky");
            Assert.Equal(new Size(20, 10), sky.image.Size);
            Assert.True(sky.tileset);
            Assert.Equal(5, sky.tile_height);
            Assert.Equal(2, sky.tile_offset.Y);
            Assert.Equal(3, sky.tile_sep.X);

            ML_font font = GlobalMoonlit.ML_font_list[0];
            Assert.Equal("Verdana 14 True True 48 57", font.font_name + " " + font.size + " " + font.bold + " " + font.italic + " " + font.range_min + " " + font.range_max);
            Assert.Equal(new[] { "x += 1;", "y += 1;" }, GlobalMoonlit.ML_script_list[0].code);

            ML_object obj = Function.get_object("obj_player");
            // Parent 11, mask 5 and sprite 3 keep the ids written in the file; loading does not
            // renumber them.
            Assert.Equal("-5 True True True 11 5 3", obj.depth + " " + obj.persistent + " " + obj.solid + " " + obj.visible + " " + obj.parent_id + " " + obj.mask_id + " " + obj.sprite_id);
            ML_object_event create = obj.events_list[0];
            // The Index attribute chooses the action's class. The casts below show that index 2 is
            // a comment, 5 an expression test, 7 code, 8 a repeat and 9 a preliminary check.
            Assert.Equal(Enumerable.Range(0, 11), create.Actions.Select(a => a.action_index));
            Assert.Equal(Enumerable.Range(1, 11), create.Actions.Select(a => a.action_id));
            Assert.Equal(new[] { "a note" }, ((ML_object_action_Comment)create.Actions[2]).comment);
            Assert.Equal("x > 3", ((ML_object_action_ExpressionTrue)create.Actions[5]).expression);
            Assert.True(((ML_object_action_ExpressionTrue)create.Actions[5]).NOT);
            Assert.Equal(new[] { "speed = 3;", "dir = 90;" }, ((ML_object_action_PieceOfCode)create.Actions[7]).code);
            Assert.Equal(4, ((ML_object_action_Repeat)create.Actions[8]).times);
            ML_object_action_PreliminaryCheck check = (ML_object_action_PreliminaryCheck)create.Actions[9];
            Assert.Equal(new[] { "check();" }, check.code);
            // The three step fields are read from the action's attributes, not from its code
            // lines.
            Assert.Equal("2 fixed 1", check.checkSteps + " " + check.startStepType + " " + check.fixedStartStep);
            // Without ids, the event and its action take the object's next ones.
            Assert.Equal(4, obj.events_list[1].event_id);
            Assert.Equal(11, obj.events_list[1].collision_id);

            ML_room room = Function.get_room("rm_start");
            // background_color.Z holds the blue component, 3. The Draw attribute, false, becomes
            // draw_background_color.
            Assert.Equal("Start 800 600 8 4 30 True True False 3", room.caption + " " + room.room_width + " " + room.room_height + " " + room.snap_X + " " + room.snap_Y + " " + room.speed + " " + room.isometric + " " + room.persistent + " " + room.draw_background_color + " " + room.background_color.Z);
            Assert.Equal(new[] { "init();" }, room.code);
            ML_room_background background = room.background_list[0];
            // position.Y 6 comes from Y, and speed.Y 2 comes from the Vertical attribute.
            Assert.Equal("8 True True 6 2 True False True", background.background_id + " " + background.visible + " " + background.foreground + " " + background.position.Y + " " + background.speed.Y + " " + background.stretch + " " + background.tile_horizontal + " " + background.tile_vertical);
            Assert.True(room.views_enabled);
            // The view written with Index 1 lands at list position 1.
            ML_room_view view = room.view_list[1];
            // view.Y 2 is taken from ViewInRoom, and port.X 3 from PortOnScreen.
            Assert.Equal("True 12 10 11 3 2 320 3 640", view.visible + " " + view.object_id + " " + view.border_horizontal + " " + view.border_vertical + " " + view.speed.Y + " " + view.view.Y + " " + view.view_width + " " + view.port.X + " " + view.port_width);
            ML_room_instance instance = room.instance_list.Single();
            Assert.Equal("100001 12 32 48 hp = 3;", instance.id + " " + instance.object_id + " " + instance.position.X + " " + instance.position.Y + " " + instance.code.Single());
            ML_room_tile tile = room.tile_list.Single();
            // background_position comes from the Position nested in Background (4,5); position
            // comes from the outer one (64,72).
            Assert.Equal("10000001 100 8 4 5 64 72 16 12", tile.id + " " + tile.depth + " " + tile.background_id + " " + tile.background_position.X + " " + tile.background_position.Y + " " + tile.position.X + " " + tile.position.Y + " " + tile.width + " " + tile.height);

            // Each file is expected directly in output, not in a subfolder.
            foreach (string copied in new[] { "Game.ico", "spr_player_sub0.xnb", "spr_player.xnb", "bg_sky_image.xnb", "bg_sky.xnb", "snd_jump.wav", "snd_music.mp3" })
            {
                Assert.True(File.Exists(Path.Combine(output, copied)), copied);
            }
            Assert.False(Directory.Exists(Path.Combine(output, "game")));
        }

        [Theory]
        [InlineData(".mls")]
        [InlineData(".mlx")]
        public void Mls_and_mlx_load_the_same_project(string extension)
        {
            TestProject.Reset();
            string parent = TestProject.NewFolder();
            TestProject.Write(parent, "game", false);
            // An .mls file is zipped. An .mlx is a path beside the unzipped folder, and no file
            // exists at that path.
            string file = extension == ".mlx" ? Path.Combine(parent, "game.mlx") : TestProject.Zip(parent, "game", "game" + extension);

            Loading.Load(file, TestProject.NewFolder());

            Assert.Equal(new[] { "spr_player", "spr_wall" }, GlobalMoonlit.ML_sprite_list.Select(s => s.name));
            Assert.Equal(2, GlobalMoonlit.ML_object_list.Count);
            Assert.Single(GlobalMoonlit.ML_room_list);
            Assert.Equal("Jumper", GlobalMoonlit.assembly_title);
        }

        [Fact]
        public void Mlc_loads_the_single_folder_of_another_name()
        {
            TestProject.Reset();
            string parent = TestProject.NewFolder();
            TestProject.Write(parent, "renamed", false);
            string file = TestProject.Zip(parent, "renamed", "game.mlc");
            string output = TestProject.NewFolder();

            Loading.Load(file, output);

            // fileName comes from the folder inside the archive, not from the archive's own name
            // game.mlc.
            Assert.Equal("renamed", Loading.fileName);
            Assert.Equal(2, GlobalMoonlit.ML_sprite_list.Count);
            // No unpacked folder is left behind in output.
            Assert.Empty(Directory.GetDirectories(output));
        }

        [Fact]
        public void A_frame_that_does_not_decode_loads_blank_and_the_later_frames_still_load()
        {
            TestProject.Reset();
            string parent = TestProject.NewFolder();
            string root = TestProject.Write(parent, "game", false);
            string frame = Path.Combine(root, "Sprites/Player/spr_player_sub0.PNG");
            // The first frame becomes text that no image decoder accepts.
            File.WriteAllText(frame, "not an image");

            Loading.Load(Path.Combine(parent, "game.mlx"), TestProject.NewFolder());

            ML_sprite player = Function.get_sprite("spr_player");
            Assert.Equal(3, player.subimages_list.Count);
            // The undecodable frame becomes a blank of the sprite's 16 by 8 size.
            Assert.Equal(new Size(16, 8), player.subimages_list[0].Size);
            Assert.Equal(Color.Lime.ToArgb(), player.subimages_list[1].GetPixel(5, 0).ToArgb());
            // The frame's file was closed again.
            File.WriteAllText(frame, "replaced");
        }

        [Fact]
        public void Unknown_extension_loads_nothing()
        {
            TestProject.Reset();
            string parent = TestProject.NewFolder();
            TestProject.Write(parent, "game", false);

            // .zip is not a project extension. Load is expected to return without throwing and
            // leave every list empty.
            Loading.Load(Path.Combine(parent, "game.zip"), TestProject.NewFolder());

            Assert.Empty(GlobalMoonlit.ML_sprite_list);
            Assert.Empty(GlobalMoonlit.ML_object_list);
        }

        [Fact]
        public void A_collision_event_without_its_collision_actions_gets_them_and_one_with_them_keeps_its_own()
        {
            TestProject.Reset();
            string parent = TestProject.NewFolder();
            string root = TestProject.Write(parent, "game", false);
            // obj_parent is rewritten with a collision event whose actions already begin with
            // index 9 and carry ids, and with Last_Action_ID 5.
            File.WriteAllText(Path.Combine(root, "Objects/obj_parent.xml"), @"<Object ID=""11"" Name=""obj_parent""><Last_Action_ID>5</Last_Action_ID>
 <Event Event_ID=""1"" Type=""Collision"" Name=""obj_player"" Collision_ID=""12""><Action Index=""9"" Action_ID=""1""/><Action Index=""4"" Action_ID=""2""/></Event></Object>");

            Loading.Load(Path.Combine(parent, "game.mlx"), TestProject.NewFolder());

            ML_object_event repaired = Function.get_object("obj_player").events_list[1];
            // obj_player's action without an id takes 21, which is Last_Action_ID 20 plus one. The
            // wrapper then adds ids 22 to 25 before it (indices 9, 6, 10, 6) and 26 and 27 after
            // it (indices 1, 1).
            Assert.Equal(new[] { 9, 6, 10, 6, 4, 1, 1 }, repaired.Actions.Select(a => a.action_index));
            Assert.Equal(new[] { 22, 23, 24, 25, 21, 26, 27 }, repaired.Actions.Select(a => a.action_id));
            // obj_parent's event keeps its own two actions in their written order.
            Assert.Equal(new[] { 9, 4 }, Function.get_object("obj_parent").events_list[0].Actions.Select(a => a.action_index));
        }
    }
}
