using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using RalviNix.SmartAnnotation.Filters;


namespace RalviNix.SmartAnnotation.Commands
{
	[Transaction(TransactionMode.Manual)]

	public class RemoveTagsCommand : IExternalCommand
	{
		/// <summary>
		/// Visible elements in the current view or selected elements.
		/// User can either perform an Ctrl + A which selects all tags in
		/// the current view or select a set of tags to delete.
		/// </summary>
		private Document _doc;

		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			try
			{
				_doc = commandData.Application.ActiveUIDocument.Document;
				Selection selection = commandData.Application.ActiveUIDocument.Selection;
				HashSet<ElementId> selectedElements = GetSelectedTags(selection);
				// Only cancellation is checked here. An empty set still commits an empty
				// transaction and shows the dialog.
				if (selectedElements == null)
					return Result.Cancelled;

				using (Transaction transaction = new Transaction(_doc, Properties.Resources.RemoveTagsTransaction))
				{
					transaction.Start(Properties.Resources.SetSuccessRemoveTagsTransaction);
					foreach (ElementId id in selectedElements)
					{
						Element element = _doc.GetElement(id);
						// Pinned tags are kept, so a Ctrl+A selection deletes only the unpinned
						// ones.
						if (element.Pinned)
							continue;
						_doc.Delete(id);
					}

					transaction.Commit();
				}

				TaskDialog.Show(
					Properties.Resources.RemoveTagsHeader,
					Properties.Resources.RemoveTagsPrompt,
					TaskDialogCommonButtons.Ok
				);

				return Result.Succeeded;
			}
			catch (Exception e)
			{
				// An exception before Commit rolls back all deletions in this run, so either every
				// unpinned tag goes or none does.
				Logger.SendFeedbackToSupport(commandData.Application.Application, this.GetType().Name, e);
				return Result.Failed;
			}
		}

		/// <summary>
		/// Provides a way to select multiple elements, filter only tags from the selection,
		/// or return the pre-selected tags.
		/// 
		/// NOTE: This method also handles OperationCanceledException. If a user decides
		/// to cancel the method execution by pressing ESC during selection, the exception
		/// is thrown telling the method to stop.
		/// </summary>
		/// <param name="selection">The user selection</param>
		/// <returns>A collection of ElementIds that should always be of type IndependentTag</returns>
		private HashSet<ElementId> GetSelectedTags(Selection selection)
		{
			try
			{
				ICollection<ElementId> selectedIds = selection.GetElementIds();
				TagFilter tagFilter = new TagFilter();
				// Picking is offered only when nothing is pre-selected. Selected elements that are
				// not tags are dropped below.
				if (!selectedIds.Any())
				{
					// Get elements selected by mouse
					IList<Reference> elementReferences = selection.PickObjects(ObjectType.Element, tagFilter,
						Properties.Resources.RemoveTagsInstruction);
					IEnumerable<ElementId> elementIds = from reference in elementReferences
						select reference.ElementId;
					// The HashSet drops duplicate ids when several references point at the same
					// tag.
					return new HashSet<ElementId>(elementIds);
				}

				// elements pre-selected
				IEnumerable<ElementId> preSelectedIds = selectedIds.Where(x => tagFilter.AllowElement(_doc.GetElement(x)));
				return new HashSet<ElementId>(preSelectedIds);
			}
			catch (Autodesk.Revit.Exceptions.OperationCanceledException)
			{
				// PickObjects throws on ESC, and null tells Execute to return Cancelled rather
				// than Failed.
				return null;
			}
		}
	}
}
