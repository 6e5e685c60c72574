/*
 * Runs SmartAnnotation's tag commands end to end through RevitHost.Host on a PipeModel, then
 * checks which elements are still in the document. Run attaches a UIDocument and sets its
 * selection before executing the command by its full type name, so the pre-selected elements are
 * the command's input. With nothing selected, the command is expected to end Cancelled and change
 * nothing.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.Commands;
using Xunit;

namespace RalviNix.SmartAnnotation.Tests
{
    public class CommandTests
    {
        /// <summary>Runs a command through the example host on the model, the given elements selected beforehand.</summary>
        private static Result Run<TCommand>(PipeModel model, params Element[] selected)
        {
            // The host is given the command's assembly file; Run below then names the command by
            // its full type name.
            var host = new RevitHost.Host(typeof(TCommand).Assembly.Location);
            // The UIDocument is linked back to the host application before the selection is set,
            // because the selection is reached through ActiveUIDocument.
            host.Application.ActiveUIDocument = new UIDocument(model.Document) { Application = host.Application };
            host.Application.ActiveUIDocument.Selection.SetElementIds(selected.Select(e => e.Id).ToList());
            return host.Run(typeof(TCommand).FullName, model.Document);
        }

        [Fact]
        public void RemoveTags_deletes_unpinned_tags_and_keeps_pinned_ones()
        {
            var model = new PipeModel();
            var pipe = model.Pipe(XYZ.Zero, new XYZ(10, 0, 0));
            var unpinned = model.Tag(pipe, "DN50");
            var pinned = model.Tag(pipe, "DN50", pinned: true);

            // The pipe itself is selected as well. Only the unpinned tag should be deleted, so
            // neither the non-tag element nor the pinned tag is touched.
            Assert.Equal(Result.Succeeded, Run<RemoveTagsCommand>(model, pipe, unpinned, pinned));

            Assert.Null(model.Document.GetElement(unpinned.Id));
            Assert.NotNull(model.Document.GetElement(pinned.Id));
            Assert.NotNull(model.Document.GetElement(pipe.Id));
        }

        [Fact]
        public void RemoveTags_with_nothing_selected_and_the_pick_cancelled_deletes_nothing()
        {
            var model = new PipeModel();
            var tag = model.Tag(model.Pipe(XYZ.Zero, new XYZ(10, 0, 0)), "DN50");

            // Nothing is selected here, so the command is expected to return Cancelled and leave
            // the tag in place.
            Assert.Equal(Result.Cancelled, Run<RemoveTagsCommand>(model));

            Assert.NotNull(model.Document.GetElement(tag.Id));
        }

        [Fact]
        public void RemoveNullTags_deletes_empty_and_zero_tags()
        {
            var model = new PipeModel();
            var pipe = model.Pipe(XYZ.Zero, new XYZ(10, 0, 0));
            // A single space counts as an empty tag and "0" as a zero tag. "DN50" carries a real
            // size and must remain.
            var empty = model.Tag(pipe, " ");
            var zero = model.Tag(pipe, "0");
            var sized = model.Tag(pipe, "DN50");

            Assert.Equal(Result.Succeeded, Run<RemoveNullTagsCommand>(model, empty, zero, sized));

            Assert.Null(model.Document.GetElement(empty.Id));
            Assert.Null(model.Document.GetElement(zero.Id));
            Assert.NotNull(model.Document.GetElement(sized.Id));
        }

        [Fact]
        public void ResetTagsAppearance_clears_the_colour_override_in_the_view()
        {
            var model = new PipeModel();
            var tag = model.Tag(model.Pipe(XYZ.Zero, new XYZ(10, 0, 0)), "DN50");
            // A red projection-line colour is set as a per-element override in the active view.
            model.View.SetElementOverrides(tag.Id, new OverrideGraphicSettings().SetProjectionLineColor(new Color(255, 0, 0)));

            Assert.Equal(Result.Succeeded, Run<ResetTagsAppearanceCommand>(model, tag));

            // After the reset, the override's colour is no longer valid, meaning no colour
            // override remains on the tag.
            Assert.False(model.View.GetElementOverrides(tag.Id).ProjectionLineColor.IsValid);
        }
    }
}
