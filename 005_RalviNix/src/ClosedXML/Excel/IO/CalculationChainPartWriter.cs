/*
 * Declares a stateless internal class whose only member is an empty parameterless constructor.
 */
using ClosedXML.Excel.CalcEngine;
using DocumentFormat.OpenXml.Packaging;

namespace ClosedXML.Excel.IO
{
    internal class CalculationChainPartWriter
    {
        public CalculationChainPartWriter()
        {
        }
    }
}
