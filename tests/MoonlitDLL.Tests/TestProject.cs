/*
 * Builds the data the other test files share: unique temporary folders, zipped copies of them,
 * solid-colour bitmaps, built texture files and a complete sample project written the way the
 * editor stores it. Reset returns the library's static state to a blank project before each load,
 * and Boxes closes modal message boxes while an action runs. Write is the source of the numbers
 * asserted in LoadingTests and FunctionTests. It copies the game icon from the Include folder next
 * to the test binary, so that folder must be present.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FolderZipper;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using Xunit;
using WinFormsContentLoading;

// The library keeps its state in statics: one test at a time.
[assembly: CollectionBehavior(CollectionBehavior.CollectionPerAssembly)]

namespace MoonlitDLL.Tests
{
    /// <summary>
    /// Writes project folders as the editor saves them, and resets the library between tests.
    /// </summary>
    static class TestProject
    {
        /// <summary>
        /// Write copies its icon from this folder, and GraphicsTests load their content from it.
        /// </summary>
        public static string Include { get { return Path.Combine(Application.StartupPath, "Include"); } }

        /// <summary>
        /// A blank project through the library's own reset, as the compiler host (no message boxes).
        /// </summary>
        public static void Reset()
        {
            // The Compiler host is set first. Tests that switch to Moonlit set it back themselves.
            GlobalMoonlit.thisApp = GlobalMoonlit.AppType.Compiler;
            GlobalMoonlit.compileAborted_thread2 = false;
            // A ContentBuilder is made only when none exists, and later tests reuse it.
            if (GlobalContent.contentBuilder == null) { GlobalContent.contentBuilder = new ContentBuilder(); }
            // The library's own erase_call then clears the lists; a test that loads nothing
            // expects them empty afterwards.
            NewProjectGeneral.erase_call();
        }

        public static string NewFolder()
        {
            // The N format gives 32 hex digits without hyphens, so each call gets its own folder.
            // Folders are not deleted afterwards.
            string folder = Path.Combine(Path.GetTempPath(), "moonlit-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Zips parent/folder into parent/file (the folder is the archive's root) and removes the
        /// folder; returns the file's path.
        /// </summary>
        public static string Zip(string parent, string folder, string file)
        {
            ZipUtil.ZipFiles(Path.Combine(parent, folder), Path.Combine(parent, file), "");
            // The folder is deleted so that the loader can only read the archive.
            Directory.Delete(Path.Combine(parent, folder), true);
            return Path.Combine(parent, file);
        }

        /// <summary>
        /// Runs action, closing each message box that it shows; returns the boxes' captions.
        /// </summary>
        public static List<string> Boxes(Action action)
        {
            List<string> captions = new List<string>();
            // A Windows Forms timer ticks on the UI thread whenever a message loop runs. A modal
            // box runs its own loop, so the ticks still fire while the action waits on the box.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    // One modal form is closed per tick, then the loop breaks, because closing
                    // changes Application.OpenForms while it is being enumerated. Captions are
                    // recorded in the order the boxes were closed.
                    if (form.Modal) { captions.Add(form.Text); form.Close(); break; }
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return captions;
        }

        public static Bitmap Image(int width, int height, Color color)
        {
            Bitmap bitmap = new Bitmap(width, height);
            // The caller owns the returned bitmap.
            using (Graphics g = Graphics.FromImage(bitmap)) { g.Clear(color); }
            return bitmap;
        }

        public static void Texture(string file, Bitmap bitmap)
        {
            // Writes an .xnb file that ContentManager.Load<Texture2D> can read back, as the screen
            // test in GraphicsTests does.
            ContentCompiler.Write(file, ContentCompiler.Texture2DReader, writer => ContentCompiler.WriteTexture(writer, bitmap));
        }

        /// <summary>
        /// Writes parent/name: two sprite groups, sprites (three frames, the third missing; none),
        /// a .wav and an .mp3 sound, a tiled background, a font, a script, two objects (every
        /// action kind; a collision event without its collision actions), a room with each part,
        /// the settings and the global and storage code. withXnb adds built files for the first
        /// frame, sheets and background.
        /// </summary>
        public static string Write(string parent, string name, bool withXnb)
        {
            // The name becomes the project folder and the archive's root; the .mlc test passes a
            // different one.
            string root = Path.Combine(parent, name);
            foreach (string dir in new[] { "Sprites/Player", "Sounds", "Backgrounds", "Fonts", "Scripts", "Objects", "Rooms" })
            {
                Directory.CreateDirectory(Path.Combine(root, dir));
            }
            // The Index attributes number the tree nodes 0 to 11 across groups and items.
            Text(root, "Treeview.xml", @"<Treeview>
 <Groups><Sprites Path=""Sprites"" Index=""0""/><Player Path=""Sprites\Player"" Index=""1""/></Groups>
 <Sprites><spr_player Path=""Sprites\Player"" Index=""2""/><spr_wall Path=""Sprites"" Index=""3""/></Sprites>
 <Sounds><snd_jump Path=""Sounds"" Index=""4""/><snd_music Path=""Sounds"" Index=""5""/></Sounds>
 <Backgrounds><bg_sky Path=""Backgrounds"" Index=""6""/></Backgrounds>
 <Fonts><fnt_score Path=""Fonts"" Index=""7""/></Fonts>
 <Scripts><scr_move Path=""Scripts"" Index=""8""/></Scripts>
 <Objects><obj_parent Path=""Objects"" Index=""9""/><obj_player Path=""Objects"" Index=""10""/></Objects>
 <Rooms><rm_start Path=""Rooms"" Index=""11""/></Rooms>
</Treeview>");
            // Last_Object_ID 12 and Last_Instance_ID 100001 match the highest object and instance
            // ids used below.
            Text(root, "Game_Settings.xml", @"<Game_Settings><guid_Project>p-guid</guid_Project><guid_XNA>x-guid</guid_XNA><guid_Assembly>a-guid</guid_Assembly>
 <Assembly_Title>Jumper</Assembly_Title><Assembly_Company>Us</Assembly_Company><Last_Sprite_ID>5</Last_Sprite_ID><Last_Object_ID>12</Last_Object_ID>
 <Last_Instance_ID>100001</Last_Instance_ID><Start_Fullscreen>true</Start_Fullscreen><Display_Cursor>false</Display_Cursor><Short_Names>false</Short_Names></Game_Settings>");
            File.Copy(Path.Combine(Include, "Default_GameIcon.ico"), Path.Combine(root, "Game.ico"));
            Image(6, 4, Color.White).Save(Path.Combine(root, "GameThumbnail.png"));
            Text(root, "global.xml", "<Global><line0>int score;</line0></Global>");
            Text(root, "storage_declare.xml", "<Storage><line0>int best;</line0></Storage>");
            Text(root, "game_save.xml", "<Save><line0>save(best);</line0></Save>");
            Text(root, "game_load.xml", "<Load><line0>best = load();</line0></Load>");

            // Three subimages are declared, but only two PNG files are written, so the third is
            // missing.
            Text(root, "Sprites/Player/spr_player.xml", @"<Sprite ID=""3"" Name=""spr_player""><Bounding_Box Radio=""MANUAL"" Left=""1"" Top=""2"" Right=""14"" Bottom=""7""/>
 <Dimensions Width=""16"" Height=""8""/><Origin X=""8"" Y=""4""/><Per_Pixel>true</Per_Pixel><Transparent>true</Transparent><Number_of_Subimages>3</Number_of_Subimages></Sprite>");
            // The bottom left pixel is the transparent colour key.
            Bitmap frame0 = Image(16, 8, Color.Red);
            frame0.SetPixel(0, 7, Color.Blue);
            frame0.Save(Path.Combine(root, "Sprites/Player/spr_player_sub0.PNG"));
            Image(16, 8, Color.Lime).Save(Path.Combine(root, "Sprites/Player/spr_player_sub1.PNG"));
            // spr_wall declares no frames, and obj_player uses it as its mask.
            Text(root, "Sprites/spr_wall.xml", @"<Sprite ID=""5"" Name=""spr_wall""><Dimensions Width=""8"" Height=""8""/><Number_of_Subimages>0</Number_of_Subimages></Sprite>");

            Text(root, "Sounds/snd_jump.xml", @"<Sound ID=""6"" Name=""snd_jump""><FileType>.wav</FileType><Kind>Normal</Kind><Volume>0.5</Volume><Pan>-0.25</Pan><Pitch>1</Pitch></Sound>");
            // A few bytes; the tests only check that the sound files are copied.
            File.WriteAllBytes(Path.Combine(root, "Sounds/snd_jump.wav"), new byte[] { 1, 2, 3, 4 });
            Text(root, "Sounds/snd_music.xml", @"<Sound ID=""7"" Name=""snd_music""><FileType>.mp3</FileType><Kind>Background</Kind></Sound>");
            File.WriteAllBytes(Path.Combine(root, "Sounds/snd_music.mp3"), new byte[] { 5, 6, 7 });

            // Transparent is false here; the converter test switches it on before converting.
            Text(root, "Backgrounds/bg_sky.xml", @"<Background ID=""8"" Name=""bg_sky""><Dimensions Width=""20"" Height=""10""/><Transparent>false</Transparent>
 <Tile tileset=""true""><Dimensions Width=""4"" Height=""5""/><Offset X=""1"" Y=""2""/><Sep X=""3"" Y=""4""/></Tile></Background>");
            Image(20, 10, Color.Blue).Save(Path.Combine(root, "Backgrounds/bg_sky.PNG"));
            Text(root, "Fonts/fnt_score.xml", @"<Font ID=""9"" Name=""fnt_score""><Font_Name>Verdana</Font_Name><Size>14</Size><Bold>true</Bold><Italic>true</Italic><Character_Range Min=""48"" Max=""57""/></Font>");
            Text(root, "Scripts/scr_move.xml", @"<Script ID=""10"" Name=""scr_move""><Code Lines=""2""><line0>x += 1;</line0><line1>y += 1;</line1></Code></Script>");

            // obj_parent has no events and no parent.
            Text(root, "Objects/obj_parent.xml", @"<Object ID=""11"" Name=""obj_parent""><Parent ID=""-1""/></Object>");
            // Last_Event_ID 3 and Last_Action_ID 20 set the next ids the loader hands out: event 4
            // and action 21.
            Text(root, "Objects/obj_player.xml", @"<Object ID=""12"" Name=""obj_player""><Depth>-5</Depth><Persistent>true</Persistent><Solid>true</Solid><Visible>true</Visible>
 <Parent ID=""11""/><Mask ID=""5""/><Sprite ID=""3""/><Last_Event_ID>3</Last_Event_ID><Last_Action_ID>20</Last_Action_ID>
 <Event Event_ID=""1"" Type=""Create"" Name=""Create"" Collision_ID=""-1"">
  <Action Index=""0"" Action_ID=""1""/><Action Index=""1"" Action_ID=""2""/>
  <Action Index=""2"" Action_ID=""3""><Code><line0>a note</line0></Code></Action>
  <Action Index=""3"" Action_ID=""4""/><Action Index=""4"" Action_ID=""5""/>
  <Action Index=""5"" Action_ID=""6"" Expression=""x &gt; 3"" NOT=""true""/><Action Index=""6"" Action_ID=""7""/>
  <Action Index=""7"" Action_ID=""8""><Code><line0>speed = 3;</line0><line1>dir = 90;</line1></Code></Action>
  <Action Index=""8"" Action_ID=""9"" Times=""4""/>
  <Action Index=""9"" Action_ID=""10"" checkSteps=""2"" startStepType=""fixed"" fixedStartStep=""1""><Code><line0>check();</line0></Code></Action>
  <Action Index=""10"" Action_ID=""11""/>
 </Event>
 <Event Type=""Collision"" Name=""obj_parent"" Collision_ID=""11""><Action Index=""4""/></Event>
</Object>");

            // The room refers to background 8 and object 12 by the old ids, which the defrag and
            // cleanup tests rewrite.
            Text(root, "Rooms/rm_start.xml", @"<Room ID=""13"" Name=""rm_start""><Caption>Start</Caption><Code><line0>init();</line0></Code>
 <Isometric>true</Isometric><Persistent>true</Persistent><Dimensions Width=""800"" Height=""600""/><Snap X=""8"" Y=""4""/><Speed>30</Speed>
 <Background_Color Draw=""false"" R=""1"" G=""2"" B=""3""/>
 <Backgrounds><Background Index=""0""><Background ID=""8""/><Foreground>true</Foreground><Position X=""5"" Y=""6""/><Speed Horizontal=""1"" Vertical=""2""/>
  <Stretch>true</Stretch><Tile Horizontal=""false"" Vertical=""true""/><Visible>true</Visible></Background></Backgrounds>
 <Views Enabled=""true""><View Index=""1""><Visible>true</Visible><Object_Following ID=""12""/><Border Horizontal=""10"" Vertical=""11""/>
  <Speed Horizontal=""2"" Vertical=""3""/><ViewInRoom X=""1"" Y=""2"" Width=""320"" Height=""240""/><PortOnScreen X=""3"" Y=""4"" Width=""640"" Height=""480""/></View></Views>
 <Instances><Instance ID=""100001""><Object ID=""12""/><Position X=""32"" Y=""48""/><Code><line0>hp = 3;</line0></Code></Instance></Instances>
 <Tiles><Tile ID=""10000001""><Depth>100</Depth><Background ID=""8""><Position X=""4"" Y=""5""/></Background><Position X=""64"" Y=""72""/><Dimensions Width=""16"" Height=""12""/></Tile></Tiles>
</Room>");

            // With withXnb, the first frame and the background image get real built textures. The
            // two sheet files hold plain text, and the tests here only check that they are copied.
            if (withXnb)
            {
                Texture(Path.Combine(root, "Sprites/Player/spr_player_sub0.xnb"), frame0);
                File.WriteAllText(Path.Combine(root, "Sprites/Player/spr_player.xnb"), "sheet");
                Texture(Path.Combine(root, "Backgrounds/bg_sky_image.xnb"), Image(20, 10, Color.Blue));
                File.WriteAllText(Path.Combine(root, "Backgrounds/bg_sky.xnb"), "sheet");
            }
            return root;
        }

        private static void Text(string root, string file, string text)
        {
            // Paths below root are joined as given, so the forward slashes in the names above stay
            // in them.
            File.WriteAllText(Path.Combine(root, file), text);
        }
    }
}
