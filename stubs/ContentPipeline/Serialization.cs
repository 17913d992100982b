// Stand-in for the XNA content pipeline (not served here): reading XnaContent XML and writing
// .xnb files.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace Microsoft.Xna.Framework.Content.Pipeline.Serialization.Intermediate
{
    public static class IntermediateSerializer
    {
        /// <summary>
        /// The Asset element of an XnaContent file, whitespace kept (a character range may start
        /// at a space).
        /// </summary>
        public static XmlElement ReadAsset(string file)
        {
            XmlDocument document = new XmlDocument();
            document.PreserveWhitespace = true;
            document.XmlResolver = null;
            document.Load(file);
            XmlElement asset = document.DocumentElement == null ? null : document.DocumentElement["Asset"];
            if (asset == null) { throw new InvalidDataException(file + " has no XnaContent Asset element."); }
            return asset;
        }
    }
}

namespace Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler
{
    public static class ContentCompiler
    {
        public const string Texture2DReader = "Microsoft.Xna.Framework.Content.Texture2DReader";

        /// <summary>
        /// Writes an uncompressed XNB for Windows, version 5: "XNBw", version, flags, file size,
        /// one type reader, no shared resources, then the object that writeObject writes.
        /// </summary>
        public static void Write(string outputFile, string readerName, Action<BinaryWriter> writeObject)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(body);
            Write7BitEncodedInt(writer, 1);
            writer.Write(readerName);
            writer.Write(0);
            Write7BitEncodedInt(writer, 0);
            Write7BitEncodedInt(writer, 1);
            writeObject(writer);
            writer.Flush();

            using (BinaryWriter file = new BinaryWriter(File.Create(outputFile)))
            {
                file.Write(new byte[] { (byte)'X', (byte)'N', (byte)'B', (byte)'w', 5, 0 });
                file.Write((uint)(10 + body.Length));
                file.Write(body.ToArray());
            }
        }

        /// <summary>
        /// A Texture2D: SurfaceFormat Color (0), width, height, one mip level and its RGBA bytes.
        /// </summary>
        public static void WriteTexture(BinaryWriter writer, Bitmap bitmap)
        {
            int width = bitmap.Width, height = bitmap.Height;
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            byte[] row = new byte[width * 4];
            writer.Write(0);
            writer.Write(width);
            writer.Write(height);
            writer.Write(1);
            writer.Write(width * height * 4);
            for (int y = 0; y < height; y++)
            {
                Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                for (int x = 0; x < width; x++)
                {
                    writer.Write(new byte[] { row[x * 4 + 2], row[x * 4 + 1], row[x * 4], row[x * 4 + 3] });
                }
            }
            bitmap.UnlockBits(data);
        }

        /// <summary>
        /// The image as a 32-bit bitmap, with the file closed again.
        /// </summary>
        public static Bitmap ReadImage(string file)
        {
            using (FileStream stream = File.OpenRead(file))
            using (Image image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }

        private static void Write7BitEncodedInt(BinaryWriter writer, int value)
        {
            while (value >= 0x80)
            {
                writer.Write((byte)(value | 0x80));
                value >>= 7;
            }
            writer.Write((byte)value);
        }
    }
}
