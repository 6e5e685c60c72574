/*
 * Declares two internal ISettingError classes that add no members, so only their types tell the
 * two warnings apart.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.PresentationViewModels;
using RalviNix.SmartAnnotation.RevitJsonModels;

namespace RalviNix.SmartAnnotation.Exceptions.SettingErrors
{
    class DirectionFilterValidationWarning : ISettingError
    {
    }

    class DuplicateTagTypeWarning : ISettingError
    {
    }
}
