/*
 * Compiles and runs C# script code against Revit on its UI thread, and keeps Roslyn script states
 * so that runs sharing a context id can reuse earlier variables. Execute waits for the background
 * compile of an empty base script, then dispatches to Revit through the task runner. It retries
 * while a schedule cell edit is pending, runs the code from a stored or base state, and tracks
 * document changes. It then builds a result or maps failures to compile and runtime exceptions.
 * One global context object is the script globals for every run, and the events wired in the
 * constructor route its progress, output, cancellation checks, service lookups and variable
 * lookups back to the runner's per-run fields. A nested helper writes the code to a .csx file and
 * sets a breakpoint when a debugger launch is requested.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using RalviNix.CopilotPlugin.Common.Exceptions;
using RalviNix.CopilotPlugin.Services.RevitExecution;
using RalviNix.CopilotPlugin.Utils;
using RalviNix.Revit.ApplicationLoader.Common;
using RalviNix.Revit.CompositeApplication.Common.Attributes;
using RalviNix.Revit.CompositeApplication.Common.Services;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Scripting;
using Serilog;

namespace RalviNix.CopilotPlugin.Services.CodeRunner
{
    [Service(ServiceType = typeof(ICodeRunner))]
    internal class CodeRunner : ICodeRunner, IDisposable
    {
        /// <summary>
        /// Milliseconds between UI refreshes. It is only the starting value of
        /// _currentUIRefreshRate, which each run replaces with request.UIRefreshRate.
        /// </summary>
        public const int DefaultUIRefreshRate = 5000;
        /// <summary>
        /// If the Revit UI thread has not picked up the dispatch within this many milliseconds, the
        /// waiting timer logs a notice and raises OnWaitingForRevit.
        /// </summary>
        public const int WaitingForRevitThresholdMs = 2000;

        /// <summary>
        /// Delay before re-checking whether a schedule cell edit is still pending.
        /// </summary>
        public const int PendingScheduleEditRetryMs = 500;

        private readonly IContainer _container;
        private readonly ILogger _logger;
        private readonly Dispatcher _dispatcher;
        private readonly IRevitTaskRunner _taskRunner;
        private readonly IApplicationPath _applicationPath;
        /// <summary>
        /// The empty script compiled with CodeRunnerGlobalContext as its globals type. It is run
        /// once, lazily, to produce _baseState.
        /// </summary>
        private readonly Script<object> _script;
        /// <summary>
        /// Script states keyed by context id. A state is stored only after a successful run, is
        /// removed when the script asks for its context to be cleared, and expired entries are
        /// swept after each run.
        /// </summary>
        private readonly ScriptContextStore _contextStore = new ScriptContextStore(null);
        /// <summary>
        /// Not readonly because Execute passes it by ref to ConfigureDebugger, which replaces it
        /// with file-path and source-resolver options.
        /// </summary>
        private ScriptOptions _scriptOptions;
        /// <summary>
        /// One instance serves as the globals of every run. Its per-run callbacks are set on
        /// dispatch and cleared in Execute's finally.
        /// </summary>
        private readonly CodeRunnerGlobalContext _globalContext;
        /// <summary>
        /// Recreated at the start of each Execute, then drained and disposed in its finally.
        /// </summary>
        private AsyncQueue _consoleAsyncQueue;
        private AsyncQueue _progressAsyncQueue;
        /// <summary>
        /// The state the running code continues from, and after that the state it produced. The
        /// variable-name and variable-value events read it. It is null between runs.
        /// </summary>
        private ScriptState<object> _activeScriptContext;
        /// <summary>
        /// Result of running the empty script once, cached for the runner's lifetime. Runs with no
        /// stored context continue from it.
        /// </summary>
        private ScriptState<object> _baseState;
        /// <summary>
        /// Set by the script's OnClearContext event. After a successful run it causes the context
        /// id to be removed from the store, and it is reset in Execute's finally.
        /// </summary>
        private bool _renewScriptContext;

        /// <summary>
        /// Replaced per Execute. The previous source is cancelled and disposed first.
        /// </summary>
        private CancellationTokenSource _executionCancellationToken;
        /// <summary>
        /// Tick of the last UI refresh, compared against the current tick by ShouldRefreshUi during
        /// cancellation checks.
        /// </summary>
        private int _lastUiRefreshTick = Environment.TickCount;
        private int _currentUIRefreshRate = DefaultUIRefreshRate;

        // The empty base script is compiled once in the background at startup, so the first
        // execution does not have to pay for that compilation.

        // Completes once CreateDelegate has returned.
        internal Task<bool> RootCompilation { get; }
        /// <summary>
        /// Cancelled by Dispose, so a startup compile still in progress can stop.
        /// </summary>
        private readonly CancellationTokenSource _rootCompilationCancellation =
            new CancellationTokenSource();

        /// <summary>
        /// The options are built before _script, because the script is created from them. The
        /// background compile starts once _script exists, and it uses only _script and _logger.
        /// </summary>
        public CodeRunner(
            IContainer container,
            ILogger logger,
            IApplicationPath applicationPath,
            Dispatcher dispatcher,
            IRevitTaskRunner taskRunner)
        {
            _container = container;
            _logger = logger;
            _applicationPath = applicationPath;
            _taskRunner = taskRunner;
            _dispatcher = dispatcher;
            // C# 12 with debug information, plus the default references and usings supplied by
            // CodeRunnerScriptHelper.
            _scriptOptions = ScriptOptions.Default
                .WithLanguageVersion(LanguageVersion.CSharp12)
                .WithEmitDebugInformation(true)
                .WithReferences(CodeRunnerScriptHelper.GetDefaultReferences())
                .AddImports(CodeRunnerScriptHelper.GetDefaultUsings());
            _script = CSharpScript.Create(
                string.Empty,
                _scriptOptions,
                typeof(CodeRunnerGlobalContext));
            RootCompilation = PrepareRootCompilation(_rootCompilationCancellation.Token);
            _globalContext = new CodeRunnerGlobalContext();
            WireGlobalContextEvents(dispatcher);
        }

        public IDictionary<string, object> Bag { get; } = new Dictionary<string, object>();
        internal ScriptContextStore ContextStore => _contextStore;
        /// <summary>
        /// Holds only the latest run's output, because the logger is cleared when each run is
        /// dispatched.
        /// </summary>
        public string Logs => _globalContext.Logger.ToString();

        /// <summary>
        /// The difference is taken unsigned so that Environment.TickCount wrapping past
        /// int.MaxValue still gives the elapsed time. For example, last = int.MaxValue − 1000 and
        /// now = int.MinValue + 4000 wrap to 5001, which is ≥ 5000, so it returns true. A rate of
        /// zero or less always returns false.
        /// </summary>
        internal static bool ShouldRefreshUi(int nowTick, int lastRefreshTick, int refreshRateMs) =>
            refreshRateMs > 0 && unchecked((uint)(nowTick - lastRefreshTick)) >= (uint)refreshRateMs;

        /// <summary>
        /// Compiles the empty base script on a background thread so the first execution does not wait for it.
        /// </summary>
        private Task<bool> PrepareRootCompilation(CancellationToken cancellationToken)
        {
            // CancellationToken.None makes sure the lambda always runs, so the task ends with true
            // or false instead of being cancelled before it starts.
            return Task.Run(() =>
            {
                try
                {
                    // CreateDelegate forces the compilation. The returned delegate is thrown away,
                    // because only the compile work matters here.
                    _script.CreateDelegate(cancellationToken);
                    return true;
                }
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                {
                    // Cancellation from Dispose gives false instead of a faulted task, so an await
                    // in Execute does not throw.
                    return false;
                }
                catch (Exception exception)
                {
                    // A failure here happens off-thread where nobody sees it, so surface it in the log.
                    _logger.Warning(exception,
                        "[code-runner] root script compilation could not be prepared at startup");
                    return false;
                }
            }, CancellationToken.None);
        }

        public async Task<CodeRunnerResult> Execute(CodeRunnerExecutionRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            var code = request.Code;
            var contextId = request.ContextId;

            // When LaunchDebugger is set, both code and _scriptOptions may be replaced. The
            // cleanup object deletes the debug .csx file in the finally block.
            IDisposable debugCleanup = null;
            if (request.LaunchDebugger)
                debugCleanup = DebuggerConfigurator.ConfigureDebugger(
                    ref code, _applicationPath, ref _scriptOptions, request.BreakpointLineNumber);

            // Assigned inside the UI-thread callback. Its Items go into the result, and stays null
            // if the code never reaches the UI thread.
            CodeRunnerDocumentChangeTracker documentChangeTracker = null;

            // Starting a run cancels whatever run still holds the previous token source.
            _executionCancellationToken?.Cancel();
            _executionCancellationToken?.Dispose();
            _executionCancellationToken = new CancellationTokenSource();
            _consoleAsyncQueue = new AsyncQueue(_logger);
            _progressAsyncQueue = new AsyncQueue(_logger);

            // Let the background compile finish before dispatching to Revit, so the run does not
            // start a second compile beside it.
            if (!RootCompilation.IsCompleted)
            {
                var rootSw = Stopwatch.StartNew();
                // The awaited value is false when the startup compile failed or was cancelled. The
                // run still goes ahead, and the compile then happens on first use.
                var prepared = await RootCompilation;
                _logger.Debug("[code-runner] waited {WaitMs}ms for the startup compile (prepared={Prepared})",
                    rootSw.ElapsedMilliseconds, prepared);
            }

            _logger.Debug(
                "[code-runner] dispatching to Revit UI thread (code_length={CodeLength} context_id={ContextId})",
                code?.Length ?? 0, contextId ?? "(ephemeral)");

            var dispatchStopwatch = Stopwatch.StartNew();
            // −1 means the UI thread never picked up the dispatch. The cancellation log reports
            // this value.
            long dispatchElapsedMs = -1;
            var contextReused = false;

            // 0 = nothing raised yet, 1 = waiting notice raised, 2 = finished. The ready callback
            // only follows a waiting notice.
            var pairingState = 0;

            // Exchange moves the state to 2, and only a previous value of 1 lets the ready
            // callback fire. Example: the timer fires (0→1), dispatch calls here (1→2, callback
            // raised), and the cleanup call then sees 2 and returns. If dispatch came first (0→2),
            // the timer does nothing later.
            void RaiseRevitReady(string reason)
            {
                if (Interlocked.Exchange(ref pairingState, 2) != 1) return;

                var readyFunc = request.OnRevitReady;
                if (readyFunc == null) return;

                // Fire-and-forget, so a slow callback cannot hold up the UI thread or cleanup.
                // Exceptions are logged.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        await readyFunc();
                    }
                    catch (Exception ex)
                    {
                        _logger.Warning(ex, "[code-runner] revit-ready ({Reason}) callback threw", reason);
                    }
                });
            }

            // A one-shot timer: the due time is the threshold and the period is infinite. The
            // using disposes it when Execute exits.
            using var waitingTimer = new Timer(_ =>
            {
                // It only moves from 0 to 1, so the notice is skipped when dispatch has already
                // set the state to 2.
                if (Interlocked.CompareExchange(ref pairingState, 1, 0) != 0) return;

                var waited = dispatchStopwatch.Elapsed;
                _logger.Information(
                    "[code-runner] still waiting for Revit UI thread after {WaitedMs}ms — likely PickObject / modal dialog / another add-in on the UI thread",
                    (long)waited.TotalMilliseconds);

                var func = request.OnWaitingForRevit;
                if (func != null)
                    _ = Task.Run(async () =>
                    {
                        try
                        {
                            await func(waited);
                        }
                        catch (Exception ex)
                        {
                            _logger.Warning(ex, "[code-runner] waiting-for-revit callback threw");
                        }
                    });
            }, null, TimeSpan.FromMilliseconds(WaitingForRevitThresholdMs), Timeout.InfiniteTimeSpan);

            try
            {
                var pendingEditLogged = false;
                // The loop repeats only after a deferral for a pending schedule edit. Every other
                // path returns or throws.
                while (true)
                {
                    bool deferredForScheduleEdit = false;
                    // The callback returns the exception instead of throwing it, so it crosses
                    // back from the UI thread as a value. It is rethrown later with its original
                    // stack.
                    Exception runException = await _taskRunner.RunAsync<Exception>(async app =>
                    {
                        // While a schedule cell edit is pending the run is deferred and retried.
                        if (IsScheduleEditPending())
                        {
                            // Setting this flag and returning null tells the loop to wait and
                            // retry, because no code has run yet.
                            deferredForScheduleEdit = true;
                            return null;
                        }

                        // Disarms the timer so the waiting notice cannot fire once Revit has
                        // picked up the work.
                        waitingTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        dispatchStopwatch.Stop();
                        dispatchElapsedMs = dispatchStopwatch.ElapsedMilliseconds;
                        _logger.Debug("[code-runner] Revit UI thread picked up dispatch after {DispatchMs}ms", dispatchElapsedMs);
                        RaiseRevitReady("dispatched");

                        _globalContext.ProgressFunc = request.OnProgress;
                        _globalContext.OutputFunc = request.OnOutput;

                        _currentUIRefreshRate = request.UIRefreshRate;
                        // Restarts the refresh interval so the first throttled refresh comes a
                        // full interval into this run.
                        _lastUiRefreshTick = Environment.TickCount;
                        _globalContext.ApplyUIApplication(app);
                        _globalContext.Logger.Clear();
                        // The current selection is captured so it can be restored if the script
                        // throws.
                        _globalContext.CaptureCurrentSelection();

                        // Record the document state before the code runs so its changes can be reported.
                        documentChangeTracker = new CodeRunnerDocumentChangeTracker(_logger, app, code);
                        documentChangeTracker.Start();

                        var scriptSw = Stopwatch.StartNew();
                        _logger.Debug("[code-runner] script execution starting");

                        try
                        {
                            // The empty script runs only on the first execution. After that the
                            // cached state is shared by all runs without a stored context.
                            ScriptState<object> globals = _baseState;
                            if (globals == null)
                            {
                                globals = _baseState = await _script
                                    .RunAsync(_globalContext, null, CancellationToken.None);
                            }

                            ScriptState<object> zeroStateScriptContext = null;

                            // A context is reused only when an id is given and the store holds a
                            // state for it. Example: the first run with id "a" finds nothing and
                            // continues from the base state. After it succeeds its state is
                            // stored, and the next run with "a" sees its variables.
                            var contextReused1 = contextId != null &&
                                                    (zeroStateScriptContext = _contextStore.TryGet(contextId)) !=
                                                    null;
                            contextReused = contextReused1;
                            var scriptContext =
                                zeroStateScriptContext ??
                                _baseState;

                            _activeScriptContext = scriptContext;
                            var resultScript = await scriptContext.ContinueWithAsync(
                                    code, _scriptOptions, _executionCancellationToken.Token);

                            _activeScriptContext = resultScript;

                            // A geometry value describes a model that may since have been changed or
                            // deleted, so it is dropped rather than saved and offered to the next run.
                            var cleared = ScriptGeometryVariables.Clear(_activeScriptContext);
                            // Logs the names of any geometry variables that were dropped.
                            if (cleared.Count > 0)
                                _logger.Debug("[code-runner] cleared geometry variables: {Variables}",
                                    string.Join(", ", cleared));

                            // The state is stored only when the run succeeds, so a failing run
                            // leaves the previous state for that id unchanged.
                            if (contextId != null)
                                _contextStore.Set(contextId, _activeScriptContext);
                            _logger.Debug("[code-runner] script execution completed after {ScriptMs}ms (context_reused={ContextReused})", scriptSw.ElapsedMilliseconds,
                                contextReused1);
                        }
                        catch (Exception ex)
                        {
                            // Wrapped and rethrown by the outer handler.
                            _logger.Debug("[code-runner] script threw after {ScriptMs}ms: {ExceptionType}: {Message}", scriptSw.ElapsedMilliseconds, ex.GetType().Name, ex.Message);
                            // A failed run puts the selection captured before it back in place.
                            _globalContext.RestoreSelection();
                            return ex;
                        }
                        finally
                        {
                            // Stops the tracker whether or not the code threw.
                            documentChangeTracker.Stop();
                        }

                        return null;
                    });

                    if (deferredForScheduleEdit)
                    {
                        if (!pendingEditLogged)
                        {
                            _logger.Information(
                                "[code-runner] a schedule cell edit is pending — deferring execution until the user finishes it");
                            pendingEditLogged = true;
                        }

                        // The delay observes the run's token, so calling Cancel during a deferral
                        // ends Execute through the cancellation handler.
                        await Task.Delay(PendingScheduleEditRetryMs, _executionCancellationToken.Token);
                        continue;
                    }

                    // ExceptionDispatchInfo rethrows the exception with its original stack trace,
                    // so the catch blocks below classify it.
                    if (runException != null)
                        ExceptionDispatchInfo.Capture(runException).Throw();

                    // Guards building the result from a missing state.
                    if (_activeScriptContext == null)
                        throw new ArgumentNullException(nameof(_activeScriptContext), "The script context cannot be null.");

                    // Built after the UI-thread callback has returned, from the state that the
                    // successful run left in _activeScriptContext.
                    var executionResult = new CodeRunnerResult(
                        _globalContext.Logger.ToString(),
                        _activeScriptContext.ReturnValue?.ToString(),
                        GetReportedVariables(_activeScriptContext),
                        documentChangeTracker?.Items,
                        contextReused);

                    // Removal happens after the result is built, so the next run with the same id
                    // starts again from the base state.
                    if (_renewScriptContext && contextId != null)
                        _contextStore.Remove(contextId);

                    return executionResult;
                }
            }
            catch (OperationCanceledException) when (_executionCancellationToken?.IsCancellationRequested ?? false)
            {
                _logger.Information("[code-runner] execution cancelled (dispatch_elapsed_ms={DispatchMs})", dispatchElapsedMs);
                _consoleAsyncQueue.Cancel();
                _progressAsyncQueue.Cancel();
                throw;
            }
            catch (CompilationErrorException compilationErrorException)
            {
                _logger.Debug("[code-runner] compile error: {DiagnosticsCount} diagnostics", compilationErrorException.Diagnostics.Length);
                // The compiler diagnostics are joined one per line into the message.
                throw new CodeCompileException(
                    string.Join(Environment.NewLine, compilationErrorException.Diagnostics));
            }
            catch (Exception exception)
            {
                _logger.Debug("[code-runner] runtime error: {ExceptionType}: {Message}", exception.GetType().Name, exception.Message);

                // A runtime error may come from the .NET runtime folder having been removed since
                // Revit started. When it has, a message asking the user to restart is given
                // instead.
                var runtimeDirectory = RuntimeDirectory.FindRemoved();
                if (runtimeDirectory != null)
                {
                    _logger.Warning(
                        "[code-runner] the .NET runtime Revit started from is gone: {RuntimeDirectory}",
                        runtimeDirectory);
                    throw new CodeRuntimeException(
                        exception,
                        _globalContext.Logger.ToString(),
                        $"Revit's .NET runtime ({runtimeDirectory}) was removed or replaced by an update " +
                        $"after Revit started, so code that needs a part of it that was not already loaded can " +
                        $"no longer run. Restart Revit, then run this again. Original error: {exception.Message}");
                }

                throw new CodeRuntimeException(exception, _globalContext.Logger.ToString());
            }
            finally
            {
                // Covers runs that raised the waiting notice but never reached the UI callback, so
                // each waiting notice is followed by one ready callback.
                RaiseRevitReady("cleanup");

                // Waits, bounded by the default timeout, for queued output and progress callbacks
                // before the callbacks below are cleared.
                await Task.WhenAll(
                        _consoleAsyncQueue.DrainAsync(AsyncQueue.DefaultDrainTimeout),
                        _progressAsyncQueue.DrainAsync(AsyncQueue.DefaultDrainTimeout))
                    .ConfigureAwait(false);

                // Resets the per-run state so events raised between runs find no callbacks or
                // script state.
                _globalContext.ProgressFunc = null;
                _globalContext.OutputFunc = null;
                _activeScriptContext = null;
                _renewScriptContext = false;
                _contextStore.SweepExpired();
                debugCleanup?.Dispose();
                _consoleAsyncQueue.Dispose();
                _progressAsyncQueue.Dispose();
            }
        }

        /// <summary>
        /// Reads the field into a local once, so the null and cancelled checks and the Cancel call
        /// all act on the same source.
        /// </summary>
        public void Cancel()
        {
            var context = _executionCancellationToken;
            if (context == null)
            {
                _logger.Debug("[code-runner] Cancel() called but no execution is in flight");
                return;
            }
            if (context.IsCancellationRequested)
            {
                _logger.Debug("[code-runner] Cancel() called but token was already cancelled");
                return;
            }

            _logger.Information("[code-runner] Cancel() signalling the current execution");
            context.Cancel();
        }

        /// <summary>
        /// Stops the startup compile, then cancels and disposes any current run's token source.
        /// </summary>
        public void Dispose()
        {
            // Stop the startup compile if it is still running.
            _rootCompilationCancellation.Cancel();
            Cancel();
            _executionCancellationToken?.Dispose();
        }

        /// <summary>
        /// Lets the dispatcher process its pending work once. Returns false when not called on the dispatcher's thread.
        /// </summary>
        protected virtual bool RefreshUi()
        {
            // Invoke on the dispatcher's own thread with an empty action at Background priority
            // runs the queued work of higher priority first. Off that thread nothing is pumped.
            if (!_dispatcher.CheckAccess()) return false;
            _dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.Background);
            return true;
        }

        /// <summary>
        /// Virtual so the schedule-edit check can be replaced.
        /// </summary>
        protected virtual bool IsScheduleEditPending() => PendingScheduleEdit.IsActive();

        private void WireGlobalContextEvents(Dispatcher dispatcher)
        {
            // Progress reports pump the dispatcher and then throw if this run was cancelled, so a
            // script that reports progress can be stopped.
            _globalContext.OnProgress += (sender, e) =>
            {
                dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
                _executionCancellationToken?.Token.ThrowIfCancellationRequested();
            };
            _globalContext.OnOutput += (sender, e) =>
            {
                dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
            };
            // Only marks the context for removal. The removal happens after the run succeeds.
            _globalContext.OnClearContext += (sender, e) => _renewScriptContext = true;
            _globalContext.OnCheckCancellationToken += (sender, e) =>
            {
                // Cancellation checks also pump the UI, but no more often than the current refresh
                // rate, and never when the rate is zero or less.
                if (_currentUIRefreshRate > 0)
                {
                    var now = Environment.TickCount;
                    if (ShouldRefreshUi(now, _lastUiRefreshTick, _currentUIRefreshRate) && RefreshUi())
                        _lastUiRefreshTick = now;
                }
                _executionCancellationToken?.Token.ThrowIfCancellationRequested();
            };
            _globalContext.OnKeepUIResponsive += (sender, e) => RefreshUi();
            // Progress callbacks are queued, not awaited on the UI thread. They run in enqueue
            // order and are drained at the end of Execute.
            _globalContext.OnProgressChange += (sender, arg) =>
            {
                _progressAsyncQueue?.Enqueue(() =>
                    _globalContext.ProgressFunc?.Invoke(arg.Progress) ?? Task.CompletedTask);
            };
            _globalContext.OnResolveService += (sender, arg) =>
            {
                // Services requested by the script come from the plugin's container.
                arg.ServiceInstance = _container.Get(arg.ServiceType);
            };
            _globalContext.OnResolveVariableNames += (sender, args) =>
            {
                // Distinct is needed because a redeclared variable appears more than once in
                // Variables.
                if (_activeScriptContext != null)
                    args.VariableNames = _activeScriptContext.Variables
                        .Select(x => x.Name)
                        .Distinct()
                        .ToArray();
            };
            _globalContext.OnResolveVariableValue += (sender, args) =>
            {
                args.VariableValue = _activeScriptContext?.GetVariable(args.VariableName).Value;
            };
        }

        /// <summary>
        /// Lists the script's variables by name, the latest declaration winning. Variables without a value
        /// and geometry variables are left out; null when nothing remains.
        /// </summary>
        private static IDictionary<string, CodeRunnerResultVariableInfo> GetReportedVariables(ScriptState<object> state)
        {
            // Later entries overwrite earlier ones. For example, x declared as int and then as
            // string is reported once, as string.
            var variablesByName = new Dictionary<string, ScriptVariable>();
            foreach (var variable in state.Variables)
                variablesByName[variable.Name] = variable;

            var variables = new Dictionary<string, CodeRunnerResultVariableInfo>();
            foreach (var variable in variablesByName.Values)
            {
                if (variable.Value == null || ScriptGeometryVariables.IsGeometryType(variable.Type)) continue;

                // Only the type is reported, not the value.
                variables[variable.Name] = new CodeRunnerResultVariableInfo(variable.Type);
            }
            // Returns null, not an empty dictionary, when nothing qualifies.
            return variables.Count == 0 ? null : variables;
        }

        /// <summary>
        /// Prepares code and options for debugging. It writes the code to a file, launches or
        /// reuses a debugger, and sets a breakpoint in Visual Studio or in the code.
        /// </summary>
        private static class DebuggerConfigurator
        {
            /// <summary>
            /// Static, so the breakpoint PowerShell script is written out once per process.
            /// </summary>
            private static bool _powershellInit;

            public static IDisposable ConfigureDebugger(
                ref string code,
                IApplicationPath applicationPath,
                ref ScriptOptions scriptOptions,
                int breakPointLineNumber)
            {
                // The debug files live in a "$debug" folder under the application directory.
                var debugDirectoryName = Path.Combine(applicationPath.AppDirectory, "$debug");

                // Each run gets a distinct .csx file in the $debug folder.
                try
                {
                    if (Directory.Exists(debugDirectoryName) == false)
                        Directory.CreateDirectory(debugDirectoryName);
                }
                catch
                {
                    // Best-effort: if the directory can't be created the file write below will throw a
                    // clearer error of its own.
                }
                var debugFileName = Path.Combine(debugDirectoryName, $"{Guid.NewGuid():N}.csx");
                File.WriteAllText(debugFileName, code, Encoding.UTF8);

                var debuggerExist = true;
                // When no debugger is attached, Debugger.Launch is tried. If it returns false, no
                // breakpoint is set and the code is left unchanged.
                if (Debugger.IsAttached == false)
                    debuggerExist = Debugger.Launch();

                if (debuggerExist)
                {
                    // With a breakpoint line, Visual Studio is asked to set it; otherwise, or when that
                    // fails, a Debugger.Break() call is inserted at the start of the code.
                    if (breakPointLineNumber <= 0 || !TrySetBreakPointInVisualStudio(debugDirectoryName, debugFileName, breakPointLineNumber))
                    {
                        code = TrySetBreakPointInCode(code);
                        File.WriteAllText(debugFileName, code, Encoding.UTF8);
                    }
                }

                // Pointing the options at the .csx file lets the debugger map the compiled code to
                // that file's text.
                scriptOptions = scriptOptions.WithFilePath(debugFileName)
                    .WithFileEncoding(Encoding.UTF8)
                    .WithSourceResolver(ScriptSourceResolver.Default
                        .WithBaseDirectory(debugDirectoryName)
                        .WithSearchPaths(debugFileName));

                // Disposing the returned object deletes the debug file.
                return new DebuggerCleanup(debugFileName);
            }

            /// <summary>
            /// Parses the code, inserts a Debugger.Break() global statement before all other
            /// members, and reformats the whole tree. The reformatted text is written back to the
            /// file, so the file matches what gets compiled.
            /// </summary>
            private static string TrySetBreakPointInCode(string code)
            {
                var syntaxTree = CSharpSyntaxTree.ParseText(code);
                var syntaxRoot = (CompilationUnitSyntax)syntaxTree.GetRoot();

                var statementSyntax = SyntaxFactory.ParseStatement("System.Diagnostics.Debugger.Break();\n");
                var globalStatement = SyntaxFactory.GlobalStatement(statementSyntax);

                var statements = syntaxRoot.Members.ToList();
                statements.Insert(0, globalStatement);
                syntaxRoot = syntaxRoot.WithMembers(SyntaxFactory.List(statements));

                // NormalizeWhitespace reformats all of the code with four-space indentation and
                // CRLF line endings, not just the inserted line.
                return syntaxRoot.NormalizeWhitespace(indentation: "    ", eol: "\r\n").ToFullString();
            }

            /// <summary>
            /// Runs the bundled PowerShell script that asks Visual Studio to set a breakpoint; true when it succeeds.
            /// </summary>
            private static bool TrySetBreakPointInVisualStudio(string debugDirectoryName, string fileName, int lineNumber)
            {
                // Any failure, including a missing script resource, gives false, and the caller
                // then falls back to the in-code breakpoint.
                try
                {
                    var scriptPath = GetDteScript(debugDirectoryName);
                    var startInfo = new ProcessStartInfo
                    {
                        FileName = "powershell",
                        Arguments = $"-ExecutionPolicy Bypass -File \"{scriptPath}\" -FilePath \"{fileName}\" -LineNumber {lineNumber}",
                        RedirectStandardOutput = false,
                        RedirectStandardError = false,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden
                    };

                    using var process = new Process();
                    process.StartInfo = startInfo;
                    process.Start();
                    // Waits with no timeout for the script to exit. Exit code 0 counts as success.
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
                catch
                {
                    return false;
                }
            }

            /// <summary>
            /// Extracts the embedded CodeRunnerSetBreakpoint.ps1 into the debug folder on the first
            /// call, and returns just the path on later calls. First throws if no resource name
            /// ends with that file name.
            /// </summary>
            private static string GetDteScript(string debugDirectoryName)
            {
                var powerScriptFile = Path.Combine(debugDirectoryName, "CodeRunnerSetBreakpoint.ps1");

                if (_powershellInit) return powerScriptFile;

                _powershellInit = true;
                var assembly = Assembly.GetExecutingAssembly();
                var powerScript = assembly.GetManifestResourceNames()
                    .First(x => x.EndsWith("CodeRunnerSetBreakpoint.ps1"));
                using var file = assembly.GetManifestResourceStream(powerScript) ??
                                 throw new Exception("The debug powershell script could not found.");
                using var stream = File.Create(powerScriptFile);
                file.CopyTo(stream);
                return powerScriptFile;
            }

            /// <summary>
            /// Deletes the debug .csx file when disposed at the end of Execute. Errors during
            /// deletion are ignored.
            /// </summary>
            private class DebuggerCleanup : IDisposable
            {
                private readonly string _fileName;

                public DebuggerCleanup(string fileName)
                {
                    _fileName = fileName;
                }

                public void Dispose()
                {
                    // Best-effort removal of the debug file.
                    try { File.Delete(_fileName); } catch { }
                }
            }
        }
    }
}
