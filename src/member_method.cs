/*
 * Describes a method by type, name, description and parameter list. The two-argument constructor
 * leaves name null.
 */
using System.Collections.Generic;

namespace MoonlitDLL
{
    public class member_method
    {
        public string name;
        public string type;
        public string description;
        /// <summary>
        /// Parameters start empty and are added after construction.
        /// </summary>
        public List<member_field> parameter_list = new List<member_field>();

        public member_method(string type_, string description_)
        {
            type = type_;
            description = description_;
        }

        public member_method(string type_, string name_, string description_)
        {
            name = name_;
            type = type_;
            description = description_;
        }
    }
}
