using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using RalviNix.SmartAnnotation.Filters;

namespace RalviNix.SmartAnnotation.Commands
{
	/// <summary>
	/// Manual mode means this command must open its own transaction for any document change.
	/// </summary>
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]
	public class RemoveNullTagsCommand : IExternalCommand
	{
		private UIDocument _uidoc;
		private Document _doc;

		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			try
			{
				UIApplication uiapp = commandData.Application;
				_doc = uiapp.ActiveUIDocument.Document;
				_uidoc = uiapp.ActiveUIDocument;
				HashSet<ElementId> selectedElements = GetSelectedTags(_uidoc.Selection);
				// Null means the pick was cancelled with ESC, and an empty set means no tag was
				// chosen. In both cases no transaction is opened and no dialog is shown.
				if (selectedElements == null || !selectedElements.Any())
					return Result.Cancelled;

				using (Transaction transaction = new Transaction(_doc, Properties.Resources.RemoveUnwantedTagsTransaction))
				{
					var removeNullTagManager = new RemoveNullTagManager(_doc, Serilog.Log.Logger);
					List<ElementId> nullTags = [];
					foreach (ElementId id in selectedElements)
					{
						// The filter may admit tag kinds other than IndependentTag. Those are
						// skipped here, not deleted.
						IndependentTag independentTag = _doc.GetElement(id) as IndependentTag;
						if (independentTag == null)
							continue;

						// Either check alone is enough to delete the tag.
						if (removeNullTagManager.IsTagEmpty(independentTag.ProxyTag()))
							nullTags.Add(id);
						else if (removeNullTagManager.IsTagZero(independentTag.ProxyTag()))
							nullTags.Add(id);
					}

					// The tags are checked before the transaction starts: the empty check reads the
					// tag family through EditFamily, which Revit refuses while a transaction is open.
					transaction.Start(Properties.Resources.SetSuccessRemoveUnwantedTagsTransaction);
					nullTags.ForEach(id => _doc.Delete(id));
					transaction.Commit();
				}

				TaskDialog.Show(
					Properties.Resources.RemoveNullTagsHeader,
					Properties.Resources.RemoveNullTagsSuccessPrompt
				);
				return Result.Succeeded;
			}
			catch (Exception e)
			{
				// An exception before Commit leaves the transaction uncommitted, so disposing it
				// rolls back every deletion already made.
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
				// Pre-selection wins, and the user is asked to pick only when nothing is selected.
				// A pre-selection holding no tags gives an empty set instead of a prompt.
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
				// PickObjects throws on ESC, and null lets Execute return Cancelled.
				return null;
			}
		}
	}
}
