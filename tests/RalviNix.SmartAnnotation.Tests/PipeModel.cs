/*
 * Builds a small plumbing document for the SmartAnnotation tests. It contains one pipe tag type,
 * whose family document holds a single text label, plus pipes with a connector at each end and
 * tags placed at each pipe's midpoint in the active view. A pipe must exist before it is tagged,
 * because Tag reads the host's location curve.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace RalviNix.SmartAnnotation.Tests
{
    /// <summary>
    /// A small plumbing model built with the stand-in: a floor plan of level 1 and straight pipes, tagged or not.
    /// </summary>
    internal class PipeModel
    {
        public readonly Document Document = RevitHost.Program.CreateDocument();
        public View View => Document.ActiveView;
        public readonly FamilySymbol TagType;

        /// <summary>A pipe tag type whose family shows one label, "DN".</summary>
        public PipeModel()
        {
            var family = Document.Add(new Family { Name = "Pipe Tag", FamilyCategory = new Category(BuiltInCategory.OST_PipeTags) });
            TagType = Document.Add(new FamilySymbol { Name = "Size", Family = family, Category = family.FamilyCategory });
            var familyDocument = new Document { IsFamilyDocument = true };
            familyDocument.Add(new TextNote { Text = "DN" });
            // Registering the family document under the family's id links the "DN" label to the
            // tag type's family.
            Document.FamilyDocuments[family.Id] = familyDocument;
        }

        public Pipe Pipe(XYZ start, XYZ end, double diameter = 0.5)
        {
            var pipe = Document.Add(new Pipe { Name = "Pipe", Category = new Category(BuiltInCategory.OST_PipeCurves), Location = new LocationCurve(Line.CreateBound(start, end)), Diameter = diameter });
            pipe.ConnectorManager.Add(start);
            pipe.ConnectorManager.Add(end);
            return pipe;
        }

        public IndependentTag Tag(Element host, string text, bool pinned = false)
        {
            // With normalized set to true, 0.5 is halfway along the curve: a pipe from the origin
            // to (10,0,0) is tagged at (5,0,0). A host whose Location is not a LocationCurve fails
            // at this cast.
            var mid = ((LocationCurve)host.Location).Curve.Evaluate(0.5, true);
            var tag = IndependentTag.Create(Document, View.Id, new Reference(host), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, mid);
            tag.Category = new Category(BuiltInCategory.OST_PipeTags);
            tag.TagText = text;
            // Every tag shares the single TagType created in the constructor.
            tag.TypeId = TagType.Id;
            tag.Pinned = pinned;
            return tag;
        }
    }
}
