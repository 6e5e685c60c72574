/*
 * Whole-number validation criteria that only pass the validation to the base constructor.
 */
namespace ClosedXML.Excel
{
    public class XLWholeNumberCriteria : XLWholeNumberCriteriaBase
    {
        public XLWholeNumberCriteria(IXLDataValidation dataValidation) : base(dataValidation)
        {
        }
    }
}
