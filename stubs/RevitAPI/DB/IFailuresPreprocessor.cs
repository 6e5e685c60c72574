// Stand-in for Revit's Autodesk.Revit.DB.IFailuresPreprocessor: handles failures before they are shown.
namespace Autodesk.Revit.DB
{
    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }
}
