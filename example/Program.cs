// The library's example host: it does the editor's part of starting up, loads a project and
// builds its game content.
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MoonlitDLL;
using MoonlitDLL.Converter;
using MoonlitDLL.Export.Xna.PC;
using MoonlitDLL.Export_XNA_PC;
using WinFormsContentLoading;

namespace Example
{
    /// <summary>
    /// Draws the editor's placeholder texture.
    /// </summary>
    class NoSpriteControl : GraphicsDeviceControl
    {
        /// <summary>
        /// Created in Initialize, so it exists only once the control has a graphics device.
        /// </summary>
        SpriteBatch spriteBatch;

        /// <summary>
        /// OnCreateControl calls this after making the graphics device, so GraphicsDevice is not
        /// null here.
        /// </summary>
        protected override void Initialize()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        /// <summary>
        /// Runs on each paint between the device's Reset and Present; it clears the frame, then
        /// draws the placeholder texture with its top-left corner at (10, 10).
        /// </summary>
        protected override void Draw()
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            // With no placeholder texture set, the frame shows only the clear colour.
            if (GlobalContent.nosprite == null) { return; }
            spriteBatch.Begin();
            spriteBatch.Draw(GlobalContent.nosprite, new Vector2(10, 10), Color.White);
            spriteBatch.End();
        }
    }

    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // "--show" can appear anywhere and every copy is dropped from the paths; for example
            // {"a.proj", "out", "--show"} gives show true and paths {"a.proj", "out"}.
            bool show = Array.IndexOf(args, "--show") >= 0;
            string[] paths = Array.FindAll(args, arg => arg != "--show");
            // Exactly two arguments must remain: the project file, then the output folder;
            // otherwise Main returns 1.
            if (paths.Length != 2)
            {
                Console.Error.WriteLine("usage: Example.exe <project file> <output folder> [--show]");
                return 1;
            }
            // The Include folder beside the executable serves both GlobalContent.Load and the
            // export settings.
            string include = Path.Combine(Application.StartupPath, "Include");

            // The form is shown before loading, so the control is created: its OnCreateControl
            // makes the graphics device and fills control.Services, which GlobalContent.Load
            // needs.
            Form form = new Form();
            form.Text = "Example";
            form.ClientSize = new System.Drawing.Size(320, 240);
            NoSpriteControl control = new NoSpriteControl();
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();

            // The editor's start, then its load of a project.
            GlobalMoonlit.thisApp = GlobalMoonlit.AppType.Moonlit;
            GlobalContent.Load(control.Services, include, control);
            // The project is loaded by full path into the content builder's output folder, a
            // per-process folder under the temp folder.
            Loading.Load(Path.GetFullPath(paths[0]), GlobalContent.contentBuilder.OutputDirectory);
            Console.WriteLine("Loaded " + Path.GetFileName(paths[0]) + ":");
            foreach (ML_sprite sprite in GlobalMoonlit.ML_sprite_list)
            {
                // A sprite's texture size is printed only when texture2D is not null.
                Console.WriteLine("  sprite " + sprite.name + ": " + sprite.subimages_list.Count + " subimages" + (sprite.texture2D == null ? "" : ", texture " + sprite.texture2D.Width + "x" + sprite.texture2D.Height));
            }
            foreach (ML_background background in GlobalMoonlit.ML_background_list)
            {
                Console.WriteLine("  background " + background.name + (background.texture2D == null ? "" : ": texture " + background.texture2D.Width + "x" + background.texture2D.Height));
            }
            // The file type is printed right after the name, as in "jump.wav".
            foreach (ML_sound sound in GlobalMoonlit.ML_sound_list) { Console.WriteLine("  sound " + sound.name + sound.filetype); }
            foreach (ML_font font in GlobalMoonlit.ML_font_list) { Console.WriteLine("  font " + font.name + ": " + font.font_name + " " + font.size); }
            foreach (ML_script script in GlobalMoonlit.ML_script_list) { Console.WriteLine("  script " + script.name + ": " + script.code.Count + " lines"); }
            foreach (ML_object obj in GlobalMoonlit.ML_object_list) { Console.WriteLine("  object " + obj.name + ": " + obj.events_list.Count + " events"); }
            foreach (ML_room room in GlobalMoonlit.ML_room_list) { Console.WriteLine("  room " + room.name + ": " + room.instance_list.Count + " instances, " + room.tile_list.Count + " tiles"); }

            // The compiler's part: convert the editor's resources and build the game's content.
            Export_Settings.includeDirectory = include;
            // Sounds are built into the same builder folder, and sound_resource reuses any
            // name.xnb that already exists there.
            Export_Settings.xnbDirectory = GlobalContent.contentBuilder.OutputDirectory;
            Export_Settings.obfuscatedDirectory = Path.GetFullPath(paths[1]);
            ML2XNA_Content.call();
            XNA_assets.build();
            Console.WriteLine("Built into " + Export_Settings.obfuscatedDirectory + ":");
            // Each built file in any subfolder is printed relative to the output folder:
            // "C:\out\Content\a.xnb" becomes "Content\a.xnb".
            foreach (string file in Directory.GetFiles(Export_Settings.obfuscatedDirectory, "*", SearchOption.AllDirectories))
            {
                Console.WriteLine("  " + file.Substring(Export_Settings.obfuscatedDirectory.Length + 1) + " (" + new FileInfo(file).Length + " bytes)");
            }

            // Only with --show does the window stay open; otherwise Main returns straight after
            // the build.
            if (show) { Application.Run(form); }
            return 0;
        }
    }
}
