/*
 * Holds process-wide state shared by the editor, compiler and server builds: which app is running,
 * compile abort flags, the resource lists with their index counters, project and assembly
 * metadata, and the exported XNA resource lists. It also fixes the numeric indexes and display
 * names used for events and built-in actions. Every member is static, so all callers read and
 * write one shared copy.
 */
using System;
using System.Collections.Generic;

namespace MoonlitDLL
{
    //Description: This is a global class that holds variables available throughout the entire program.
    public static class GlobalMoonlit
    {
        /// <summary>
        /// Each enum is declared together with the static field that holds its current value;
        /// thisApp starts as Moonlit.
        /// </summary>
        public enum AppType { Moonlit, Compiler, Server, }; public static AppType thisApp = AppType.Moonlit;

        /// <summary>
        /// compileType starts as Internal.
        /// </summary>
        public enum ServerType { Internal, LAN, Godaddy, }; public static ServerType compileType = ServerType.Internal;
        /// <summary>
        /// Two separate abort flags, one per compile thread; the export methods shown here check
        /// compileAborted_thread2 before each unit of work.
        /// </summary>
        public static bool compileAborted_thread1 = false;
        public static bool compileAborted_thread2 = false;
        public static string DES_password = "CHANGEME";
        public static string serverLAN_name = "lan-host.example";
        /// <summary>
        /// Shared list that compile errors are gathered into.
        /// </summary>
        public static List<MoonlitDLL.Export_XNA_PC.CompileError> compileErrors_list = new List<MoonlitDLL.Export_XNA_PC.CompileError>();
        public static List<treeViewItem> treeViewItem_list = new List<treeViewItem>();
        public static List<treeViewPath> treeViewPath_list = new List<treeViewPath>();

        /// <summary>
        /// Each ML_ resource list sits beside a Last_..._Index counter starting at 0; path,
        /// timeline and group have a counter but no list.
        /// </summary>
        public static List<ML_sprite> ML_sprite_list = new List<ML_sprite>(); public static int Last_Sprite_Index = 0;
        public static List<ML_sound> ML_sound_list = new List<ML_sound>(); public static int Last_Sound_Index = 0;
        public static List<ML_background> ML_background_list = new List<ML_background>(); public static int Last_Background_Index = 0;
        public static int Last_Path_Index = 0;
        public static List<ML_script> ML_script_list = new List<ML_script>(); public static int Last_Script_Index = 0;
        public static List<ML_font> ML_font_list = new List<ML_font>(); public static int Last_Font_Index = 0;
        public static int Last_Timeline_Index = 0;
        public static List<ML_object> ML_object_list = new List<ML_object>(); public static int Last_Object_Index = 0;
        public static List<ML_room> ML_room_list = new List<ML_room>(); public static int Last_Room_Index = 0;
        public static int Last_Group_Index = 0;
        /// <summary>
        /// These two counters start at 100000 and 10000000, not at 0.
        /// </summary>
        public static int Last_Instance_Index = 100000;
        public static int Last_Tile_Index = 10000000;
        public static string Project_Extension = null;
        public static string Project_firstroom_name = "firstroom";
        /// <summary>
        /// These GUIDs are generated once, when the class is first used, so each run of the program
        /// gets new values until they are reassigned.
        /// </summary>
        public static string Project_ID = Guid.NewGuid().ToString();
        public static string Project_xnaID = Guid.NewGuid().ToString();
        public static string assembly_typelib_id = Guid.NewGuid().ToString();
        public static string assembly_title = "";
        public static string assembly_product = "";
        public static string assembly_description = "";
        public static string assembly_company = "";
        public static string assembly_copyright = "";
        public static string assembly_trademark = "";
        public static string assembly_culture = "";

        /// <summary>
        /// These XNA_ lists are what the export code reads; background_resource walks
        /// XNA_background_list.
        /// </summary>
        public static List<XNA_sprite> XNA_sprite_list = new List<XNA_sprite>();
        public static List<XNA_sound> XNA_sound_list = new List<XNA_sound>();
        public static List<XNA_background> XNA_background_list = new List<XNA_background>();
        public static List<XNA_font> XNA_font_list = new List<XNA_font>();

        /// <summary>
        /// All three branches compute depth / 20000000 + 0.5. Example: 1000000 gives 0.55 and
        /// -2000000 gives 0.4, so only depths from -10000000 to 10000000 stay within 0..1.
        /// </summary>
        public static float convert_depth(float depth_)
        {
            //convert depth to XNA's layer depth of 0.0f - 1.0f: 1f being farthest.
            if (depth_ == 0)
            {
                depth_ = 0.5f;
            }
            else if (depth_ > 0)
            {
                depth_ = ((depth_ / 20000000f)) + 0.5f;
            }
            else if (depth_ < 0)
            {
                depth_ = -(Math.Abs(depth_) / 20000000f) + 0.5f;
            }

            // A NaN input matches none of the branches and is returned unchanged.
            return depth_;
        }

        //------------------
        //  Action's index
        //------------------
        public const int Event_Members_Index = 0;
        /// <summary>
        /// Event indexes run from 0 to 12 with no gaps.
        /// </summary>
        public const int Event_Create_Index = 1;
        public const int Event_Destroy_Index = 2;
        public const int Event_Alarm_Index = 3;
        public const int Event_Step_Index = 4;
        public const int Event_Collision_Index = 5;
        public const int Event_Keyboard_Index = 6;
        public const int Event_Controller_Index = 7;
        public const int Event_Mouse_Index = 8;
        public const int Event_Other_Index = 9;
        public const int Event_Draw_Index = 10;
        public const int Event_KeyPress_Index = 11;
        public const int Event_KeyRelease_Index = 12;

        //----------
        //  Action
        //----------
        // Hard coded built in actions
        public const string Action_CallInherited_Name = "CallInherited";
        /// <summary>
        /// Each built-in action has a Name, a display Text and an Index constant. The action
        /// subclasses copy these into action_name, action_text and action_index.
        /// </summary>
        public const string Action_CloseBlock_Name = "CloseBlock";
        public const string Action_Comment_Name = "Comment";
        public const string Action_Else_Name = "Else";
        public const string Action_ExitEvent_Name = "ExitEvent";
        public const string Action_ExpressionTrue_Name = "ExpressionTrue";
        public const string Action_OpenBlock_Name = "OpenBlock";
        public const string Action_PieceOfCode_Name = "PieceOfCode";
        public const string Action_Repeat_Name = "Repeat";
        public const string Action_PreliminaryCheck_Name = "PreliminaryCheck";
        public const string Action_CollisionCheck_Name = "CollisionCheck";
        public const string Action_CallInherited_Text = "Call the parent event";
        public const string Action_CloseBlock_Text = "End of a block";
        public const string Action_Comment_Text = "";
        public const string Action_Else_Text = "Else";
        public const string Action_ExitEvent_Text = "Exit this event";
        public const string Action_ExpressionTrue_Text = "If an expression is true";
        public const string Action_OpenBlock_Text = "Start of a block";
        public const string Action_PieceOfCode_Text = "Execute a piece of code";
        public const string Action_Repeat_Text = "Repeat # times";
        public const string Action_PreliminaryCheck_Text = "Preliminary Check";
        public const string Action_CollisionCheck_Text = "Test Collision with Object";
        // Action_index is what will be compared to, and not the array index
        // ML_object.Last_action_index will always advance to a number greater than any action_index in built in actions
        // Primarily used during merging code lines of built in actions
        public const int Action_CallInherited_Index = 0;
        public const int Action_CloseBlock_Index = 1;
        public const int Action_Comment_Index = 2;
        public const int Action_Else_Index = 3;
        public const int Action_ExitEvent_Index = 4;
        public const int Action_ExpressionTrue_Index = 5;
        public const int Action_OpenBlock_Index = 6;
        public const int Action_PieceOfCode_Index = 7;
        public const int Action_Repeat_Index = 8;
        public const int Action_PreliminaryCheck_Index = 9;
        public const int Action_CollisionCheck_Index = 10;
    }
}
