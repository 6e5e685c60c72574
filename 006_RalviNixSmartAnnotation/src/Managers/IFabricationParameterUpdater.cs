/*
 * Parameter updates run either for a given list of element ids or for all elements, each
 * cancellable by token, and they inherit the progress events of ILongRunningProgress.
 */
using Autodesk.Revit.DB;

using RalviNix.SmartAnnotation.Export;

using System.Collections.Generic;
using System.Threading;

namespace RalviNix.SmartAnnotation.Managers
{
    public interface IFabricationParameterUpdater : ILongRunningProgress
    {
        void UpdateElementsParameters(IList<ElementId> elementIds, CancellationToken cancellationToken);
        void UpdateAllElementsParameters(CancellationToken cancellationToken);
    }
}
