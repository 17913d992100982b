/*
 * Call-inherited action: its name, text and index come from GlobalMoonlit's CallInherited
 * constants, and its id comes either from the owning object's counter or from the caller.
 */
namespace MoonlitDLL
{
    //Description: Calls the parent object's event of the same kind.
    public class ML_object_action_CallInherited : ML_object_action
    {
        /// <summary>
        /// Takes the object's next action id, advancing its lastActionID.
        /// </summary>
        public ML_object_action_CallInherited(ML_object myObject)
        {
            action_id = myObject.getNewActionID();
            construct();
        }

        /// <summary>
        /// Keeps the given id; no object counter advances.
        /// </summary>
        public ML_object_action_CallInherited(int action_id_)
        {
            action_id = action_id_;
            construct();
        }

        private void construct()
        {
            action_name = GlobalMoonlit.Action_CallInherited_Name;
            action_text = GlobalMoonlit.Action_CallInherited_Text;
            action_index = GlobalMoonlit.Action_CallInherited_Index;
        }
    }
}
