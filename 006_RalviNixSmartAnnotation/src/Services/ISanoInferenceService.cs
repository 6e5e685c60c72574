/*
 * Two ways to run inference on a JSON file, both returning an AnnotationResponse: asynchronously
 * with a cancellation token, or blocking with a progress handler.
 */
using RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;
using RalviNix.SmartAnnotation.Views;
using System.Threading;
using System.Threading.Tasks;

namespace RalviNix.SmartAnnotation.Services
{
    internal interface ISanoInferenceService
    {
        Task<AnnotationResponse> RunInferenceAsync(string jsonFile, CancellationToken ct);

        AnnotationResponse RunInference(string jsonFile, IActionProgressHandler progressHandler);
    }
}
