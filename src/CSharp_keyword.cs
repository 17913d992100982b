using System;
using System.Collections.Generic;

namespace MoonlitDLL
{
    //Description: A C# keyword with its description.  Sorting a list of these orders it by name in descending order.
    public class CSharp_keyword : IComparable<CSharp_keyword>
    {
        public string name;
        public string description;

        public CSharp_keyword(string name_, string description_)
        {
            name = name_;
            description = description_;
        }

        public int CompareTo(CSharp_keyword other)
        {
            // Arguments are reversed on purpose, so List.Sort yields descending order, e.g.
            // "while" before "int".
            return other.name.CompareTo(name);
        }

        /// <summary>
        /// Negative when the value sorts before this name, which BinarySearch uses to move right
        /// through a descending list.
        /// </summary>
        public int CompareTo(string value)
        {
            return value.CompareTo(name);
        }

        //Description: Searches a list sorted by CompareTo for a keyword with the given name.
        public static bool BinarySearch(IList<CSharp_keyword> CSharp_keywords, string value)
        {
            int low = 0;
            int high = CSharp_keywords.Count - 1;

            while (low <= high)
            {
                int middle = (low + high) / 2;
                int result = CSharp_keywords[middle].CompareTo(value);

                if (result == 0)
                {
                    return true;
                }

                if (result < 0)
                {
                    low = middle + 1;
                }
                else if (result > 0)
                {
                    high = middle - 1;
                }
            }

            return false;
        }
    }
}
