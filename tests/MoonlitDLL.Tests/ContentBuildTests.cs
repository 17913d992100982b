using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using MoonlitDLL.Converter;
using MoonlitDLL.Export.Xna.PC;
using MoonlitDLL.Export.Xna.PC.build;
using MoonlitDLL.Export_XNA_PC;
using Xunit;

namespace MoonlitDLL.Tests
{
    public class ContentBuildTests
    {
        private static string Output { get { return GlobalContent.contentBuilder.OutputDirectory; } }

        /// <summary>
        /// Loads the sample project, as the compiler does, into the content builder's output.
        /// </summary>
        private static void LoadSample()
        {
            TestProject.Reset();
            string parent = TestProject.NewFolder();
            TestProject.Write(parent, "game", false);
            Loading.Load(Path.Combine(parent, "game.mlx"), Output);
        }

        /// <summary>
        /// Opens a built file after checking its XNB header; the reader is at the object.
        /// </summary>
        private static BinaryReader OpenXnb(string file, string readerName)
        {
            BinaryReader reader = new BinaryReader(File.OpenRead(file));
            Assert.Equal("XNBw", new string(reader.ReadChars(4)));
            Assert.Equal(5, reader.ReadByte());
            reader.ReadByte();
            Assert.Equal(new FileInfo(file).Length, reader.ReadUInt32());
            Assert.Equal(1, reader.ReadByte());
            Assert.Equal(readerName, reader.ReadString());
            reader.ReadInt32();
            reader.ReadByte();
            reader.ReadByte();
            return reader;
        }

        private static Size TextureSize(string file)
        {
            using (BinaryReader reader = OpenXnb(file, "Microsoft.Xna.Framework.Content.Texture2DReader"))
            {
                reader.ReadInt32();
                return new Size(reader.ReadInt32(), reader.ReadInt32());
            }
        }

        [Fact]
        public void Build_exports_every_resource_the_built_ins_the_effects_and_the_runtime()
        {
            LoadSample();
            string include = TestProject.NewFolder();
            Directory.CreateDirectory(Path.Combine(include, "Reach", "compile"));
            File.Copy(Path.Combine(TestProject.Include, "Reach", "compile", "SpriteSheetRunTime.dll"), Path.Combine(include, "Reach", "compile", "SpriteSheetRunTime.dll"));
            foreach (string effect in new[] { "BloomCombine", "BloomExtract", "GaussianBlur" })
            {
                File.WriteAllText(Path.Combine(include, "Reach", "compile", effect + ".xnb"), effect);
            }
            Export_Settings.includeDirectory = include;
            Export_Settings.xnbDirectory = Output;
            Export_Settings.obfuscatedDirectory = TestProject.NewFolder();
            string content = Path.Combine(Export_Settings.obfuscatedDirectory, "Content");

            ML2XNA_Content.call();
            XNA_assets.build();

            Assert.Equal(new Size(16, 8), TextureSize(Path.Combine(content, "Sprites", "Player", "spr_player_sub0.xnb")));
            Assert.Equal(new Size(16, 8), TextureSize(Path.Combine(content, "Sprites", "Player", "spr_player_sub2.xnb")));
            using (BinaryReader sheet = OpenXnb(Path.Combine(content, "Sprites", "Player", "spr_player.xnb"), "SpriteSheetRuntime.SpriteSheetReader"))
            {
                Assert.Equal(3, sheet.ReadInt32());
            }
            // A sprite without frames gets one blank frame.
            Assert.Equal(new Size(32, 32), TextureSize(Path.Combine(content, "Sprites", "spr_wall_sub0.xnb")));
            using (BinaryReader sheet = OpenXnb(Path.Combine(content, "Sprites", "spr_wall.xnb"), "SpriteSheetRuntime.SpriteSheetReader"))
            {
                Assert.Equal(1, sheet.ReadInt32());
            }
            Assert.Equal(new Size(20, 10), TextureSize(Path.Combine(content, "Backgrounds", "bg_sky_image.xnb")));
            using (BinaryReader sheet = OpenXnb(Path.Combine(content, "Backgrounds", "bg_sky.xnb"), "SpriteSheetRuntime.SpriteSheetReader"))
            {
                Assert.Equal(1, sheet.ReadInt32());
            }
            using (BinaryReader font = OpenXnb(Path.Combine(content, "Fonts", "fnt_score.xnb"), "Microsoft.Xna.Framework.Content.SpriteFontReader"))
            {
                Assert.Equal("Verdana 14 2 Bold, Italic 48 57", font.ReadString() + " " + font.ReadSingle() + " " + font.ReadSingle() + " " + font.ReadString() + " " + font.ReadInt32() + " " + font.ReadInt32());
            }
            using (BinaryReader sound = OpenXnb(Path.Combine(content, "Sounds", "snd_jump.xnb"), "Microsoft.Xna.Framework.Content.SoundEffectReader"))
            {
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, sound.ReadBytes(sound.ReadInt32()));
            }
            using (BinaryReader song = OpenXnb(Path.Combine(content, "Sounds", "snd_music.xnb"), "Microsoft.Xna.Framework.Content.SongReader"))
            {
                Assert.Equal(new byte[] { 5, 6, 7 }, song.ReadBytes(song.ReadInt32()));
            }
            Assert.Equal(new Size(512, 512), TextureSize(Path.Combine(content, "Sprites", "XNA", "XNA_smoke1_sub0.xnb")));
            Assert.Equal(new Size(1, 1), TextureSize(Path.Combine(content, "Sprites", "XNA", "XNA_blank_sub0.xnb")));
            Assert.True(File.Exists(Path.Combine(content, "Sprites", "XNA", "XNA_explosion1.xnb")));
            Assert.True(File.Exists(Path.Combine(content, "Fonts", "XNA", "XNA_LoadingScreenFont.xnb")));
            Assert.Equal("GaussianBlur", File.ReadAllText(Path.Combine(content, "Effects", "GaussianBlur.xnb")));
            Assert.True(File.Exists(Path.Combine(content, "Effects", "BloomCombine.xnb")));
            Assert.True(File.Exists(Path.Combine(content, "Effects", "BloomExtract.xnb")));
            Assert.True(File.Exists(Path.Combine(Export_Settings.obfuscatedDirectory, "SpriteSheetRuntime.dll")));
            // The images and descriptions written for the builds are removed again.
            Assert.DoesNotContain(Directory.GetFiles(Output), f => !f.EndsWith(".xnb") && !f.EndsWith(".wav") && !f.EndsWith(".mp3") && !f.EndsWith(".ico"));
        }

        [Fact]
        public void Short_names_build_the_sheets_from_the_frames_saved_under_the_resource_names()
        {
            LoadSample();
            Game_Settings.Short_Names = true;
            Export_Settings.includeDirectory = TestProject.Include;
            Export_Settings.xnbDirectory = Output;
            Export_Settings.obfuscatedDirectory = TestProject.NewFolder();
            string content = Path.Combine(Export_Settings.obfuscatedDirectory, "Content");

            ML2XNA_Content.call();
            XNA_assets.build();
            Game_Settings.Short_Names = false;

            using (BinaryReader sheet = OpenXnb(Path.Combine(content, "Sprites", "spr_player.xnb"), "SpriteSheetRuntime.SpriteSheetReader"))
            {
                Assert.Equal(3, sheet.ReadInt32());
            }
            Assert.True(File.Exists(Path.Combine(content, "Sprites", "spr_wall.xnb")));
            Assert.True(File.Exists(Path.Combine(content, "Backgrounds", "bg_sky.xnb")));
            Assert.True(File.Exists(Path.Combine(content, "Sprites", "XNA", "XNA_smoke1.xnb")));
        }

        [Fact]
        public void A_rebuild_into_the_same_folder_shows_each_exporter_failure()
        {
            LoadSample();
            Export_Settings.includeDirectory = TestProject.Include;
            Export_Settings.xnbDirectory = Output;
            Export_Settings.obfuscatedDirectory = TestProject.NewFolder();
            ML2XNA_Content.call();
            Assert.Empty(TestProject.Boxes(XNA_assets.build));

            // Each exporter's first copy meets the file that the first build left there.
            Assert.Equal(new[] { "Error", "Error", "Error", "Error" }, TestProject.Boxes(XNA_assets.build));
        }

        [Fact]
        public void Transparent_placeholders_build_whatever_height_is_declared()
        {
            LoadSample();
            Export_Settings.includeDirectory = TestProject.Include;
            Export_Settings.xnbDirectory = Output;
            ML2XNA_Content.call();
            XNA_sprite wall = GlobalMoonlit.XNA_sprite_list[1];
            wall.transparent = true;
            wall.height = 40;
            XNA_background sky = GlobalMoonlit.XNA_background_list[0];
            sky.image = null;
            sky.transparent = true;
            sky.height = 40;

            Assert.Empty(TestProject.Boxes(() => { sprite_resource.exportCompiledFile(false); background_resource.exportCompiledFile(false); }));

            Assert.Equal(new Size(32, 32), TextureSize(Path.Combine(Output, "spr_wall_sub0.xnb")));
            Assert.True(File.Exists(Path.Combine(Output, "XNA_blank.xnb")));
            Assert.Equal(new Size(32, 32), TextureSize(Path.Combine(Output, "bg_sky_image.xnb")));
        }

        [Fact]
        public void Build_writes_nothing_once_aborted()
        {
            LoadSample();
            Export_Settings.includeDirectory = TestProject.Include;
            Export_Settings.xnbDirectory = Output;
            Export_Settings.obfuscatedDirectory = TestProject.NewFolder();
            ML2XNA_Content.call();

            GlobalMoonlit.compileAborted_thread2 = true;
            XNA_assets.build();
            GlobalMoonlit.compileAborted_thread2 = false;

            Assert.Empty(Directory.GetFileSystemEntries(Export_Settings.obfuscatedDirectory));
            Assert.Empty(Directory.GetFiles(Output, "*.xnb"));
        }

        [Fact]
        public void Build_missing_builds_only_what_the_output_lacks()
        {
            LoadSample();

            XNA_assets.buildMissing();

            foreach (string name in new[] { "spr_player_sub0", "spr_player_sub2", "spr_player", "spr_wall_sub0", "bg_sky_image", "bg_sky", "fnt_score", "snd_jump", "snd_music", "XNA_smoke3", "XNA_DefaultGameFont" })
            {
                Assert.True(File.Exists(Path.Combine(Output, name + ".xnb")), name);
            }
            File.WriteAllText(Path.Combine(Output, "spr_player_sub0.xnb"), "kept");
            File.Delete(Path.Combine(Output, "bg_sky.xnb"));

            XNA_assets.buildMissing();

            Assert.Equal("kept", File.ReadAllText(Path.Combine(Output, "spr_player_sub0.xnb")));
            Assert.True(File.Exists(Path.Combine(Output, "bg_sky.xnb")));
        }

        [Fact]
        public void Raw_export_writes_the_project_content()
        {
            LoadSample();
            ML2XNA_Content.call();
            Export_Settings.outputProjectDirectory = TestProject.NewFolder();
            string content = Path.Combine(Export_Settings.outputProjectDirectory, "Content");
            foreach (string folder in new[] { "Sprites/Player", "Sprites/XNA", "Backgrounds", "Fonts/XNA", "Effects", "Sounds" })
            {
                Directory.CreateDirectory(Path.Combine(content, folder));
            }

            sprite_resource.exportRawFile();
            background_resource.exportRawFile();
            font_resource.exportRawFile();
            BloomCombine.exportRawFile();
            BloomExtract.exportRawFile();
            GaussianBlur.exportRawFile();
            Advanced3DAudio.exportRawFile();

            string sheet = File.ReadAllText(Path.Combine(content, "Sprites", "Player", "spr_player.xml"));
            Assert.Contains("<Item>Sprites\\\\Player\\\\spr_player_sub2.png</Item>", sheet);
            using (Bitmap frame = new Bitmap(Path.Combine(content, "Sprites", "Player", "spr_player_sub0.png")))
            {
                Assert.Equal(Color.Red.ToArgb(), frame.GetPixel(3, 3).ToArgb());
                Assert.Equal(0, frame.GetPixel(0, 7).A);
            }
            Assert.Contains("spr_wall_sub0.png</Item><!--There were no subimages", File.ReadAllText(Path.Combine(content, "Sprites", "spr_wall.xml")));
            Assert.True(File.Exists(Path.Combine(content, "Sprites", "spr_wall_sub0.png")));
            Assert.True(File.Exists(Path.Combine(content, "Sprites", "XNA", "XNA_smoke2_sub0.png")));
            Assert.Contains("<Item>Backgrounds\\\\bg_sky_image.png</Item>", File.ReadAllText(Path.Combine(content, "Backgrounds", "bg_sky.xml")));
            using (Bitmap image = new Bitmap(Path.Combine(content, "Backgrounds", "bg_sky_image.png")))
            {
                Assert.Equal(new Size(20, 10), image.Size);
            }
            string font = File.ReadAllText(Path.Combine(content, "Fonts", "fnt_score.SPRITEFONT"));
            Assert.Contains("<FontName>Verdana</FontName>", font);
            Assert.Contains("<Style>Bold, Italic</Style>", font);
            Assert.Contains("<Start>&#48;</Start>", font);
            Assert.Contains("<Style>Italic</Style>", File.ReadAllText(Path.Combine(content, "Fonts", "XNA", "XNA_LoadingScreenFont.SPRITEFONT")));
            Assert.Contains("<Style>Regular</Style>", File.ReadAllText(Path.Combine(content, "Fonts", "XNA", "XNA_DefaultGameFont.SPRITEFONT")));
            foreach (string effect in new[] { "BloomCombine", "BloomExtract", "GaussianBlur" })
            {
                Assert.Contains("technique " + effect, File.ReadAllText(Path.Combine(content, "Effects", effect + ".fx")));
            }
            Assert.True(File.Exists(Path.Combine(content, "Sounds", "Advanced3DAudio.xap")));
        }

        [Fact]
        public void Clearing_the_compiled_cache_deletes_built_files_and_drops_textures()
        {
            LoadSample();
            File.WriteAllText(Path.Combine(Output, "a.xnb"), "built");
            Function.get_sprite("spr_player").texture2D = new Texture2D(null, 1, 1);
            Function.get_background("bg_sky").texture2D = new Texture2D(null, 1, 1);

            Function.clearCompiledCache();

            Assert.Empty(Directory.GetFiles(Output, "*.xnb"));
            Assert.True(File.Exists(Path.Combine(Output, "snd_jump.wav")));
            Assert.Null(Function.get_sprite("spr_player").texture2D);
            Assert.Null(Function.get_background("bg_sky").texture2D);
        }

        [Fact]
        public void Erase_resets_to_a_blank_project_and_load_not_client_erases_first()
        {
            LoadSample();
            string projectId = GlobalMoonlit.Project_ID;
            GlobalMoonlit.Last_Tile_Index = 5;
            Game_Settings.Display_Cursor = false;

            NewProjectGeneral.erase_call();

            Assert.Empty(GlobalMoonlit.ML_sprite_list);
            Assert.Empty(GlobalMoonlit.ML_room_list);
            Assert.Equal(0, GlobalMoonlit.Last_Object_Index);
            Assert.Equal(100000, GlobalMoonlit.Last_Instance_Index);
            Assert.Equal(10000000, GlobalMoonlit.Last_Tile_Index);
            Assert.NotEqual(projectId, GlobalMoonlit.Project_ID);
            Assert.Equal("Title", GlobalMoonlit.assembly_title);
            Assert.Equal("Copyright ©  " + DateTime.Now.Year, GlobalMoonlit.assembly_copyright);
            Assert.True(Game_Settings.Display_Cursor);
            Assert.Empty(ML_global.mll_code);
            Assert.Empty(ML_storage.declare_mll_code);
            Assert.Equal(new Size(32, 32), Game_Settings.GameIcon.Size);
            Assert.Equal(new Size(64, 64), Game_Settings.GameThumbnail.Size);
            Assert.Equal(new[] { "Game.ico" }, Directory.GetFiles(Output).Select(Path.GetFileName));

            GlobalMoonlit.ML_sprite_list.Add(new ML_sprite { name = "left_over" });
            string parent = TestProject.NewFolder();
            TestProject.Write(parent, "game", false);
            Loading.LoadNotClient(Path.Combine(parent, "game.mlx"), Output);

            Assert.Equal(new[] { "spr_player", "spr_wall" }, GlobalMoonlit.ML_sprite_list.Select(s => s.name));
            Assert.Equal(new[] { "int score;" }, ML_global.mll_code);
        }

        [Fact]
        public void A_failed_content_build_returns_its_errors()
        {
            TestProject.Reset();
            string image = Path.Combine(Output, "a.PNG");
            TestProject.Image(2, 2, Color.Red).Save(image);

            GlobalContent.contentBuilder.Clear();
            GlobalContent.contentBuilder.Add(Path.Combine(Output, "missing.PNG"), "missing.PNG", null, "TextureProcessor");
            GlobalContent.contentBuilder.Add(image, "a.PNG", null, "NoSuchProcessor");
            string errors = GlobalContent.contentBuilder.Build();

            Assert.Equal(2, errors.Split('\n').Length);
            Assert.Contains("missing.PNG", errors);
            Assert.Contains("NoSuchProcessor", errors);
            Assert.False(File.Exists(Path.Combine(Output, "a.PNG.xnb")));

            GlobalContent.contentBuilder.Clear();
            GlobalContent.contentBuilder.Add(Path.Combine(Output, "A.png"), "a.PNG", null, "TextureProcessor");
            Assert.Equal("", GlobalContent.contentBuilder.Build());
            Assert.Equal(new Size(2, 2), TextureSize(Path.Combine(Output, "a.PNG.xnb")));
        }
    }
}
