/*
 * Plain record of one reported error: a description plus the file name, line and column it points
 * at, set field by field or through the four-argument constructor.
 */
using System.Windows.Forms;
using MoonlitDLL;


namespace MoonlitDLL
{
    public class CError
    {
        public string Description;
        public string FileName;
        public int Line;
        public int Column;

        public CError() { }

        public CError(string Description_, string FileName_, int Line_, int Column_)
        {
            Description = Description_;
            FileName = FileName_;
            Line = Line_;
            Column = Column_;
        }


    }
}
