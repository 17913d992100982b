using System.Collections.Generic;

namespace MoonlitDLL
{
    /// <summary>
    /// A named group of C# member methods.
    /// </summary>
    public class member_function
    {
        public string name;
        public List<member_method> method_list = new List<member_method>();

        /// <summary>
        /// The method list starts empty and is filled by the caller.
        /// </summary>
        public member_function(string name_)
        {
            name = name_;
        }
    }
}
