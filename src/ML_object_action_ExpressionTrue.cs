namespace MoonlitDLL
{
    //Description: Should be considered a qualifier of the function;  Used to test for a conditional, and if
    //true then act based on what is in both it's successors blocks, if false then act on what is in it's successors follow code, that is, not within brakcets.
    public class ML_object_action_ExpressionTrue : ML_object_action
    {
        /// <summary>
        /// When set, the expression is tested for false rather than true.
        /// </summary>
        public bool NOT;
        public string expression = "";

        /// <summary>
        /// Takes a new id from the object; the int overload keeps an id given by the caller.
        /// </summary>
        public ML_object_action_ExpressionTrue(ML_object myObject, string expression_, bool NOT_)
        {
            action_id = myObject.getNewActionID();
            construct(expression_, NOT_);
        }

        public ML_object_action_ExpressionTrue(int action_id_, string expression_, bool NOT_)
        {
            action_id = action_id_;
            construct(expression_, NOT_);
        }

        private void construct(string expression_, bool NOT_)
        {
            expression = expression_;
            NOT = NOT_;
            action_name = GlobalMoonlit.Action_ExpressionTrue_Name;
            action_text = GlobalMoonlit.Action_ExpressionTrue_Text;
            action_index = GlobalMoonlit.Action_ExpressionTrue_Index;
        }
    }
}
