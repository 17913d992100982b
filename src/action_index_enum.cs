/*
 * Gives the built-in actions' index values names that code can compare or switch on.
 */
namespace MoonlitDLL
{
    /// <summary>
    /// The built-in actions' action_index values, as GlobalMoonlit's Action_*_Index constants.
    /// </summary>
    public enum action_index_enum
    {
        /// <summary>
        /// Each member takes its value from the matching GlobalMoonlit constant, so casting an
        /// action's action_index to this enum gives its name; for example, an Else action's index
        /// casts to Else.
        /// </summary>
        CallInherited = GlobalMoonlit.Action_CallInherited_Index,
        CloseBlock = GlobalMoonlit.Action_CloseBlock_Index,
        Comment = GlobalMoonlit.Action_Comment_Index,
        Else = GlobalMoonlit.Action_Else_Index,
        ExitEvent = GlobalMoonlit.Action_ExitEvent_Index,
        ExpressionTrue = GlobalMoonlit.Action_ExpressionTrue_Index,
        OpenBlock = GlobalMoonlit.Action_OpenBlock_Index,
        PieceOfCode = GlobalMoonlit.Action_PieceOfCode_Index,
        Repeat = GlobalMoonlit.Action_Repeat_Index,
        PreliminaryCheck = GlobalMoonlit.Action_PreliminaryCheck_Index,
        CollisionCheck = GlobalMoonlit.Action_CollisionCheck_Index,
    }
}
