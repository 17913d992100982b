/*
 * Three shared lists of declare, save and load code. reset_mll_code empties them in place, so
 * references held elsewhere see the cleared lists.
 */
using System.Collections.Generic;

namespace MoonlitDLL
{
    public static class ML_storage
    {
        public static void reset_mll_code()
        {
            declare_mll_code.Clear();
            save_mll_code.Clear();
            load_mll_code.Clear();
        }

        public static List<string> declare_mll_code = new List<string>();
        public static List<string> save_mll_code = new List<string>();
        public static List<string> load_mll_code = new List<string>();
    }
}
