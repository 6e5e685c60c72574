/*
 * CreateDimensions has two entry points that share a setting template and a DimensioningResult:
 * one works from graph runs of IGraphNode, and the other takes selected LinkElementIds directly.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.Graph;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Services
{
    public interface IDimensioningService
    {
        DimensioningResult CreateDimensions(IList<GraphRun<IGraphNode>> graphPaths, SettingTemplateModel settingTemplate);
        DimensioningResult CreateDimensions(IList<LinkElementId> selectedElement, SettingTemplateModel settingTemplate);
    }
}
