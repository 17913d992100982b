/*
 * Names and types a code section. Its event, action and instance ids and its start and end lines
 * stay -1 until assigned.
 */
using System;

namespace MoonlitDLL.Export_XNA_PC
{
    public class MLL_codeSection
    {
        public string Type = "";
        public string Name = "";

        public int EventID = -1;
        public int ActionID = -1;
        public int InstanceID = -1;

        public int startLine = -1;
        public int endLine = -1;

        public MLL_codeSection(string Type_, string Name_)
        {
            Type = Type_;
            Name = Name_;
        }
    }
}
