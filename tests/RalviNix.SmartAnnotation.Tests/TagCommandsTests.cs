using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.Commands;
using Xunit;

namespace RalviNix.SmartAnnotation.Tests
{
    public class TagCommandsTests
    {
        private static (Document Document, UIApplication Application, IndependentTag Pinned, IndependentTag Unpinned, Duct Duct) Model()
        {
            var document = new Document();
            var view = document.Add(new ViewPlan { Name = "Level 1" });
            document.ActiveView = view;
            var duct = document.Add(new Duct { Category = new Category(BuiltInCategory.OST_DuctCurves) });
            IndependentTag Tag(bool pinned)
            {
                var tag = IndependentTag.Create(document, ElementId.InvalidElementId, view.Id, new Reference(duct), false, TagOrientation.Horizontal, XYZ.Zero);
                tag.Category = new Category(BuiltInCategory.OST_DuctTags);
                tag.Pinned = pinned;
                return tag;
            }
            var application = new UIApplication { ActiveUIDocument = new UIDocument(document) };
            return (document, application, Tag(true), Tag(false), duct);
        }

        [Fact]
        public void RemoveTags_DeletesTheSelectedUnpinnedTagsOnly()
        {
            var model = Model();
            model.Application.ActiveUIDocument.Selection.SetElementIds(new[] { model.Pinned.Id, model.Unpinned.Id, model.Duct.Id });
            var message = string.Empty;

            var result = new RemoveTagsCommand().Execute(new ExternalCommandData { Application = model.Application }, ref message, new ElementSet());

            Assert.Equal(Result.Succeeded, result);
            Assert.Null(model.Document.GetElement(model.Unpinned.Id));
            Assert.NotNull(model.Document.GetElement(model.Pinned.Id));
            Assert.NotNull(model.Document.GetElement(model.Duct.Id));
        }

        [Fact]
        public void RemoveTags_CancelledPickDeletesNothing()
        {
            var model = Model();
            var message = string.Empty;

            var result = new RemoveTagsCommand().Execute(new ExternalCommandData { Application = model.Application }, ref message, new ElementSet());

            Assert.Equal(Result.Cancelled, result);
            Assert.NotNull(model.Document.GetElement(model.Unpinned.Id));
        }

        [Fact]
        public void ResetTagsAppearance_ClearsTheOverridesOfSelectedTags()
        {
            var model = Model();
            var view = model.Document.ActiveView;
            view.SetElementOverrides(model.Unpinned.Id, new OverrideGraphicSettings().SetProjectionLineColor(new Color(255, 0, 0)));
            model.Application.ActiveUIDocument.Selection.SetElementIds(new[] { model.Unpinned.Id });
            var message = string.Empty;

            var result = new ResetTagsAppearanceCommand().Execute(new ExternalCommandData { Application = model.Application }, ref message, new ElementSet());

            Assert.Equal(Result.Succeeded, result);
            Assert.False(view.GetElementOverrides(model.Unpinned.Id).ProjectionLineColor.IsValid);
        }
    }
}
