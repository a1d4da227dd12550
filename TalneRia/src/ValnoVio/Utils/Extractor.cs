/*
 * Extracts the entries of an archive file into a target folder with SevenZipExtractor, and
 * disposes the archive when done.
 */
using SevenZipExtractor;

namespace ValnoVio.Utils
{
    public static class Extractor
    {
        public static void ExtractRarArchive(string rarFilePath, string extractionPath)
        {
            using (ArchiveFile archiveFile = new ArchiveFile(rarFilePath))
            {
                archiveFile.Extract(extractionPath, true);
            }
        }
    }
}
