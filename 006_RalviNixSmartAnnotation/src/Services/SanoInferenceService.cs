/*
 * Runs the external SanoArrangement program from the InferenceModels folder beside this assembly,
 * passing it the path of a JSON input file. It then waits for the program to end, either
 * asynchronously with a cancellation token or by polling once a second with a progress handler.
 * Both paths capture standard output and error and fail on a nonzero exit code. On success they
 * read the program's result from a sibling ".output.json" file and deserialize it with
 * ArrangementResultConverter. The only shared state is the two paths fixed at construction.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using RalviNix.SmartAnnotation.Converters.RevitJsonModels;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;
using RalviNix.SmartAnnotation.Views;

using Newtonsoft.Json;

using Serilog;

namespace RalviNix.SmartAnnotation.Services;

internal class SanoInferenceService : ISanoInferenceService
{
    private readonly string _inferenceModelPath;
    private readonly string _inferenceModelDirectory;

    /// <summary>
    /// Checked on every access and only tests that the file exists; starting the process does not
    /// check this itself.
    /// </summary>
    public bool IsInferenceModelAvailable => File.Exists(_inferenceModelPath);

    public SanoInferenceService()
    {
        var assemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        _inferenceModelDirectory = Path.GetFullPath(Path.Combine(assemblyLocation, "InferenceModels"));
        // The program path is used exactly as built here, with no extension added, for both the
        // existence check and the start.
        _inferenceModelPath = Path.Combine(_inferenceModelDirectory, "SanoArrangement");
    }
    private Process StartInferenceProcess(string jsonFile)
    {
        var startInfo = new ProcessStartInfo
        {
            FileName = _inferenceModelPath,
            Arguments = "\"" + jsonFile + "\"",
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            CreateNoWindow = true,
            WorkingDirectory = _inferenceModelDirectory
        };

        return Process.Start(startInfo);
    }

    public async Task<AnnotationResponse> RunInferenceAsync(string jsonFile, CancellationToken ct)
    {
        try
        {
            // The using disposes the process when the method leaves, including on error, but it
            // does not kill a process that is still running.
            using var process = StartInferenceProcess(jsonFile);

            var output = new StringBuilder();
            var error = new StringBuilder();

            // Handlers are attached before BeginOutputReadLine so no lines are missed, and both
            // streams are read asynchronously so a full pipe buffer cannot stall the program.
            process.OutputDataReceived += (sender, e) =>
            {
                if (e.Data != null) output.AppendLine(e.Data);
            };

            process.ErrorDataReceived += (sender, e) =>
            {
                if (e.Data != null) error.AppendLine(e.Data);
            };

            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            await WaitForExitAsync(process, ct);
            // The parameterless WaitForExit also waits for the redirected output to be fully read,
            // so both builders are complete before they are used.
            process.WaitForExit();
            EnsureExitWasSuccessfulAndLog(process, output.ToString(), error.ToString());
            // The result comes from the output file, not from standard output.
            return ReadResult(jsonFile);
        }
        catch (Exception ex)
        {
            // Every failure, cancellation included, is logged and then rethrown unchanged.
            Log.Warning(ex, Properties.Resources.SetArrangeInferenceReadingError);
            throw;
        }

    }

    private static async Task WaitForExitAsync(
 Process process,
 CancellationToken cancellationToken)
    {
        // Completed by the Exited event; events are only raised once EnableRaisingEvents is set
        // below.
        var tcs = new TaskCompletionSource<object>();

        EventHandler onExited = (sender, e) => tcs.TrySetResult(null);
        process.Exited += onExited;

        process.EnableRaisingEvents = true;

        try
        {
            // Task.Delay(-1, token) never finishes unless the token is cancelled, so WhenAny
            // returns on process exit or cancellation, whichever comes first, without throwing. If
            // cancellation arrives at the same moment as a normal exit, the call still throws.
            await Task.WhenAny(tcs.Task, Task.Delay(-1, cancellationToken));

            // If the task wasn't the process waiting task, the cancellation happened
            // in this case, we need to kill the process
            if (!process.HasExited)
                process.Kill();

            // Now throw the cancellation exception if needed
            if (cancellationToken.IsCancellationRequested)
            {
                // this will get caught in the calling code
                throw new OperationCanceledException(cancellationToken);
            }
        }
        finally
        {
            // The handler is removed even on cancellation, so a reused Process does not keep
            // completing this task.
            process.Exited -= onExited;
        }
    }

    private void EnsureExitWasSuccessfulAndLog(Process process, string output, string error)
    {
        // Any nonzero exit code fails the run, and the captured error text becomes the inner
        // exception's message.
        if (process.ExitCode != 0)
        {
            Log.Warning(Properties.Resources.SetArrangeInferenceReadingError + error);

            throw new Exception(
                Properties.Resources.InferenceOutputReadingError + process.ExitCode, new Exception(error));
        }
        else
        {
            Log.Information(Properties.Resources.SetArrangeInferenceReadingOutputMessage + output);
        }
    }

    private AnnotationResponse ReadResult(string jsonFile)
    {
        // For example, "C:\work\in.json" gives "C:\work\in.output.json"; only the last extension
        // is removed.
        var outputFileName = Path.GetFileNameWithoutExtension(jsonFile) + ".output.json";
        var outputPath = Path.Combine(Path.GetDirectoryName(jsonFile), outputFileName);

        // If the program did not write this file, reading it throws and the caller's catch logs
        // and rethrows.
        var outputJsonString = File.ReadAllText(outputPath);

        var annotationResponse = JsonConvert.DeserializeObject<AnnotationResponse>(outputJsonString, new ArrangementResultConverter());
        return annotationResponse;
    }

    /// <summary>
    /// This blocking variant mirrors RunInferenceAsync but takes its cancellation and progress
    /// reporting from the handler.
    /// </summary>
    public AnnotationResponse RunInference(string jsonFile, IActionProgressHandler progressHandler)
    {
        Process process;
        // The process is started before the try, so a start failure is neither logged here nor
        // cleaned up by the finally.
        process = StartInferenceProcess(jsonFile);

        var output = new StringBuilder();
        var error = new StringBuilder();

        process.OutputDataReceived += (sender, e) =>
        {
            if (e.Data != null) output.AppendLine(e.Data);
        };

        process.ErrorDataReceived += (sender, e) =>
        {
            if (e.Data != null) error.AppendLine(e.Data);
        };

        process.BeginOutputReadLine();
        process.BeginErrorReadLine();

        try
        {
            WaitForExit(process, progressHandler);
            process.WaitForExit();
            EnsureExitWasSuccessfulAndLog(process, output.ToString(), error.ToString());
            return ReadResult(jsonFile);
        }
        catch (Exception ex)
        {
            Log.Warning(ex, Properties.Resources.SetArrangeInferenceReadingError);
            throw;
        }
        finally
        {
            // A process still running after a failure or cancellation is killed before it is
            // disposed.
            if (process is { HasExited: false })
                process.Kill();
            process?.Dispose();
        }
    }

    private void WaitForExit(Process process, IActionProgressHandler progressHandler)
    {
        // Polls once per second, so a cancellation request is noticed up to about a second late;
        // the progress title is reassigned on each pass.
        while (!process.HasExited)
        {
            if (progressHandler.CancellationToken.Token.IsCancellationRequested)
            {
                process.Kill();
                throw new OperationCanceledException(progressHandler.CancellationToken.Token);
            }

            progressHandler.ActionTitle = Resources.SetArrangeProgressActionTitle;
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(1));
        }
    }
}
