/*
 * Exports the geometry of chosen elements in one view so annotation placement can use it. Export
 * first counts the complex family instances and fabrication parts visible in the view. If they
 * reach the configured limit plus tolerance, it returns the skipped default result. Otherwise it
 * adds the elements' insulations, builds a 2D or 3D export context, expands assemblies into their
 * members and temporarily isolates the resulting host elements and link instances. Revit's
 * CustomExporter then walks the view into that context inside RunInTransaction, which rolls back
 * any transaction it opens. The texts and line segments the context gathered become the result.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Exceptions;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Services;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Export
{
    /// <summary>
    /// Smart context custom exporter operates on single view scope.
    /// Handles exporting geometry that is useful for figuring out the final placement of annotations.
    /// </summary>
    internal class CustomContextExporter(Document document, View view, ILogger loger, ISanoConfigurationService configurationService)
    {
        private readonly Document _document = document;
        private readonly View _view = view;
        private readonly ILogger _logger = loger;
        private readonly ISanoConfigurationService _configService = configurationService;

        /// <summary>
        /// The percentage of extra element allowance when evaluating if export could be skipped,
        /// so it doesn't accidentally skip the export of elements.
        /// </summary>
        private const double SkipExportTolerance = 0.25d;

        /// <summary>
        /// Picks ExportContext3D for 3D views and ExportContext2D for all others. Both are built
        /// from the stored document and view rather than the doc and view parameters.
        /// </summary>
        public ExportContext CreateExportContext(
            Document doc,
            View view,
            IList<LinkElement> linkElements,
            CancellationToken cancellationToken)
        {
            var elements = linkElements.Select(e => e.Element).ToList();

            bool hasLinks = elements.Any(e => e is RevitLinkInstance);
            // The element list goes to the context only when none of the elements is a
            // RevitLinkInstance; with any link instance present, the context gets no list.
            bool isComplexExport = !hasLinks;

            if (view is View3D)
            {
                return isComplexExport
                    ? new ExportContext3D(_document, _view, elements, cancellationToken)
                    : new ExportContext3D(_document, _view, cancellationToken);
            }
            else
            {
                return isComplexExport
                    ? new ExportContext2D(_document, _view, elements, cancellationToken)
                    : new ExportContext2D(_document, _view, cancellationToken);
            }
        }

        /// <summary>
        /// Exports geometry using custom context.
        /// </summary>
        /// <param name="linkElements"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Export data, or a default skipped result</returns>
        /// <exception cref="OperationCanceledException"></exception>
        /// <exception cref="RenderingException"></exception>
        public CustomExportResult Export(IList<LinkElement> linkElements, AnnotationJobAction annotationType, CancellationToken cancellationToken)
        {
            _logger.Information($"Start export. Initial element count: {linkElements.Count}");

            // The check runs before any work because a started export cannot be aborted. The
            // skipped result has empty dictionaries and Skipped set to true.
            if (ContainsComplexGeometry(_view))
            {
                _logger.Warning("Skipping chunk with total element count: XXX is off limit complex elements in.");
                return CustomExportResult.Default;
            }

            // Insulations found for the given elements in this view are wrapped as LinkElements
            // and merged in. Union drops entries that LinkElement's own equality treats as
            // duplicates.
            List<LinkElement> insulations = linkElements
                    .GetInsulations(_document, _view)
                    .Select(x => new LinkElement(x))
                    .ToList();

            linkElements = linkElements.Union(insulations).ToList();
            var exportContext = CreateExportContext(_document, _view, linkElements, cancellationToken);

            // Grab revit ids or link instance elements and convert them to host ids
            List<LinkElementId> linkElementIds = linkElements
                .SelectMany<LinkElement, LinkElementId>(linkElement =>
                {
                    // An assembly adds its own id plus one id per member. If the assembly is in a
                    // link, its members keep the same link instance id. Distinct with
                    // LinkElementIdComparer then removes repeats, such as a member that was also
                    // passed in directly.
                    if (linkElement.Element is AssemblyInstance assemblyInstance)
                    {
                        return [linkElement.Id, ..assemblyInstance.GetMembers().Select(
                            member => linkElement.Id.LinkInstanceId == ElementId.InvalidElementId
                                ? new LinkElementId(member.Id)
                                : new LinkElementId(linkElement.Id.LinkInstanceId, member.Id))];
                    }
                    return [linkElement.Id];
                })
                .Distinct(new LinkElementIdComparer())
                .ToList();

            // Host elements carry a valid HostElementId and linked elements a valid
            // LinkInstanceId. Isolation therefore keeps host elements and the whole link instances
            // that hold the linked ones.
            IEnumerable<ElementId> hostElements = linkElementIds
                .Where(e => e.HostElementId != ElementId.InvalidElementId)
                .Select(e => e.HostElementId);

            IEnumerable<ElementId> linkInstances = linkElementIds
                .Where(e => e.LinkInstanceId != ElementId.InvalidElementId)
                .Select(e => e.LinkInstanceId);

            // Temporary isolation changes the view, so it needs a modifiable document.
            RunInTransaction(_document, () =>
            {
                // Apply temporary isolation for the elements to be exported.
                _view.IsolateElementsTemporary([.. hostElements.Union(linkInstances)]);

                // ShouldStopOnError false lets the export carry on past errors. Annotation objects
                // and geometric objects are included so text and geometry reach the context.
                var customExporter = new CustomExporter(_document, exportContext)
                {
                    ShouldStopOnError = false,
                    Export2DIncludingAnnotationObjects = true,
                    IncludeGeometricObjects = true,
                };

                try
                {
                    customExporter.Export(_view);
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException ex)
                {
                    // A Revit ArgumentException thrown during export surfaces as a cancellation
                    // carrying the view type and the Revit message.
                    throw new OperationCanceledException($"{_view.ViewType}. Inner exception: {ex.Message}");
                }
                catch (Exception ex) when (ex.Message.Contains("Unable to resolve from link"))
                {
                    // Failures whose message mentions resolving from a link are reported as
                    // RenderingException instead.
                    throw new RenderingException();
                }

                customExporter.Dispose();
            });

            // Both dictionaries are read from the context after the exporter has fed it.
            return new CustomExportResult
            {
                ElementTexts = exportContext.ElementTexts,
                ElementRenderResult = exportContext.ElementsRenderResult,
            };
        }
        
        /// <summary>
        /// Check if export would take too long.
        /// There is no way to abort exporting geometry.
        /// Exporter has no support for cancellation.
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        private bool ContainsComplexGeometry(View view)
        {
            int maxElements = _configService.GetConfig<int>(ConfigKey.MaxElements);

            // The collector is scoped to the view, so only elements visible there are counted.
            var filter = new FilteredElementCollector(view.Document, view.Id);
            IList<Element> geometry = filter
                .WherePasses(new ElementMulticlassFilter([typeof(FamilyInstance), typeof(FabricationPart)]))
                .WhereElementIsNotElementType()
                .ToElements();

            var exporter = new GeometryExporter(view);

            // The threshold is the configured maximum raised by SkipExportTolerance. A limit of
            // 100 gives 125, so the method returns true once the 125th complex element is counted.
            double maxRelevantElements = maxElements * (1 + SkipExportTolerance);
            var totalComplex = 0;

            // The loop returns at the element that reaches the threshold, so the remaining
            // elements are never tested.
            foreach (var element in geometry)
            {
                if (exporter.IsComplexGeometry(element))
                {
                    totalComplex +=1;

                    if (totalComplex >= maxRelevantElements)
                        return true;
                }
            }

            return false;
        }

        private void RunInTransaction(Document document, Action action)
        {
            // When the caller already has a transaction open, the action runs inside it, and its
            // changes, including the isolation, stay with that transaction.
            if (document.IsModifiable)
            {
                action.Invoke();
                return;
            }

            // Otherwise a transaction is opened only to allow the view change and rolled back
            // after the action, so the temporary isolation is not kept in the model.
            using (Transaction transaction = new Transaction(document, "RalviNix"))
            {
                transaction.Start();
                action.Invoke();
                transaction.RollBack();
            }
        }
    }
}
