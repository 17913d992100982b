/*
 * Holds one line of code with its line and column numbers.
 */
namespace MoonlitDLL.Export_XNA_PC
{
    public class CodeLine
    {
        public int Line;
        public int Column;
        public string FullLine;
    }
}
