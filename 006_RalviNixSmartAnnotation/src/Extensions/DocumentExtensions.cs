/*
 * Resolves ids to UI and model objects. FindUIViwe returns the open UI view showing a view id, or
 * null when no open UI view shows it, and GetLinkElement resolves a LinkElementId in the host
 * document or else in a linked document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Linq;

namespace RalviNix.SmartAnnotation.Extensions
{
    internal static class DocumentExtensions
    {
        public static UIView FindUIViwe(this UIDocument uiDocument, ElementId viewId)
        {
            return uiDocument.GetOpenUIViews().FirstOrDefault(v => v.ViewId == viewId);
        }

        public static Element GetLinkElement(this Document document, LinkElementId linkElementId)
        {
            if (linkElementId == null)
            {
                return null;
            }

            // A valid host id takes precedence, so the link instance is consulted only when no
            // host id is set.
            if (linkElementId.HostElementId != ElementId.InvalidElementId)
            {
                return document.GetElement(linkElementId.HostElementId);
            }

            if (linkElementId.LinkInstanceId != ElementId.InvalidElementId)
            {
                var linkInstance = document.GetElement(linkElementId.LinkInstanceId) as RevitLinkInstance;
                // Null results when the instance isn't a link instance or its document isn't
                // available.
                var linkDocument = linkInstance?.GetLinkDocument();
                return linkDocument?.GetElement(linkElementId.LinkedElementId);
            }

            return null;
        }
    }
}
