namespace MoonlitDLL.Export_XNA_PC
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using Microsoft.CSharp;

    // <summary>
    // Error Example:
    //  Type: error CS0103: The name 'HP' does not exist in the current context
    //  Description: 
    //  FileName:
    //  Lines: 
    //  36.    HP = 105;
    //  37.    //test = "hello";
    //  38.    test = test;
    //  39.    //spriteIndex = 0;
    //  40.    //sprite_rotation = 45f;
    //  41.    distPos = distance_to_point(1, 2);
    //  42.
    // </summary>
    public class CSerror
    {
        public string Type;
        public string Description;
        public string FileName;
        public List<CodeLine> AboveLines = new List<CodeLine>();
        public CodeLine ErrorLine = new CodeLine();
        public List<CodeLine> BelowLines = new List<CodeLine>();
    }

    /// <summary>
    /// Pairs the C# compiler's view of an error with the matching editor-side (ML) location.
    /// </summary>
    public class CompileError
    {
        public string Level;
        public int Number;
        public CSerror CS = new CSerror();
        public MLerror ML = new MLerror();
    }
}
