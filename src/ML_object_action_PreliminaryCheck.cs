/*
 * Action holding a list of code lines plus check-step settings stored as strings. The four
 * constructors differ in taking a fresh id from the owning object or a given id, and in keeping
 * the defaults or taking supplied values. Each one calls construct for the fixed name, text and
 * index.
 */
using System.Collections.Generic;

namespace MoonlitDLL
{
    public class ML_object_action_PreliminaryCheck : ML_object_action
    {
        public List<string> code = new List<string>();
        /// <summary>
        /// These defaults stay for the constructors without settings: "0" steps, a "fixed" start
        /// type and a fixed start of "0".
        /// </summary>
        public string checkSteps = "0";
        public string startStepType = "fixed";
        public string fixedStartStep = "0";

        public ML_object_action_PreliminaryCheck(ML_object myObject, List<string> code_, string checkSteps_, string startStepType_, string fixedStartStep_)
        {
            this.action_id = myObject.getNewActionID();
            construct();
            // Lines are added to this action's own list rather than adopting code_. Adding or
            // removing items in code_ afterwards leaves this action unchanged, and a null code_
            // throws at the foreach.
            foreach (string s in code_) { this.code.Add((string)s.Clone()); }
            this.checkSteps = checkSteps_;
            this.startStepType = startStepType_;
            this.fixedStartStep = fixedStartStep_;
        }

        public ML_object_action_PreliminaryCheck(ML_object myObject)
        {
            this.action_id = myObject.getNewActionID();
            construct();
        }

        public ML_object_action_PreliminaryCheck(int action_id_, List<string> code_, string checkSteps_, string startStepType_, string fixedStartStep_)
        {
            this.action_id = action_id_;
            construct();
            foreach (string s in code_) { this.code.Add((string)s.Clone()); }
            this.checkSteps = checkSteps_;
            this.startStepType = startStepType_;
            this.fixedStartStep = fixedStartStep_;
        }

        public ML_object_action_PreliminaryCheck(int action_id_)
        {
            this.action_id = action_id_;
            construct();
        }

        private void construct()
        {
            this.action_name = "PreliminaryCheck";
            this.action_text = "Preliminary Check";
            this.action_index = GlobalMoonlit.Action_PreliminaryCheck_Index;
        }
    }
}
