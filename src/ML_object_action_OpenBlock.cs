/*
 * Creates the OpenBlock action. It either draws a fresh id from the owning object or reuses a
 * given one, and both paths then set the same name, text and index.
 */
namespace MoonlitDLL
{
    // Opens a block
    public class ML_object_action_OpenBlock : ML_object_action
    {
        public ML_object_action_OpenBlock(ML_object myObject)
        {
            action_id = myObject.getNewActionID();
            construct();
        }
        public ML_object_action_OpenBlock(int action_id_)
        {
            action_id = action_id_;
            construct();
        }
        private void construct()
        {
            action_name = "OpenBlock";
            action_text = "Start of a block";
            action_index = (int)action_index_enum.OpenBlock;
        }
    }
}
