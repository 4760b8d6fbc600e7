// Stand-in for the maker's zip library (Quatevia.Outils.ZipLib), which cannot be had here.
// Only the members the programs call, on System.IO.Compression.
using System.IO;
using System.IO.Compression;

namespace Quatevia.Outils.ZipLib
{
    public class QuateviaZipNetLib
    {
        public string FolderToZip { get; set; }
        public string ZipFileName { get; set; }
        public string OutputFolder { get; set; }

        /// <summary>Zips FolderToZip into ZipFileName (replaced), entries named relative to the folder.</summary>
        public void ZipFolder()
        {
            if (File.Exists(ZipFileName))
                File.Delete(ZipFileName);
            ZipFile.CreateFromDirectory(FolderToZip, ZipFileName);
        }

        /// <summary>Extracts ZipFileName into OutputFolder, overwriting files already there.</summary>
        public void Unzip()
        {
            using (ZipArchive archive = ZipFile.OpenRead(ZipFileName))
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string target = Path.Combine(OutputFolder, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    if (entry.Name.Length > 0)
                        entry.ExtractToFile(target, true);
                }
        }
    }
}
