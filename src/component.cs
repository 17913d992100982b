/*
 * Holds a component's name and description, with field and method lists that are empty after
 * construction.
 */
using System.Collections.Generic;

namespace MoonlitDLL
{
    public class component
    {
        public string name;
        public string description;
        public List<member_field> variable_list = new List<member_field>();
        public List<member_method> method_list = new List<member_method>();

        public component(string name_, string description_)
        {
            name = name_;
            description = description_;
        }
    }
}
