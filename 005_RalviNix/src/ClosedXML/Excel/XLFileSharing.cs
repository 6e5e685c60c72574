/*
 * Stores a read-only recommendation flag and a user name behind IXLFileSharing.
 */
using System;

namespace ClosedXML.Excel
{
    internal class XLFileSharing : IXLFileSharing
    {
        public bool ReadOnlyRecommended { get; set; }
        public String UserName { get; set; }
    }
}
