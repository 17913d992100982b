/*
 * Builds a Repeat action. One constructor takes a fresh id from the object and the other reuses a
 * given id; both set text such as "Repeat 3 times" for times 3.
 */
using System;

namespace MoonlitDLL
{
    public class ML_object_action_Repeat : ML_object_action
    {
        public int times;

        public ML_object_action_Repeat(ML_object myObject, int times_) { action_id = myObject.getNewActionID(); construct(times_); }
        public ML_object_action_Repeat(int action_id_, int times_) { action_id = action_id_; construct(times_); }
        private void construct(int times_)
        {
            action_name = "Repeat"; 
            action_text = "Repeat " + System.Convert.ToString(times_) + " times";
            action_index = GlobalMoonlit.Action_Repeat_Index;
            times = times_;
        }
    }
}
