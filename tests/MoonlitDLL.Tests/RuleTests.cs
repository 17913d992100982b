/*
 * Checks smaller rules of the library one at a time: zipping and unzipping folders, the keyword
 * list's sort order and binary search, the mapping of object depth to layer depth, and the actions
 * that wrap a collision event. These tests build their own data instead of loading the sample
 * project.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FolderZipper;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace MoonlitDLL.Tests
{
    public class RuleTests
    {
        [Fact]
        public void Zip_and_unzip_a_folder_with_and_without_a_password()
        {
            string parent = TestProject.NewFolder();
            Directory.CreateDirectory(Path.Combine(parent, "game", "Sprites"));
            File.WriteAllText(Path.Combine(parent, "game", "Treeview.xml"), "<Treeview/>");
            File.WriteAllText(Path.Combine(parent, "game", "Sprites", "a.xml"), "<Sprite/>");

            foreach (string password in new[] { "", "secret" })
            {
                string zip = Path.Combine(parent, "game" + password + ".zip");
                string output = TestProject.NewFolder();
                // The archive keeps the folder name as its root, so the files come back under
                // output/game. Passing true to UnZipFiles deletes the archive afterwards, as the
                // last check in the loop expects.
                ZipUtil.ZipFiles(Path.Combine(parent, "game"), zip, password);
                ZipUtil.UnZipFiles(zip, output, password, true);

                Assert.Equal("<Sprite/>", File.ReadAllText(Path.Combine(output, "game", "Sprites", "a.xml")));
                Assert.Equal("<Treeview/>", File.ReadAllText(Path.Combine(output, "game", "Treeview.xml")));
                Assert.False(File.Exists(zip));
            }

            string locked = Path.Combine(parent, "locked.zip");
            ZipUtil.ZipFiles(Path.Combine(parent, "game"), locked, "secret");
            // A wrong password must make UnZipFiles throw.
            Assert.ThrowsAny<System.Exception>(() => ZipUtil.UnZipFiles(locked, TestProject.NewFolder(), "wrong", false));
            // The failed unzip closed the archive, so it can be written again.
            File.WriteAllText(locked, "");
        }

        [Fact]
        public void Unzip_skips_entries_outside_the_output_folder_and_ini_files()
        {
            string parent = TestProject.NewFolder();
            string zip = Path.Combine(parent, "evil.zip");
            using (ZipOutputStream stream = new ZipOutputStream(File.Create(zip)))
            {
                // Two names climb above the output folder with .., one is an .ini file, and only
                // game/ok.txt is a plain entry.
                foreach (string name in new[] { "../escaped.txt", "game/../../escaped2.txt", "game/desktop.ini", "game/ok.txt" })
                {
                    stream.PutNextEntry(new ZipEntry(name));
                    stream.Write(new byte[] { 65 }, 0, 1);
                }
            }
            string output = Path.Combine(parent, "out");

            // The out folder does not exist yet, so UnZipFiles must create it.
            ZipUtil.UnZipFiles(zip, output, "", false);

            Assert.True(File.Exists(Path.Combine(output, "game", "ok.txt")));
            Assert.False(File.Exists(Path.Combine(output, "game", "desktop.ini")));
            // Nothing appeared beside out, so both escaping entries were skipped.
            Assert.Equal(new[] { "evil.zip", "out" }, Directory.GetFileSystemEntries(parent).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void Keyword_list_sorts_for_binary_search()
        {
            List<CSharp_keyword> keywords = new[] { "int", "while", "abstract", "class", "void", "string", "for" }.Select(k => new CSharp_keyword(k, "")).ToList();
            // Sort uses CSharp_keyword's own comparison, which puts while first. BinarySearch must
            // search in that same order.
            keywords.Sort();

            Assert.Equal("while", keywords[0].name);
            foreach (CSharp_keyword keyword in keywords)
            {
                Assert.True(CSharp_keyword.BinarySearch(keywords, keyword.name), keyword.name);
            }
            // aaa and zzz fall outside the stored names and foreach falls inside their range, so a
            // miss is checked at both ends and in the middle.
            Assert.False(CSharp_keyword.BinarySearch(keywords, "aaa"));
            Assert.False(CSharp_keyword.BinarySearch(keywords, "foreach"));
            Assert.False(CSharp_keyword.BinarySearch(keywords, "zzz"));
        }

        [Fact]
        public void Depth_maps_onto_layer_depth_around_the_middle()
        {
            // The mapping is linear: (depth + 10,000,000) / 20,000,000. For 5,000,000 this gives
            // 15,000,000 / 20,000,000 = 0.75.
            Assert.Equal(0.5f, GlobalMoonlit.convert_depth(0));
            Assert.Equal(1.0f, GlobalMoonlit.convert_depth(10000000));
            Assert.Equal(0.0f, GlobalMoonlit.convert_depth(-10000000));
            Assert.Equal(0.75f, GlobalMoonlit.convert_depth(5000000));
            Assert.Equal(0.25f, GlobalMoonlit.convert_depth(-5000000));
        }

        [Fact]
        public void Collision_actions_wrap_the_event_with_new_action_ids()
        {
            ML_object obj = new ML_object();
            // With lastActionID at 5, the exit action added next takes id 6.
            obj.lastActionID = 5;
            ML_object_event collision = new ML_object_event(obj, "Collision", "obj_wall", 3);
            collision.Actions.Add(new ML_object_action_ExitEvent(obj));

            // Four actions (indices 9, 6, 10, 6 with ids 7 to 10) go before the event's own
            // action, and two of index 1 (ids 11 and 12) go after it. lastActionID ends at 12.
            collision.addCollisionActions(obj);

            // The first event made for a fresh object gets id 1.
            Assert.Equal(1, collision.event_id);
            Assert.Equal(new[] { 9, 6, 10, 6, 4, 1, 1 }, collision.Actions.Select(a => a.action_index));
            Assert.Equal(new[] { 7, 8, 9, 10, 6, 11, 12 }, collision.Actions.Select(a => a.action_id));
            Assert.Equal(new[] { "PreliminaryCheck", "OpenBlock", "CollisionCheck" }, collision.Actions.Take(3).Select(a => a.action_name));
            Assert.Equal(12, obj.lastActionID);
        }
    }
}
