/*
 * An object event with a type, a name, an id and an ordered list of actions. Constructors taking
 * the owning object draw a new event id from it, and those taking an int reuse that id.
 * collision_id stays -1 unless a collision constructor supplies one.
 */
using System.Collections.Generic;

namespace MoonlitDLL
{
    public class ML_object_event
    {
        private int event_id_;
        public string event_type;
        public string event_name;
        public List<ML_object_action> Actions = new List<ML_object_action>();
        public int collision_id = -1;

        public int event_id
        {
            get { return event_id_; }
            set
            {
                event_id_ = value;
            }
        }
        public string collision_id_defrag;

        public ML_object_event(ML_object myObject, string event_type_, string event_name_)
        {
            this.event_id = myObject.getNewEventID();
            this.event_type = event_type_;
            this.event_name = event_name_;
        }

        public ML_object_event(ML_object myObject, string event_type_, string event_name_, int collision_id_)
        {
            this.event_id = myObject.getNewEventID();
            this.event_type = event_type_;
            this.event_name = event_name_;
            this.collision_id = collision_id_;
        }

        public ML_object_event(int event_id_, string event_type_, string event_name_)
        {
            this.event_id = event_id_;
            this.event_type = event_type_;
            this.event_name = event_name_;
        }

        public ML_object_event(int event_id_, string event_type_, string event_name_, int collision_id_)
        {
            this.event_id = event_id_;
            this.event_type = event_type_;
            this.event_name = event_name_;
            this.collision_id = collision_id_;
        }

        /// <summary>
        /// Wraps the existing actions in a collision guard, and the fixed insert positions only
        /// work in this order. Example: actions [A, B] become [PreliminaryCheck, OpenBlock,
        /// CollisionCheck, OpenBlock, A, B, CloseBlock, CloseBlock], so each OpenBlock gets a
        /// matching CloseBlock. A second call wraps them again.
        /// </summary>
        public void addCollisionActions(ML_object myObject)
        {
            Actions.Insert(0, new ML_object_action_PreliminaryCheck(myObject));
            Actions.Insert(1, new ML_object_action_OpenBlock(myObject));
            Actions.Insert(2, new ML_object_action_CollisionCheck(myObject));
            Actions.Insert(3, new ML_object_action_OpenBlock(myObject));
            Actions.Add(new ML_object_action_CloseBlock(myObject));
            Actions.Add(new ML_object_action_CloseBlock(myObject));
        }
    }
}
