/*
 * Base action data: name, text, index, and an id property that simply wraps its backing field.
 */
namespace MoonlitDLL
{
    public class ML_object_action
    {
        public string action_name;
        public string action_text;
        public int action_index;
        private int action_id_;
        public int action_id
        {
            get { return action_id_; }
            set
            {
                action_id_ = value;
            }
        }
    }
}
