/*
 * Declares three internal ISettingError classes with no members; each kind of tag warning is
 * identified only by its type.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.PresentationViewModels;
using RalviNix.SmartAnnotation.RevitJsonModels;

namespace RalviNix.SmartAnnotation.Exceptions.SettingErrors
{
    class TagDirectionFilterWarning : ISettingError
    {
    }

    class TagInvalidElementTypeWarning : ISettingError
    {
    }

    class TagTypeNotExistsWarning : ISettingError
    {
    }
}
