/*
 * Declares a stateless internal class whose only member is an empty parameterless constructor.
 */
using DocumentFormat.OpenXml.Packaging;

namespace ClosedXML.Excel.IO
{
    internal class CustomFilePropertiesPartWriter
    {
        public CustomFilePropertiesPartWriter()
        {
        }
    }
}
