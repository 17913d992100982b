/*
 * Else action with the fixed name and text "Else" and GlobalMoonlit's Else index; its id comes
 * from the object's counter or from the caller.
 */
namespace MoonlitDLL
{
    public class ML_object_action_Else : ML_object_action
    {
        public ML_object_action_Else(ML_object myObject) { action_id = myObject.getNewActionID(); construct(); }
        public ML_object_action_Else(int action_id_) { action_id = action_id_; construct(); }
        private void construct()
        { 
            action_name = "Else"; 
            action_text = "Else";
            action_index = GlobalMoonlit.Action_Else_Index;
        }
    }
}
