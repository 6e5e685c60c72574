using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.Commands;
using Xunit;

namespace RalviNix.SmartAnnotation.Tests
{
    public class RemoveNullTagsTests
    {
        [Fact]
        public void RemoveNullTags_DeletesBlankAndZeroTagsAndKeepsTheOthers()
        {
            var document = new Document();
            var view = document.Add(new ViewPlan());
            document.ActiveView = view;
            var duct = document.Add(new Duct { Category = new Category(BuiltInCategory.OST_DuctCurves) });
            var family = document.Add(new Family());
            var familyDocument = new Document { IsFamilyDocument = true };
            familyDocument.Add(new TextNote { Text = "Size" });
            document.FamilyDocuments[family.Id] = familyDocument;
            var tagType = document.Add(new FamilySymbol { Family = family, Category = new Category(BuiltInCategory.OST_DuctTags) });
            IndependentTag Tag(string text)
            {
                var tag = IndependentTag.Create(document, tagType.Id, view.Id, new Reference(duct), false, TagOrientation.Horizontal, XYZ.Zero);
                tag.Category = new Category(BuiltInCategory.OST_DuctTags);
                tag.TagText = text;
                return tag;
            }
            var blank = Tag(" ");
            var zero = Tag("0");
            var sized = Tag("12");
            var application = new UIApplication { ActiveUIDocument = new UIDocument(document) };
            application.ActiveUIDocument.Selection.SetElementIds(new[] { blank.Id, zero.Id, sized.Id });
            var message = string.Empty;

            var result = new RemoveNullTagsCommand().Execute(new ExternalCommandData { Application = application }, ref message, new ElementSet());

            Assert.Equal(Result.Succeeded, result);
            Assert.Null(document.GetElement(blank.Id));
            Assert.Null(document.GetElement(zero.Id));
            Assert.NotNull(document.GetElement(sized.Id));
        }
    }
}
