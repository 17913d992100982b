/*
 * Stores the exit-event action. Its constructors only differ in where action_id comes from: a new
 * id from the owning object, or a given one. The name, text and index come from GlobalMoonlit
 * constants.
 */
namespace MoonlitDLL
{
    //Description: Used for exiting any event type.
    public class ML_object_action_ExitEvent : ML_object_action
    {
        public ML_object_action_ExitEvent(ML_object myObject)
        {
            action_id = myObject.getNewActionID();
            construct();
        }

        public ML_object_action_ExitEvent(int action_id_)
        {
            action_id = action_id_;
            construct();
        }

        private void construct()
        {
            action_name = GlobalMoonlit.Action_ExitEvent_Name;
            action_text = GlobalMoonlit.Action_ExitEvent_Text;
            action_index = GlobalMoonlit.Action_ExitEvent_Index;
        }
    }
}
