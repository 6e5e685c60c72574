/*
 * Declares a stateless internal class whose only member is an empty parameterless constructor.
 */
using DocumentFormat.OpenXml;

namespace ClosedXML.Excel.IO
{
    internal class ThemePartWriter
    {
        public ThemePartWriter()
        {
        }
    }
}
