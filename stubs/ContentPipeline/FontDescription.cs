// Stand-in for the XNA content pipeline (not served here): a .spritefont description.
using System.Globalization;
using System.IO;
using System.Xml;

namespace Microsoft.Xna.Framework.Content.Pipeline.Graphics
{
    public class FontDescription
    {
        public string FontName;
        public float Size;
        public float Spacing;
        public string Style;
        public char Start;
        public char End;

        /// <summary>
        /// Reads the Asset element of a .spritefont file; its first character region gives Start
        /// and End.
        /// </summary>
        public FontDescription(XmlElement asset)
        {
            FontName = Text(asset, "FontName");
            Size = float.Parse(Text(asset, "Size"), CultureInfo.InvariantCulture);
            Spacing = float.Parse(Text(asset, "Spacing"), CultureInfo.InvariantCulture);
            Style = Text(asset, "Style");
            XmlElement regions = asset["CharacterRegions"];
            XmlElement region = regions == null ? null : regions["CharacterRegion"];
            if (region == null) { throw new InvalidDataException("The font description has no CharacterRegion."); }
            Start = Text(region, "Start")[0];
            End = Text(region, "End")[0];
        }

        private static string Text(XmlElement parent, string name)
        {
            XmlElement element = parent[name];
            if (element == null || element.InnerText.Length == 0) { throw new InvalidDataException("The font description has no " + name + "."); }
            return element.InnerText;
        }
    }
}
