/*
 * Error location fields: resource, event, action, instance and code line. Type defaults to "None".
 */
using System;
using Microsoft.Xna.Framework;

namespace MoonlitDLL.Export_XNA_PC
{
    public class MLerror
    {
        public int ResourceID;
        public int EventID;
        public int ActionID;
        public int InstanceID;
        public int MLL_lineNumber;
        public string Type = "None";
    }
}
