/*
 * Holds workbook metadata as independently settable properties with no checks; string properties
 * stay null until assigned.
 */
using System;

namespace ClosedXML.Excel
{
    public class XLWorkbookProperties
    {
        public string Author { get; set; }
        public string Title { get; set; }
        public string Subject { get; set; }
        public string Category { get; set; }
        public string Keywords { get; set; }
        public string Comments { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// DateTime is a value type, so an unset Created or Modified holds DateTime.MinValue;
        /// nothing here fills in the current time.
        /// </summary>
        public DateTime Created { get; set; }
        public DateTime Modified { get; set; }
        public string LastModifiedBy { get; set; }
        public string Company { get; set; }
        public string Manager { get; set; }
    }
}
