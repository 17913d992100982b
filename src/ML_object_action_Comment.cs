/*
 * Stores a comment action's lines and fills in its name, index and display text. Both constructors
 * set action_id, one taking a new id from the owning object and one using a given id, and then
 * share construct.
 */
using System.Collections.Generic;

namespace MoonlitDLL
{
    //Description: Is a line of code that should always be ignored during compile
    public class ML_object_action_Comment : ML_object_action
    {
        public List<string> comment;

        public ML_object_action_Comment(ML_object myObject, List<string> comment_)
        {
            action_id = myObject.getNewActionID();
            construct(comment_);
        }

        public ML_object_action_Comment(int action_id_, List<string> comment_)
        {
            action_id = action_id_;
            construct(comment_);
        }

        private void construct(List<string> comment_)
        {
            comment = comment_;

            action_name = GlobalMoonlit.Action_Comment_Name;

            // The first comment line becomes the displayed text; an empty list shows an empty
            // string. A null list throws here.
            if (comment.Count > 0)
            {
                action_text = comment[0];
            }
            else
            {
                action_text = "";
            }

            action_index = GlobalMoonlit.Action_Comment_Index;
        }
    }
}
