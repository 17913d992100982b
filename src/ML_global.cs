/*
 * One static string list shared by all callers; reset_mll_code empties it in place.
 */
using System.Collections.Generic;

namespace MoonlitDLL
{
    public static class ML_global
    {
        public static List<string> mll_code = new List<string>();
//  Reset the Moonlit code collection.
        public static void reset_mll_code()
        {
            mll_code.Clear();
        }
    }
}
