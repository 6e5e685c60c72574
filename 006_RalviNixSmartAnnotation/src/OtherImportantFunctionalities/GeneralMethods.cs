using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace RalviNix.SmartAnnotation.OtherImportantFunctionalities
{
    public static class GeneralMethods
    {
        /// <summary>
        /// Compresses the specified file on the local file system.
        /// </summary>
        /// <param name="sourceFileFullPath">Specifies the full path of the raw data file.</param>
        public static void CompressFile(string sourceFileFullPath)
        {
            // The compressed copy is written next to the source with ".gz" appended, so "a.log"
            // becomes "a.log.gz"; an existing file of that name is overwritten.
            CompressFile(sourceFileFullPath, $"{sourceFileFullPath}.gz");
        }

        /// <summary>
        /// Compresses the specified file on the local file system.
        /// </summary>
        /// <param name="sourceFileFullPath">Specifies the full path of the raw data file.</param>
        /// <param name="destinationZipFile">Specifies the full path of the compressed file.</param>
        public static void CompressFile(string sourceFileFullPath, string destinationZipFile)
        {
            // The source file is left in place; a missing source throws before the destination is
            // created.
            using (var originalFileStream = File.OpenRead(sourceFileFullPath))
            {
                using (var compressedFileStream = File.Create(destinationZipFile))
                {
                    // The GZip stream must be disposed before the file stream so the gzip footer
                    // is flushed into the file; the nested using order guarantees this.
                    using (var compressionStream = new GZipStream(compressedFileStream, CompressionMode.Compress))
                    {
                        originalFileStream.CopyTo(compressionStream);
                    }
                }
            }
        }
    }
}
