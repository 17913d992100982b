/*
 * Runs the library's graphics and input code against real windows. Each test shows a form holding
 * a control and pumps its messages so the control is created and painted. It then checks what
 * GlobalContent, the editor's loader, the screen or GlobalMouse report. PictureControl counts its
 * Draw calls, which lets a test detect a repaint. Mouse input is driven through the xdotool
 * command, so that test needs an X display with the tool installed.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using WinFormsContentLoading;
using Xunit;
using Color = Microsoft.Xna.Framework.Color;

namespace MoonlitDLL.Tests
{
    /// <summary>
    /// A host's control: clears to CornflowerBlue and draws its texture, if any, at 10,20.
    /// </summary>
    class PictureControl : GraphicsDeviceControl
    {
        /// <summary>
        /// When Texture is null, Draw shows only the clear colour.
        /// </summary>
        public Texture2D Texture;
        /// <summary>
        /// Tests compare this count before and after a call to see whether the control repainted.
        /// </summary>
        public int Draws;
        private SpriteBatch spriteBatch;

        protected override void Initialize()
        {
            // The batch needs GraphicsDevice, so it is made here, where the device is available.
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void Draw()
        {
            Draws++;
            GraphicsDevice.Clear(Color.CornflowerBlue);
            if (Texture == null) { return; }
            spriteBatch.Begin();
            // A white tint leaves texel colours unchanged, which the screen capture test relies
            // on.
            spriteBatch.Draw(Texture, new Vector2(10, 20), Color.White);
            spriteBatch.End();
        }
    }

    public class GraphicsTests
    {
        /// <summary>
        /// Ten rounds of DoEvents with 20 ms sleeps give about 200 ms for queued paint and input
        /// messages to be handled on this thread.
        /// </summary>
        private static void Pump()
        {
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The fixed position and the 200 by 150 client area filled by the control keep screen
        /// coordinates predictable across runs.
        /// </summary>
        private static Form Show(Control control)
        {
            Form form = new Form();
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(40, 40);
            form.ClientSize = new Size(200, 150);
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            Pump();
            return form;
        }

        [Fact]
        public void Load_sets_the_content_globals_and_repaints_the_control()
        {
            TestProject.Reset();
            PictureControl control = new PictureControl();
            using (Form form = Show(control))
            {
                int draws = control.Draws;

                // Load reads its content from the Include folder. Given a fresh, empty folder, it
                // throws ContentLoadException instead.
                GlobalContent.Load(control.Services, TestProject.Include, control);

                Assert.Equal(new Size(32, 32), new Size(GlobalContent.nosprite.Width, GlobalContent.nosprite.Height));
                Assert.NotNull(GlobalContent.contentBuilder);
                Assert.NotNull(GlobalContent.contentManager);
                Assert.True(Directory.Exists(GlobalContent.contentBuilder.OutputDirectory));
                // Load is expected to repaint the control it is given, so the count must rise.
                Assert.True(control.Draws > draws);
                Assert.Throws<ContentLoadException>(() => GlobalContent.Load(control.Services, TestProject.NewFolder(), control));
            }
        }

        [Fact]
        public void The_editor_loads_the_textures_of_sprites_and_backgrounds()
        {
            TestProject.Reset();
            PictureControl control = new PictureControl();
            using (Form form = Show(control))
            {
                GlobalContent.Load(control.Services, TestProject.Include, control);
                // Under the Moonlit host the loader builds textures. Under the Compiler host that
                // Reset sets, texture2D stays null, as LoadingTests checks.
                GlobalMoonlit.thisApp = GlobalMoonlit.AppType.Moonlit;
                string parent = TestProject.NewFolder();
                TestProject.Write(parent, "game", true);

                // The built files go into the content builder's output folder, where this test
                // expects the textures to be found.
                Loading.Load(TestProject.Zip(parent, "game", "game.mld"), GlobalContent.contentBuilder.OutputDirectory);

                // The host type is restored because later tests share this static.
                GlobalMoonlit.thisApp = GlobalMoonlit.AppType.Compiler;
                Texture2D sprite = Function.get_sprite("spr_player").texture2D;
                Assert.Equal(new Size(16, 8), new Size(sprite.Width, sprite.Height));
                Texture2D background = Function.get_background("bg_sky").texture2D;
                Assert.Equal(new Size(20, 10), new Size(background.Width, background.Height));
                // spr_wall has no frames, so no texture is made for it.
                Assert.Null(Function.get_sprite("spr_wall").texture2D);
            }
        }

        [Fact]
        public void A_shown_control_presents_what_it_draws()
        {
            string folder = TestProject.NewFolder();
            // An 8 by 6 red texture is built into the folder that the ContentManager below is
            // rooted at.
            TestProject.Texture(Path.Combine(folder, "red.xnb"), TestProject.Image(8, 6, System.Drawing.Color.Red));
            PictureControl control = new PictureControl();
            using (Form form = Show(control))
            {
                control.Texture = new ContentManager(control.Services, folder).Load<Texture2D>("red");
                // Refresh paints at once, and Pump gives the frame time to reach the screen before
                // it is captured.
                control.Refresh();
                Pump();

                using (Bitmap screen = new Bitmap(control.Width, control.Height))
                {
                    using (Graphics g = Graphics.FromImage(screen))
                    {
                        // Copies the control's area from the screen, so a window lying over it
                        // would change the pixels.
                        g.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, screen.Size);
                    }
                    // The texture covers x 10 to 17 and y 20 to 25. Point (12,22) lies inside and
                    // (17,25) is its last pixel, while (18,22) is one past the right edge and
                    // (5,5) lies outside it.
                    Assert.Equal(System.Drawing.Color.Red.ToArgb(), screen.GetPixel(12, 22).ToArgb());
                    Assert.Equal(System.Drawing.Color.Red.ToArgb(), screen.GetPixel(17, 25).ToArgb());
                    Assert.Equal(System.Drawing.Color.CornflowerBlue.ToArgb(), screen.GetPixel(18, 22).ToArgb());
                    Assert.Equal(System.Drawing.Color.CornflowerBlue.ToArgb(), screen.GetPixel(5, 5).ToArgb());
                }
            }
        }

        private static void Xdotool(string arguments)
        {
            // Waits for xdotool to exit, then pumps so the synthetic events arrive before the next
            // update.
            Process.Start("xdotool", arguments).WaitForExit();
            Pump();
        }

        [Fact]
        public void Mouse_update_follows_the_pointer_and_the_button_edges()
        {
            using (Form form = Show(new Panel()))
            {
                // The values that update reads back must equal the position set here.
                Cursor.Position = new Point(120, 130);
                Pump();
                GlobalMouse.update();
                Assert.Equal(120, GlobalMouse.X);
                Assert.Equal(130, GlobalMouse.Y);
                Assert.True(GlobalMouse.NoButton);

                // xdotool numbers the buttons 1 for left, 2 for middle and 3 for right.
                Xdotool("mousedown 1");
                Xdotool("mousedown 3");
                // On the first update after a press, the button is both pressed and down.
                GlobalMouse.update();
                Assert.True(GlobalMouse.LeftButton_pressed && GlobalMouse.LeftButton_down && !GlobalMouse.LeftButton_released);
                Assert.True(GlobalMouse.RightButton_pressed && GlobalMouse.RightButton_down);
                Assert.False(GlobalMouse.MiddleButton_down || GlobalMouse.MiddleButton_pressed);
                Assert.False(GlobalMouse.NoButton);

                // Pressed lasts for one update only; down stays true while the button is held.
                GlobalMouse.update();
                Assert.True(GlobalMouse.LeftButton_down && !GlobalMouse.LeftButton_pressed);

                Xdotool("mouseup 1");
                Xdotool("mouseup 3");
                Xdotool("mousedown 2");
                // The left and right releases and the middle press all show up on the same update.
                GlobalMouse.update();
                Assert.True(GlobalMouse.LeftButton_released && !GlobalMouse.LeftButton_down);
                Assert.True(GlobalMouse.RightButton_released && !GlobalMouse.RightButton_down);
                Assert.True(GlobalMouse.MiddleButton_pressed && GlobalMouse.MiddleButton_down);

                Xdotool("mouseup 2");
                GlobalMouse.update();
                // The first update reports the middle release, and the second clears it, leaving
                // no button down.
                GlobalMouse.update();
                Assert.False(GlobalMouse.LeftButton_released || GlobalMouse.MiddleButton_down || GlobalMouse.MiddleButton_released);
                Assert.True(GlobalMouse.NoButton);
            }
        }
    }
}
