using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Filters;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;

namespace RalviNix.SmartAnnotation.Commands
{
	[Transaction(TransactionMode.Manual)]
	public class ResetTagsAppearanceCommand : IExternalCommand
	{
		/// <summary>
		/// Resets tags back to its original type appearance.
		/// </summary>
		private Document _doc;

		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			try
			{
				_doc = commandData.Application.ActiveUIDocument.Document;
				Selection selection = commandData.Application.ActiveUIDocument.Selection;
				HashSet<ElementId> selectedElements = GetSelectedTags(selection);
				// An empty set is not treated as cancelled. An empty transaction is committed and
				// the dialog still shows.
				if (selectedElements == null)
					return Result.Cancelled;

				using (Transaction transaction = new Transaction(_doc, Properties.Resources.ResetTagAppearancesTransaction))
				{
					transaction.Start(Properties.Resources.SetSuccessResetTagAppearance);
					foreach (ElementId id in selectedElements)
					{
						// A new OverrideGraphicSettings carries no overrides. Applying it clears
						// any per-element override, so the tag draws as its type and category
						// define.
						OverrideGraphicSettings overrideSettings = new OverrideGraphicSettings();
						// Only the active view is reset. Overrides the same tag has in other views
						// stay as they are.
						_doc.ActiveView.SetElementOverrides(id, overrideSettings);
					}

					transaction.Commit();
				}

				TaskDialog.Show(
					Properties.Resources.ResetTagAppearancesHeader,
					Properties.Resources.ResetTagAppearancesPrompt,
					TaskDialogCommonButtons.Ok
				);

				return Result.Succeeded;
			}
			catch (Exception e)
			{
				// If any override call fails, the uncommitted transaction is rolled back and no
				// tag is reset.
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
				// Picking is offered only when nothing is pre-selected. Selected non-tags are
				// filtered out below.
				if (!selectedIds.Any())
				{
					// Get elements selected by mouse
					IList<Reference> elementReferences = selection.PickObjects(ObjectType.Element, tagFilter,
						Properties.Resources.RemoveTagsInstruction);
					IEnumerable<ElementId> elementIds = from reference in elementReferences
						select reference.ElementId;
					return new HashSet<ElementId>(elementIds);
				}

				// elements pre-selected
				IEnumerable<ElementId> preSelectedIds = selectedIds.Where(x => tagFilter.AllowElement(_doc.GetElement(x)));
				return new HashSet<ElementId>(preSelectedIds);
			}
			catch (Autodesk.Revit.Exceptions.OperationCanceledException)
			{
				return null;
			}
		}
	}
}
