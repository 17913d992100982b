// Stand-in for the XNA content pipeline (not served here): the processors' common base.
using System;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace Microsoft.Xna.Framework.Content.Pipeline
{
    public abstract class ContentProcessor
    {
        /// <summary>
        /// Reads sourceFile and writes the built asset to outputFile.
        /// </summary>
        public abstract void Process(string sourceFile, string outputFile);

        /// <summary>
        /// The processor of that name, or null when there is none.
        /// </summary>
        public static ContentProcessor Create(string name)
        {
            switch (name)
            {
                case "TextureProcessor": return new TextureProcessor();
                case "FontDescriptionProcessor": return new FontDescriptionProcessor();
                case "SpriteSheetProcessor": return new SpriteSheetProcessor();
                case "SoundEffectProcessor": return new SoundEffectProcessor();
                case "SongProcessor": return new SongProcessor();
                default: return null;
            }
        }

        /// <summary>
        /// The full path of the file, found whatever the letter case of its name and with runs of
        /// backslashes read as separators, as on Windows; a relative path is taken from the current
        /// directory. Null when there is no such file.
        /// </summary>
        public static string FindFile(string path)
        {
            path = Path.GetFullPath(Regex.Replace(path, @"\\+", Path.DirectorySeparatorChar.ToString()));
            if (File.Exists(path)) { return path; }
            string directory = Path.GetDirectoryName(path);
            if (!Directory.Exists(directory)) { return null; }
            foreach (string file in Directory.GetFiles(directory))
            {
                if (string.Equals(Path.GetFileName(file), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase)) { return file; }
            }
            return null;
        }
    }
}
