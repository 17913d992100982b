namespace MoonlitDLL
{
    //Description: Tests for a collision with the event's object; a collision event's actions run within its block.
    public class ML_object_action_CollisionCheck : ML_object_action
    {
        public ML_object_action_CollisionCheck(ML_object myObject)
        {
            action_id = myObject.getNewActionID();
            construct();
        }

        public ML_object_action_CollisionCheck(int action_id_)
        {
            action_id = action_id_;
            construct();
        }

        private void construct()
        {
            action_name = GlobalMoonlit.Action_CollisionCheck_Name;
            action_text = GlobalMoonlit.Action_CollisionCheck_Text;
            action_index = GlobalMoonlit.Action_CollisionCheck_Index;
        }
    }
}
