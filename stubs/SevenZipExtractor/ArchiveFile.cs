// Stand-in for the SevenZipExtractor package, which no registry here serves: the members ValnoVio
// calls, handed on to SharpCompress, which reads the archive's format from its content.
using System;
using SharpCompress.Archives;
using SharpCompress.Common;

namespace SevenZipExtractor
{
    public class ArchiveFile : IDisposable
    {
        private readonly IArchive Archive;

        public ArchiveFile(string archiveFilePath)
        {
            Archive = ArchiveFactory.Open(archiveFilePath);
        }

        /// <summary>
        /// Unpacks every file entry into outputFolder, keeping the archive's folders.
        /// </summary>
        public void Extract(string outputFolder, bool overwrite = false)
        {
            foreach (var entry in Archive.Entries)
            {
                if (!entry.IsDirectory)
                {
                    entry.WriteToDirectory(outputFolder, new ExtractionOptions() { ExtractFullPath = true, Overwrite = overwrite });
                }
            }
        }

        public void Dispose()
        {
            Archive.Dispose();
        }
    }
}
