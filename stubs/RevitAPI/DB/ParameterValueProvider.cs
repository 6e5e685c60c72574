// Stand-in for Revit's Autodesk.Revit.DB.ParameterValueProvider: reads a parameter of an element.
namespace Autodesk.Revit.DB
{
    public class ParameterValueProvider
    {
        public ParameterValueProvider(ElementId parameterId)
        {
            ParameterId = parameterId;
        }
        public ElementId Parameter => ParameterId;
        public ElementId ParameterId { get; }
        /// <summary>ID_PARAM gives the element id; other built-in parameters give their value as an id.</summary>
        public ElementId GetElementIdValue(Element element)
        {
            if (ParameterId.Value == (long)BuiltInParameter.ID_PARAM)
                return element.Id;
            if (ParameterId.Value == (long)BuiltInParameter.ELEM_TYPE_PARAM)
                return element.GetTypeId();
            return element.get_Parameter((BuiltInParameter)ParameterId.Value)?.AsElementId() ?? ElementId.InvalidElementId;
        }
    }
}
