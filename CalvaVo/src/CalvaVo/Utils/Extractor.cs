/*
 * Unpacks each file entry of an archive into one target folder, keeping the entry's relative path
 * and overwriting existing files; ArchiveFactory.Open detects the archive type from the file's
 * contents.
 */
using SharpCompress.Archives;
using SharpCompress.Common;
using SharpCompress.Compressors;
using SharpCompress.Compressors.PPMd;

namespace CalvaVo.Utils
{
    public static class Extractor
    {
        public static void ExtractRarArchive(string rarFilePath, string extractionPath)
        {

            using (var archive = ArchiveFactory.Open(rarFilePath))
            {
                foreach (var entry in archive.Entries)
                {
                    if (!entry.IsDirectory)
                    {
                        // ExtractFullPath keeps the archive's subfolders; without it every file
                        // would land directly in extractionPath.
                        entry.WriteToDirectory(extractionPath, new SharpCompress.Common.ExtractionOptions()
                        {
                            ExtractFullPath = true,
                            Overwrite = true
                        });
                    }
                }
            }
        }

    }
}
