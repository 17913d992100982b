// Stand-in for the XNA framework's content manager (XNA is not served here): loads the texture
// .xnb files that the stand-in content pipeline writes (stubs/ContentPipeline).
using System;
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }

    public class ContentManager
    {
        private IServiceProvider serviceProvider;

        public string RootDirectory { get; set; }

        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            if (serviceProvider == null) { throw new ArgumentNullException("serviceProvider"); }
            this.serviceProvider = serviceProvider;
            RootDirectory = rootDirectory;
        }

        /// <summary>
        /// Reads RootDirectory/assetName.xnb: the XNB header ("XNB", platform, version 5, flags,
        /// size), the type readers, then a Texture2D (format, width, height, mip levels, and the
        /// first level's RGBA bytes).
        /// </summary>
        public T Load<T>(string assetName)
        {
            string file = Path.Combine(RootDirectory, assetName + ".xnb");
            if (!File.Exists(file)) { throw new ContentLoadException("Error loading \"" + assetName + "\". File not found."); }
            IGraphicsDeviceService service = serviceProvider.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService;
            if (service == null) { throw new ContentLoadException("Error loading \"" + assetName + "\". No Graphics Device Service."); }

            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                if (new string(reader.ReadChars(3)) != "XNB") { throw new ContentLoadException("Error loading \"" + assetName + "\". Bad XNB magic."); }
                reader.ReadByte();
                if (reader.ReadByte() != 5) { throw new ContentLoadException("Error loading \"" + assetName + "\". Bad XNB version."); }
                reader.ReadByte();
                reader.ReadUInt32();
                int readerCount = Read7BitEncodedInt(reader);
                string readerName = null;
                for (int i = 0; i < readerCount; i++)
                {
                    string name = reader.ReadString();
                    reader.ReadInt32();
                    if (i == 0) { readerName = name; }
                }
                Read7BitEncodedInt(reader);
                Read7BitEncodedInt(reader);
                if (typeof(T) != typeof(Texture2D) || readerName == null || !readerName.StartsWith("Microsoft.Xna.Framework.Content.Texture2DReader"))
                {
                    throw new ContentLoadException("Error loading \"" + assetName + "\". It is not a " + typeof(T).Name + ".");
                }

                reader.ReadInt32();
                int width = reader.ReadInt32();
                int height = reader.ReadInt32();
                reader.ReadInt32();
                byte[] bytes = reader.ReadBytes(reader.ReadInt32());
                Texture2D texture = new Texture2D(service.GraphicsDevice, width, height);
                for (int i = 0; i < texture.pixels.Length; i++)
                {
                    texture.pixels[i] = new Color(bytes[i * 4], bytes[i * 4 + 1], bytes[i * 4 + 2], bytes[i * 4 + 3]);
                }
                return (T)(object)texture;
            }
        }

        private static int Read7BitEncodedInt(BinaryReader reader)
        {
            int result = 0;
            int shift = 0;
            byte b;
            do
            {
                b = reader.ReadByte();
                result |= (b & 0x7F) << shift;
                shift += 7;
            } while ((b & 0x80) != 0);
            return result;
        }
    }
}
