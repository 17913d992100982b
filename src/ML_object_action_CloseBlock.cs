/*
 * Action marking the end of a block. Both constructors set the same name, text and index through
 * construct; one takes a fresh id from the owning object, the other takes a given id.
 */
namespace MoonlitDLL
{
    public class ML_object_action_CloseBlock : ML_object_action
    {
        public ML_object_action_CloseBlock(ML_object myObject)
        {
            this.action_id = myObject.getNewActionID();
            construct();
        }

        public ML_object_action_CloseBlock(int action_id_)
        {
            this.action_id = action_id_;
            construct();
        }

        private void construct()
        {
            this.action_name = "CloseBlock";
            this.action_text = "End of a block";
            this.action_index = GlobalMoonlit.Action_CloseBlock_Index;
        }
    }
}
