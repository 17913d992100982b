/*
 * Holds code lines as an action. The id comes from the owning object or is given directly, and the
 * lines are then copied into the action's own list.
 */
using System.Collections.Generic;

namespace MoonlitDLL
{
    // Executes a piece of code
    public class ML_object_action_PieceOfCode : ML_object_action
    {
        public List<string> code = new List<string>();
        public ML_object_action_PieceOfCode(ML_object myObject, List<string> code_)
        {
            action_id = myObject.getNewActionID();
            construct(code_);
        }
        public ML_object_action_PieceOfCode(int action_id_, List<string> code_)
        {
            action_id = action_id_;
            construct(code_);
        }
        private void construct(List<string> code_)
        {
            action_name = "PieceOfCode";
            action_text = "Execute a piece of code";
            action_index = (int)action_index_enum.PieceOfCode;
            // Copying into a new list keeps later changes to the caller's list out of this action.
            // A null list throws here.
            foreach (string line in code_)
            {
                code.Add((string)line.Clone());
            }
        }
    }
}
