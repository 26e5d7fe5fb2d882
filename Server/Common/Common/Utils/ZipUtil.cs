/*
 * ZipUtil unpacks a zip file on disk into a folder, one entry at a time, using
 * System.IO.Compression and keeping no state.
 */
using System.IO;
using System.IO.Compression;

namespace MELREVIO.Server.Common.Utils
{
    public static class ZipUtil
    {
        /// <summary>Extracts every entry of the zip file into <paramref name="targetDir"/>, replacing existing files.</summary>
        public static void DeCompressionZip(string zipFilePath, string targetDir)
        {
            string root = Path.GetFullPath(targetDir);
            using (FileStream stream = File.OpenRead(zipFilePath))
            using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string path = Path.GetFullPath(Path.Combine(root, entry.FullName));
                    // Names ending in a slash or backslash are folder entries, so they get a
                    // folder and no file.
                    if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
                    {
                        Directory.CreateDirectory(path);
                        continue;
                    }
                    // A parent folder is made for every file, so archives without folder entries
                    // still extract. CreateDirectory does nothing if the folder already exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    using (Stream input = entry.Open())
                    using (FileStream output = File.Create(path))
                    {
                        input.CopyTo(output);
                    }
                }
            }
        }
    }
}
