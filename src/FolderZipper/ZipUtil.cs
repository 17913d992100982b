using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Checksum;

namespace FolderZipper
{
    /// <summary>
    /// Static helpers that pack a folder tree into a zip and unpack one, with an optional password.
    /// </summary>
    public static class ZipUtil
    {
        public static void ZipFiles(string inputFolderPath, string outputPathAndFile, string password)
        {
            ArrayList ar = GenerateFileList(inputFolderPath); // generate file list
            // Entry names are relative to the input folder's parent, so the folder's own name
            // becomes the archive root. For example, "C:\Proj\Game\a.txt" with parent "C:\Proj" (7
            // chars) trims 8 chars, leaving "Game\a.txt".
            // A trailing separator is dropped first, or the parent would be the folder itself.
            int TrimLength = (Directory.GetParent(inputFolderPath.TrimEnd('\\', '/')).ToString()).Length;
            // find number of chars to remove     // from orginal file path
            TrimLength += 1; //remove '\'
            FileStream ostream;
            byte[] obuffer;
            string outPath = outputPathAndFile;
            using (ZipOutputStream oZipStream = new ZipOutputStream(File.Create(outPath))) // create zip stream
            {
                // A null or empty password leaves the archive unencrypted.
                if (password != null && password != String.Empty)
                    oZipStream.Password = password;
                oZipStream.SetLevel(9); // maximum compression
                ZipEntry oZipEntry;
                foreach (string Fil in ar) // for each file, generate a zipentry
                {
                    oZipEntry = new ZipEntry(Fil.Remove(0, TrimLength));
                    oZipStream.PutNextEntry(oZipEntry);

                    // Names ending in "/" are the empty directories added by GenerateFileList; they
                    // get a header but no data.
                    if (!Fil.EndsWith("/"))
                    {
                        using (ostream = File.OpenRead(Fil))
                        {
                            obuffer = new byte[ostream.Length];
                            ostream.Read(obuffer, 0, obuffer.Length);
                            oZipStream.Write(obuffer, 0, obuffer.Length);
                        }
                    }
                }
                oZipStream.Finish();
            }

        }
        /// <summary>
        /// Recursively lists every file under Dir. A directory with no files and no subdirectories
        /// is listed as its path plus "/" so that it still appears in the zip.
        /// </summary>
        private static ArrayList GenerateFileList(string Dir)
        {
            ArrayList fils = new ArrayList();
            bool Empty = true;
            foreach (string file in Directory.GetFiles(Dir)) // add each file in directory
            {
                fils.Add(file);
                Empty = false;
            }

            if (Empty)
            {
                if (Directory.GetDirectories(Dir).Length == 0)
                // if directory is completely empty, add it
                {
                    fils.Add(Dir + "/");
                }
            }

            foreach (string dirs in Directory.GetDirectories(Dir)) // recursive
            {
                foreach (object obj in GenerateFileList(dirs))
                {
                    fils.Add(obj);
                }
            }
            return fils; // return file list
        }
        /// <summary>
        /// Extracts every entry under outputFolder, keeping the entry's relative path.
        /// </summary>
        public static void UnZipFiles(string zipPathAndFile, string outputFolder, string password, bool deleteZipFile)
        {
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipPathAndFile)))
            {
                if (password != null && password != String.Empty)
                    s.Password = password;
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string directoryName = outputFolder;
                    string fileName = Path.GetFileName(theEntry.Name);
                    // create directory           
                    if (directoryName != "")
                    {
                        Directory.CreateDirectory(directoryName);
                    }

                    // Entries with no file name, such as directory entries, are not written, and
                    // neither is any entry whose name contains ".ini".
                    if (fileName != String.Empty && theEntry.Name.IndexOf(".ini") < 0)
                    {
                        string fullPath = directoryName + "\\" + theEntry.Name;
                        // Drops a space that directly follows a backslash in the built path.
                        fullPath = fullPath.Replace("\\ ", "\\");
                        // Skips any entry whose resolved path lands outside outputFolder, for example
                        // through "..".
                        if (!IsInsideFolder(directoryName, fullPath))
                        {
                            continue;
                        }
                        string fullDirPath = Path.GetDirectoryName(fullPath);
                        if (!Directory.Exists(fullDirPath)) Directory.CreateDirectory(fullDirPath);
                        using (FileStream streamWriter = File.Create(fullPath))
                        {
                            int size = 2048;
                            byte[] data = new byte[2048];
                            // Copies the current entry in 2048-byte chunks until Read returns 0 at the end
                            // of the entry.
                            while (true)
                            {
                                size = s.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }

                    }
                }
            }
            // The zip is deleted only after the stream is closed. An exception earlier in the
            // method closes it and leaves the file in place.
            if (deleteZipFile)
                File.Delete(zipPathAndFile);
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            // The trailing separator stops a sibling folder like "C:\Out2" from matching the base
            // "C:\Out". The comparison ignores case, as Windows paths do.
            string basePath = Path.GetFullPath(folder + "\\");
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            string targetPath = Path.GetFullPath(path);
            return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
    }
}
