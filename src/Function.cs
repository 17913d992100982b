/*
 * Static helpers over the resource lists in GlobalMoonlit. They look up sprites, objects,
 * backgrounds and rooms by Id or name, walk an object's parent chain, and clear the compiled .xnb
 * cache. Two passes keep references between resources consistent. defrag_ML_Resource_IDs renumbers
 * every list to 0..Count-1 and rewrites references through resource names. cleanup_ML_Resource_IDs
 * resets references to missing Ids to -1. Throughout, -1 means no reference, and each lookup
 * returns the first match or null.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using System.IO;

namespace MoonlitDLL
{
    public static class Function
    {
        public static void clearCompiledCache()
        {
            // Only top-level .xnb files in the content builder's output folder are deleted;
            // subfolders are left alone.
            string[] files = Directory.GetFiles(GlobalContent.contentBuilder.OutputDirectory, "*.xnb", SearchOption.TopDirectoryOnly);
            foreach (string file in files)
            {
                File.Delete(file);
            }

            // Nulling texture2D leaves no sprite or background holding a texture loaded before the
            // cache was cleared.
            foreach (ML_sprite mySprite in GlobalMoonlit.ML_sprite_list)
            {
                mySprite.texture2D = null;
            }

            foreach (ML_background myBackground in GlobalMoonlit.ML_background_list)
            {
                myBackground.texture2D = null;
            }
        }

        /// <summary>
        /// Three steps in a required order. First, every reference is translated to its target's
        /// name while the old Ids still hold. Then each list is renumbered. Finally, the names are
        /// resolved back to the new Ids. Renumbering first would make the id lookups hit the wrong
        /// resource. Example: sprites with Ids 3 and 7 become 0 and 1, so an object with sprite_id
        /// 7 ends up with sprite_id 1.
        /// </summary>
        public static void defrag_ML_Resource_IDs()
        {
            ML_sprite mask;
            ML_sprite sprite;

            ML_object parent;
            ML_object col;

            foreach (ML_object myObject in GlobalMoonlit.ML_object_list)
            {
                //mask_id
                mask = Function.get_sprite(myObject.mask_id);
                // An id of -1, or one matching no sprite, records null, which the last step turns
                // into -1.
                if (mask != null) { myObject.mask_defrag = Function.get_sprite(myObject.mask_id).name; } else { myObject.mask_defrag = null; }
                //sprite_id
                sprite = Function.get_sprite(myObject.sprite_id);
                if (sprite != null) { myObject.sprite_defrag = sprite.name; } else { myObject.sprite_defrag = null; }
                //parent_id
                parent = Function.get_object(myObject.parent_id);
                if (parent != null) { myObject.parent_defrag = parent.name; } else { myObject.parent_defrag = null; }

                foreach (ML_object_event myEvent in myObject.events_list)
                {
                    // Only Collision events carry an object reference; other event types keep
                    // collision_id unchanged.
                    if (myEvent.event_type == "Collision")
                    {
                        col = Function.get_object(myEvent.collision_id);
                        if (col != null) { myEvent.collision_id_defrag = col.name; } else { myEvent.collision_id_defrag = null; }
                    }
                }
            }

            ML_object myObject_;
            ML_background myBackground_;
            foreach (ML_room myRoom in GlobalMoonlit.ML_room_list)
            {
                foreach (ML_room_instance myInstance in myRoom.instance_list)
                {
                    myObject_ = Function.get_object(myInstance.object_id);
                    if (myObject_ != null) { myInstance.object_defrag = myObject_.name; } else { myInstance.object_defrag = null; }
                }

                foreach (ML_room_tile myTile in myRoom.tile_list)
                {
                    myBackground_ = Function.get_background(myTile.background_id);
                    if (myBackground_ != null) { myTile.background_defrag = myBackground_.name; } else { myTile.background_defrag = null; }
                }

                foreach (ML_room_background myRoomBackground in myRoom.background_list)
                {
                    myBackground_ = Function.get_background(myRoomBackground.background_id);
                    if (myBackground_ != null) { myRoomBackground.background_defrag = myBackground_.name; } else { myRoomBackground.background_defrag = null; }
                }

                foreach (ML_room_view myView in myRoom.view_list)
                {
                    myObject_ = Function.get_object(myView.object_id);
                    if (myObject_ != null) { myView.object_defrag = myObject_.name; } else { myView.object_defrag = null; }
                }
            }


            //  - ids -
            for (int i = 0; i < GlobalMoonlit.ML_sprite_list.Count; i++)
            {
                // List position becomes the new Id, so Ids run contiguously from 0 in list order.
                GlobalMoonlit.ML_sprite_list[i].Id = i;
            }

            for (int i = 0; i < GlobalMoonlit.ML_sound_list.Count; i++)
            {
                GlobalMoonlit.ML_sound_list[i].Id = i;
            }

            for (int i = 0; i < GlobalMoonlit.ML_background_list.Count; i++)
            {
                GlobalMoonlit.ML_background_list[i].Id = i;
            }

            for (int i = 0; i < GlobalMoonlit.ML_script_list.Count; i++)
            {
                GlobalMoonlit.ML_script_list[i].Id = i;
            }

            for (int i = 0; i < GlobalMoonlit.ML_font_list.Count; i++)
            {
                GlobalMoonlit.ML_font_list[i].Id = i;
            }

            for (int i = 0; i < GlobalMoonlit.ML_object_list.Count; i++)
            {
                GlobalMoonlit.ML_object_list[i].Id = i;
            }

            for (int i = 0; i < GlobalMoonlit.ML_room_list.Count; i++)
            {
                GlobalMoonlit.ML_room_list[i].Id = i;
            }

            //mask_id
            foreach (ML_object myObject in GlobalMoonlit.ML_object_list)
            {
                // Names resolve to the first resource in the list with that name, so resources
                // that share a name all resolve to the first of them.
                if (myObject.mask_defrag != null) { myObject.mask_id = Function.get_sprite(myObject.mask_defrag).Id; } else { myObject.mask_id = -1; }
                if (myObject.sprite_defrag != null) { myObject.sprite_id = Function.get_sprite(myObject.sprite_defrag).Id; } else { myObject.sprite_id = -1; }
                if (myObject.parent_defrag != null) { myObject.parent_id = Function.get_object(myObject.parent_defrag).Id; } else { myObject.parent_id = -1; }

                foreach (ML_object_event myEvent in myObject.events_list)
                {
                    if (myEvent.event_type == "Collision")
                    {
                        // Mirrors the first step: only Collision events are rewritten.
                        if (myEvent.collision_id_defrag != null) { myEvent.collision_id = Function.get_object(myEvent.collision_id_defrag).Id; } else { myEvent.collision_id = -1; }
                    }
                }
            }

            foreach (ML_room myRoom in GlobalMoonlit.ML_room_list)
            {
                foreach (ML_room_instance myInstance in myRoom.instance_list)
                {
                    if (myInstance.object_defrag != null) { myInstance.object_id = Function.get_object(myInstance.object_defrag).Id; } else { myInstance.object_id = -1; }
                }

                foreach (ML_room_tile myTile in myRoom.tile_list)
                {
                    if (myTile.background_defrag != null) { myTile.background_id = Function.get_background(myTile.background_defrag).Id; } else { myTile.background_id = -1; }
                }

                foreach (ML_room_background myRoomBackground in myRoom.background_list)
                {
                    if (myRoomBackground.background_defrag != null) { myRoomBackground.background_id = Function.get_background(myRoomBackground.background_defrag).Id; } else { myRoomBackground.background_id = -1; }
                }

                foreach (ML_room_view myView in myRoom.view_list)
                {
                    if (myView.object_defrag != null) { myView.object_id = Function.get_object(myView.object_defrag).Id; } else { myView.object_id = -1; }
                }
            }

        }

        /// <summary>
        /// Unlike defrag, this pass does not renumber. Any reference whose target Id is absent from
        /// its list is set to -1, for example after that resource was removed. Collision event
        /// references are not checked here.
        /// </summary>
        public static void cleanup_ML_Resource_IDs()
        {
            foreach (ML_object myObject in GlobalMoonlit.ML_object_list)
            {
                // List.Exists scans linearly, so each check costs one pass over the target list.
                if (myObject.sprite_id != -1) { if (GlobalMoonlit.ML_sprite_list.Exists(t => t.Id == myObject.sprite_id) == false) { myObject.sprite_id = -1; } }
                if (myObject.mask_id != -1) { if (GlobalMoonlit.ML_sprite_list.Exists(t => t.Id == myObject.mask_id) == false) { myObject.mask_id = -1; } }
                if (myObject.parent_id != -1) { if (GlobalMoonlit.ML_object_list.Exists(t => t.Id == myObject.parent_id) == false) { myObject.parent_id = -1; } }
            }

            foreach (ML_room myRoom in GlobalMoonlit.ML_room_list)
            {
                foreach (ML_room_background myBackground in myRoom.background_list)
                { if (myBackground.background_id != -1) { if (GlobalMoonlit.ML_background_list.Exists(h => h.Id == myBackground.background_id) == false) { myBackground.background_id = -1; } } }
                foreach (ML_room_instance myInstance in myRoom.instance_list)
                { if (myInstance.object_id != -1) { if (GlobalMoonlit.ML_object_list.Exists(h => h.Id == myInstance.object_id) == false) { myInstance.object_id = -1; } } }
                foreach (ML_room_tile myTile in myRoom.tile_list)
                { if (myTile.background_id != -1) { if (GlobalMoonlit.ML_background_list.Exists(h => h.Id == myTile.background_id) == false) { myTile.background_id = -1; } } }
                foreach (ML_room_view myView in myRoom.view_list)
                { if (myView.object_id != -1) { if (GlobalMoonlit.ML_object_list.Exists(h => h.Id == myView.object_id) == false) { myView.object_id = -1; } } }
            }

        }

        //Get_Room
        public static ML_room get_room(string name)
        {
            // Returns the first room whose name matches exactly, case-sensitive, or null.
            return GlobalMoonlit.ML_room_list.Find(i => i.name == name);
        }

        //Get_ParentTree
        public static List<string> get_parentTree(int object_index)
        {
            // Ancestor names are listed nearest first and exclude the object itself. Example: C
            // with parent B, whose parent is A, gives [B, A].
            List<string> myList = new List<string>();

            // This lookup sits outside the try, so an object_index that matches no object throws
            // to the caller.
            int current_search = Function.get_object(object_index).parent_id;
            // If a parent_id matches no object, the loop throws. The catch shows a message box and
            // returns the names gathered so far.
            try
            {
                while (current_search != -1)
                {
                    myList.Add(Function.get_object(current_search).name);
                    current_search = Function.get_object(current_search).parent_id;
                }
            }
            catch { MessageBox.Show("Error in recursively getting parentTree for: " + Function.get_object(object_index).name); }
            return myList;
        }

        //Get_Sprite
        public static ML_sprite get_sprite(int id)
        {
            // Id lookups are linear searches. After defrag_ML_Resource_IDs, Ids equal list
            // positions, but the search does not rely on that.
            return GlobalMoonlit.ML_sprite_list.Find(i => i.Id == id);
        }

        //Get_Sprite
        public static ML_sprite get_sprite(string name)
        {
            // Name lookups match exactly and are case-sensitive; the defrag pass uses them to turn
            // recorded names back into Ids.
            return GlobalMoonlit.ML_sprite_list.Find(i => i.name == name);
        }

        //Get_Object
        public static ML_object get_object(int id)
        {
            return GlobalMoonlit.ML_object_list.Find(i => i.Id == id);
        }

        //Get_Object
        public static ML_object get_object(string name)
        {
            return GlobalMoonlit.ML_object_list.Find(i => i.name == name);
        }

        //Get_Background
        public static ML_background get_background(int id)
        {
            return GlobalMoonlit.ML_background_list.Find(i => i.Id == id);
        }

        //Get_Background
        public static ML_background get_background(string name)
        {
            return GlobalMoonlit.ML_background_list.Find(i => i.name == name);
        }
    }
}
