using System.Collections.Generic;

namespace MoonlitDLL
{
    //Description: Stores an object's settings, its references to other resources and its events.
    public class ML_object
    {
        public string name;
        public int Id;
        public string path = "";

        public int depth;
        public bool persistent;
        public bool solid;
        public bool visible;

        /// <summary>
        /// Resource references by id; -1 means none.
        /// </summary>
        public int sprite_id = -1;
        public int mask_id = -1;
        public int parent_id = -1;

        /// <summary>
        /// The referenced resources' names, kept while Function.defrag_ML_Resource_IDs renumbers.
        /// </summary>
        public string sprite_defrag;
        public string mask_defrag;
        public string parent_defrag;

        public List<ML_object_event> events_list = new List<ML_object_event>();

        /// <summary>
        /// The last event and action ids handed out within this object.
        /// </summary>
        public int lastEventID = 0;
        public int lastActionID = 0;

        public int getNewEventID()
        {
            lastEventID++;
            return lastEventID;
        }

        public int getNewActionID()
        {
            lastActionID++;
            return lastActionID;
        }
    }
}
