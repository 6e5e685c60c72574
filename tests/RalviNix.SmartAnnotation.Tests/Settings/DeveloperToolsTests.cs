/*
 * Runs three commands by full type name through a RevitHost host against a document from
 * RevitHost.Program.CreateDocument, then checks each returned Result and the model it leaves
 * behind. Each test builds its own host and document, adds the elements it needs, and, for picking
 * commands, puts references into the active UIDocument's Selection.PickedReferences before
 * running.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using Xunit;

namespace RalviNix.SmartAnnotation.Tests.Settings
{
    public class DeveloperToolsTests
    {
        /// <summary>
        /// The host is loaded from the assembly that holds CapitalTexts, so host.Run can find every
        /// command named below by type name; each call returns a fresh document, so tests share no
        /// elements.
        /// </summary>
        private static (RevitHost.Host, Document) Model()
        {
            var host = new RevitHost.Host(typeof(CapitalTexts).Assembly.Location);
            return (host, RevitHost.Program.CreateDocument());
        }

        [Fact]
        public void CapitalTexts_sets_every_note_to_capitals()
        {
            var (host, document) = Model();
            var note = TextNote.Create(document, document.ActiveView.Id, XYZ.Zero, "duct riser", document.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType));

            Assert.Equal(Result.Succeeded, host.Run(typeof(CapitalTexts).FullName, document));

            Assert.Equal(FormatStatus.All, note.GetFormattedText().GetAllCapsStatus());
            // A second run over notes that are already all capitals is expected to return Failed
            // rather than Succeeded.
            Assert.Equal(Result.Failed, host.Run(typeof(CapitalTexts).FullName, document));
        }

        [Fact]
        public void CreateElementTag_tags_the_picked_wall()
        {
            var (host, document) = Model();
            var wallType = document.Add(new WallType { Name = "Generic" });
            // The command is expected to write into this type parameter, and the last assertion
            // reads "Walls" back from it.
            wallType.AddParameter(new Parameter("Tag Key Schedule", StorageType.String));
            var wall = document.Add(new Wall { WallType = wallType, Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
            var uiDocument = new UIDocument(document) { Application = host.Application };
            uiDocument.Selection.PickedReferences.Add(new Reference(wall));
            host.Application.ActiveUIDocument = uiDocument;

            Assert.Equal(Result.Succeeded, host.Run(typeof(CreateElementTag).FullName, document));
            var tag = document.Elements.OfType<IndependentTag>().Single();
            Assert.Equal(wall.Id, tag.GetTaggedLocalElementIds().Single());
            // The expected head lies 10 units right of and 10 units above the wall line's midpoint
            // (5, 0, 0).
            Assert.True(tag.TagHeadPosition.IsAlmostEqualTo(new XYZ(15, 10, 0)));
            Assert.Equal("Walls", wallType.LookupParameter("Tag Key Schedule").AsString());
        }

        [Fact]
        public void EditElements_copies_the_picked_instance_or_duct_beside_it()
        {
            var (host, document) = Model();
            var instance = document.Add(new FamilyInstance { Location = new LocationPoint(new XYZ(10, 20, 3)) });
            host.Application.ActiveUIDocument = new UIDocument(document) { Application = host.Application };
            host.Application.ActiveUIDocument.Selection.PickedReferences.Add(new Reference(instance));

            Assert.Equal(Result.Succeeded, host.Run(typeof(EditElements).FullName, document));
            var copy = document.Elements.OfType<FamilyInstance>().Single(e => e.Id != instance.Id);
            // The copy sits 0.005 from (10, 20, 3) in both x and y, with z left unchanged.
            Assert.True(((LocationPoint)copy.Location).Point.IsAlmostEqualTo(new XYZ(10.005, 20.005, 3)));

            var duct = document.Add(new Duct { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
            // Replacing the only picked reference makes the second run act on the duct, not the
            // instance.
            host.Application.ActiveUIDocument.Selection.PickedReferences[0] = new Reference(duct);

            Assert.Equal(Result.Succeeded, host.Run(typeof(EditElements).FullName, document));
            var ductCopy = document.Elements.OfType<Duct>().Single(e => e.Id != duct.Id);
            // The copy's start point moves by the same 0.005 in x and y from (0, 0, 0).
            Assert.True(((LocationCurve)ductCopy.Location).Curve.GetEndPoint(0).IsAlmostEqualTo(new XYZ(0.005, 0.005, 0)));
        }
    }
}
