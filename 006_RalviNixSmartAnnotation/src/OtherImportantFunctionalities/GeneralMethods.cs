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

        /// <summary>
        /// Moves the tag's head to the given point, in its own transaction.
        /// </summary>
        public static void MoveIndependentTag(Autodesk.Revit.DB.IndependentTag tag, Autodesk.Revit.DB.XYZ newHeadPosition)
        {
            using (var transaction = new Autodesk.Revit.DB.Transaction(tag.Document, "Move tag"))
            {
                transaction.Start();
                tag.TagHeadPosition = newHeadPosition;
                transaction.Commit();
            }
        }

        /// <summary>
        /// The family name of the element's type; empty when it has no type.
        /// </summary>
        public static string GetFamilyName(Autodesk.Revit.DB.Element element)
        {
            return (element.Document.GetElement(element.GetTypeId()) as Autodesk.Revit.DB.ElementType)?.FamilyName ?? string.Empty;
        }

        /// <summary>
        /// The name of the element's type; empty when it has no type.
        /// </summary>
        public static string GetTypeName(Autodesk.Revit.DB.Element element)
        {
            return RalviNix.SmartAnnotation.Extensions.ReferenceGeometryExtensions.GetTypeName(element);
        }

        /// <summary>
        /// Whether the view shows the element: the view gives it a bounding box.
        /// </summary>
        public static bool IsElementVisibleInActiveView(Autodesk.Revit.DB.Element element, Autodesk.Revit.DB.View view)
        {
            return element.get_BoundingBox(view) != null;
        }
    }
}
