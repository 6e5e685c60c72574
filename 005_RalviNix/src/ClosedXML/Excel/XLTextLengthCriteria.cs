/*
 * Text-length validation criteria that add nothing to the whole-number base beyond passing the
 * validation to its constructor.
 */
namespace ClosedXML.Excel
{
    public class XLTextLengthCriteria : XLWholeNumberCriteriaBase
    {
        public XLTextLengthCriteria(IXLDataValidation dataValidation) : base(dataValidation)
        {
        }
    }
}
