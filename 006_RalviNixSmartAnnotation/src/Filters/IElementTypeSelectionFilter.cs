/*
 * SelectTypes returns the element types for one built-in category; SelectionRequested and
 * SelectionEnded are argument-less events of the SelectionEvent delegate declared here.
 */
using Autodesk.Revit.DB;

using RalviNix.SmartAnnotation.Models;

using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Filters
{
    public delegate void SelectionEvent();

    public interface IElementTypeSelectionFilter
    {
        IList<IElementType> SelectTypes(BuiltInCategory elementCategory);

        event SelectionEvent SelectionRequested;
        event SelectionEvent SelectionEnded;
    }
}
