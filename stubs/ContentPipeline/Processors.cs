// Stand-in for the XNA content pipeline (not served here): the processors that the library names.
// Each writes an .xnb computed from its source file.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Intermediate;

namespace Microsoft.Xna.Framework.Content.Pipeline.Processors
{
    /// <summary>
    /// An image file becomes a Texture2D.
    /// </summary>
    public class TextureProcessor : ContentProcessor
    {
        public override void Process(string sourceFile, string outputFile)
        {
            using (Bitmap bitmap = ContentCompiler.ReadImage(sourceFile))
            {
                ContentCompiler.Write(outputFile, ContentCompiler.Texture2DReader, writer => ContentCompiler.WriteTexture(writer, bitmap));
            }
        }
    }

    /// <summary>
    /// A .spritefont description becomes its font name, size, spacing, style and character range.
    /// </summary>
    public class FontDescriptionProcessor : ContentProcessor
    {
        public override void Process(string sourceFile, string outputFile)
        {
            FontDescription font = new FontDescription(IntermediateSerializer.ReadAsset(sourceFile));
            ContentCompiler.Write(outputFile, "Microsoft.Xna.Framework.Content.SpriteFontReader", writer =>
            {
                writer.Write(font.FontName);
                writer.Write(font.Size);
                writer.Write(font.Spacing);
                writer.Write(font.Style);
                writer.Write((int)font.Start);
                writer.Write((int)font.End);
            });
        }
    }

    /// <summary>
    /// A string array of image files becomes the count and the texture of each listed image.
    /// </summary>
    public class SpriteSheetProcessor : ContentProcessor
    {
        public override void Process(string sourceFile, string outputFile)
        {
            List<string> images = new List<string>();
            foreach (XmlElement item in IntermediateSerializer.ReadAsset(sourceFile).GetElementsByTagName("Item"))
            {
                string image = FindFile(item.InnerText);
                if (image == null) { throw new FileNotFoundException("Sprite sheet image not found: " + item.InnerText); }
                images.Add(image);
            }
            ContentCompiler.Write(outputFile, "SpriteSheetRuntime.SpriteSheetReader", writer =>
            {
                writer.Write(images.Count);
                foreach (string image in images)
                {
                    using (Bitmap bitmap = ContentCompiler.ReadImage(image))
                    {
                        ContentCompiler.WriteTexture(writer, bitmap);
                    }
                }
            });
        }
    }

    /// <summary>
    /// A sound file becomes a SoundEffect holding the file's bytes.
    /// </summary>
    public class SoundEffectProcessor : ContentProcessor
    {
        public override void Process(string sourceFile, string outputFile)
        {
            byte[] data = File.ReadAllBytes(sourceFile);
            ContentCompiler.Write(outputFile, "Microsoft.Xna.Framework.Content.SoundEffectReader", writer => { writer.Write(data.Length); writer.Write(data); });
        }
    }

    /// <summary>
    /// A sound file becomes a Song holding the file's bytes.
    /// </summary>
    public class SongProcessor : ContentProcessor
    {
        public override void Process(string sourceFile, string outputFile)
        {
            byte[] data = File.ReadAllBytes(sourceFile);
            ContentCompiler.Write(outputFile, "Microsoft.Xna.Framework.Content.SongReader", writer => { writer.Write(data.Length); writer.Write(data); });
        }
    }
}
