/*
 * Hosts an IronPython engine that compiles and runs scripts. The constructor builds the engine
 * from option defaults chosen by the debug mode, creates a shared main scope and a "scriptengine"
 * module, and routes script stdout and stderr into the message storage. It also replaces the clr
 * module's AddReference functions so that assemblies pass an access check. CompileSource and
 * CompileFile raise Compiling and Compiled around compilation and wrap the result. Execute raises
 * Executing, prepares the search path, debugger hooks, warnings and trace delegate, runs the code
 * in the main scope, then records the return value, exit code or exception and raises Executed.
 * Each event and several operations also call every OEM customization.
 */
#region +-Using--------------------------------------------------------------
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using _3S.ElreVia.Core;
using IronPython;
using IronPython.Runtime;
using IronPython.Runtime.Operations;
using PELTELOR.ElreVia.ScriptEngine.OEMCustomization;
using System.Globalization;
using System.IO;
using System.Text;
using _3S.ElreVia.Core.Messages;
using System.Reflection;
using System.Drawing;

using IronPython.Hosting;
using IronPython.Runtime.Exceptions;
using IronPython.Compiler;

using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using Microsoft.Scripting.Hosting.Providers;
using Microsoft.Scripting.Utils;
using System.Text.RegularExpressions;
using IronPython.Modules;
using _3S.ElreVia.Core.Components;
using Microsoft.Scripting.Runtime;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Utilities;
using IronPython.Runtime.Types;
using Severity = _3S.ElreVia.Core.Messages.Severity;
#endregion

namespace PELTELOR.ElreVia.ScriptEngine
{
    internal sealed class ScriptExecutor : IDisposable, IScriptExecutor4
    {
        #region ctor, init


        internal ScriptExecutor(IScriptExecutorCreationArguments<IScriptExecutor4> arguments)
        {
            _executorFlags = arguments.ExecutorFlags;
            // Must run before MergeOptions, which picks its defaults from _effectiveDebugMode. It
            // may also set _bTraceActive, and that value holds because field initializers run
            // before the constructor body.
            _effectiveDebugMode = DetectDebugMode(arguments.ExecutorFlags);

            var ivOption = MergeOptions(arguments.PythonInterpreterOptions);
            _engine = Python.CreateEngine(ivOption);
            // These entries are applied to the engine only once, in the first PrepareExecution,
            // through CalculateSearchPath.
            CollectionUtils.AddRange(_searchPath, arguments.SearchPath);

            Python.SetHostVariables(_engine, arguments.Prefix, arguments.ExecName, arguments.Version);

            _mainScope = _engine.CreateScope();
            // Collects objects given to ProvideObjectForScript; its public names are copied into
            // _mainScope on the first run when ImplicitImport is set.
            _providedModule = Python.CreateModule(_engine, "scriptengine");

			// Every assembly the runtime reports as loaded goes through CheckAssemblyAccess, and
			// the patched clr functions check explicit references as well.
			HostingHelpers.GetDomainManager(_engine.Runtime).AssemblyLoaded += ScriptExecutorAssemblyLoaded;
			PatchAddReferenceFunctions(Python.GetClrModule(_engine));
			// Turned on only after both hooks are in place. AddAssemblyReference turns it off for
			// the two built-in assemblies loaded below.
			ImportFilterActive = true;
			


            // Script stderr becomes Error messages and stdout becomes Info messages, both going
            // through this executor's message handler.
            MessageStorageWriter lErrorStorage = new MessageStorageWriter(this, Severity.Error);
            _engine.Runtime.IO.SetErrorOutput(lErrorStorage.CreateStream(), lErrorStorage);
            MessageStorageWriter lOutputStorage = new MessageStorageWriter(this, Severity.Info);
            _engine.Runtime.IO.SetOutput(lOutputStorage.CreateStream(), lOutputStorage);
                    
            // AddAssemblyReference clears ImportFilterActive for the call, so the default access
            // check returns early for these assemblies.
            AddAssemblyReference(typeof(PythonNT).Assembly);
            AddAssemblyReference(typeof(System.Xml.XmlDocument).Assembly);

            // Source line caches are checked against file dates at the start of every execution,
            // as part of the Executing event.
            Executing += new EventHandler<ScriptExecutionEventArgs>(SourceLineCache.CheckFileDates);

            // Default sink for all script messages; the MessageHandler setter can replace it, and
            // null drops messages.
            _messageHandler = AddScriptMessageInternal;
        }

        /// <summary>
        /// Caller options override the defaults for the current debug mode, and a null value
        /// deletes the key. Example in "disabled" mode: {"Debug": true, "Frames": null} gives
        /// EXECUTION_OPTIONS plus Debug=true, without Frames. With null or empty options, the
        /// static default dictionary itself is returned.
        /// </summary>
        private IDictionary<string, object> MergeOptions(IDictionary<string, object> options)
        {
            IDictionary<string, object> lvDefaultOptions;

            if (_effectiveDebugMode == ".NET")
                lvDefaultOptions = NETDEBUG_OPTIONS;
            else if (_effectiveDebugMode != "disabled")
                lvDefaultOptions = PYDEBUG_OPTIONS;
            else
                lvDefaultOptions = EXECUTION_OPTIONS;


            if ((options == null) || (options.Count == 0))
                return lvDefaultOptions;


            // Overrides go into a copy, so the static defaults are not changed.
            var lvResult = new Dictionary<string, object>(lvDefaultOptions);
            foreach (var lvKeyValuePair in options)
            {
                if (lvKeyValuePair.Value != null)
                    lvResult[lvKeyValuePair.Key] = lvKeyValuePair.Value;
                else
                    lvResult.Remove(lvKeyValuePair.Key);
            }

            return lvResult;
        }

        /// <summary>
        /// Global "tracing" turns tracing on unless DebugPythonScriptTrigger is set, in which case
        /// the result is "disabled". Otherwise DebugScriptFile forces "disabled", and "auto"
        /// becomes ".NET" only while a debugger is attached. Any other value is returned unchanged;
        /// PrepareExecution treats a rooted path as a debug init script. Example: "auto", no flags,
        /// debugger attached gives ".NET".
        /// </summary>
        private string DetectDebugMode(ScriptExecutorFlags executorFlags)
        {
            string result = ScriptEngine.DebuggingMode;
            if (result == "tracing")
            {
                if (!executorFlags.HasFlag(ScriptExecutorFlags.DebugPythonScriptTrigger))
                {
                    _bTraceActive = true;
                    return "tracing";
                }
                else
                    return "disabled";
            }
            else if (executorFlags.HasFlag(ScriptExecutorFlags.DebugScriptFile))
                return "disabled";

            if (result == "auto")
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    return ".NET";
                else
                    return "disabled";
            }
            return result;
        }

        #endregion

        #region IScriptExecutor Members

        public IScriptEngine Engine
        {
            get { return APEnvironment.ScriptEngine; }
        }

        /// <summary>
        /// Heuristic dispatch: text that looks like a .py path is run as a file, and everything
        /// else is run as source text.
        /// </summary>
        public void Execute(string stFileOrPath)
        {
            if (LooksLikeValidScriptFilePath(stFileOrPath))
                ExecuteFile(stFileOrPath);
            else
                ExecuteSource(stFileOrPath);
        }

        public void ExecuteFile(string stFilePath)
        {
            Execute(CompileFile(stFilePath));
        }

        public void ExecuteSource(string stScriptSource)
        {
            ExecuteSource(stScriptSource, null);
        }

        public void ExecuteSource(string stScriptSource, string stModulePath)
        {
            var lvSource = CompileSource(stScriptSource, stModulePath);
            Execute(lvSource);
        }

        /// <summary>
        /// Returns true for a single line ending in ".py" that FileInfo accepts. The file is not
        /// required to exist. "C:\s\a.py" is treated as a path; "print 1" and any multi-line text
        /// are treated as source.
        /// </summary>
        private static bool LooksLikeValidScriptFilePath(string stFileOrPath)
        {
            if (stFileOrPath.Contains(System.Environment.NewLine))
                return false;

            if (!stFileOrPath.EndsWith(".py", StringComparison.InvariantCultureIgnoreCase))
                return false;

            try
            {
                // The FileInfo constructor throws for malformed paths, for example illegal
                // characters or excessive length, which rejects the string.
                var _f = new FileInfo(stFileOrPath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        #endregion

        #region public void Execute(IScriptSource source)
        /// <summary>
        /// Executes the given script.
        /// </summary>
        public void Execute(IScriptSource source, EventHandler<ScriptNotificationEventArgs> handler = null)
        {
            // The handler receives notifications only for this one run and is detached in finally,
            // even if Execute throws.
            var lvArg = new ScriptExecutionEventargImpl(source);
            try
            {
                if (handler != null)
                    lvArg.Notifications += handler;

                Execute(lvArg);
            }
            finally
            {
                if (handler != null)
                    lvArg.Notifications -= handler;
            }
        }

        /// <summary>
        /// The source must come from this executor because the compiled code is bound to this
        /// _engine. callStackLevel records the depth of the trace stack, so the finally block pops
        /// only the delegate this run pushed.
        /// </summary>
        private void Execute(ScriptExecutionEventargImpl eventArgs)
        {
            if (eventArgs == null)
                throw new ArgumentNullException("eventArgs");

            if (eventArgs.Source.Executor != this)
                throw new ArgumentException("ScriptSource was not created by this ScriptExecutor instance!");

            var compiled = ScriptSourceHelper.GetCompiled(eventArgs.Source);
            var callStackLevel = _tracebackDelegates.Count;
            try
            {
                // A fresh progress callback is created for each run and cleared in the finally
                // block. A factory that returns null means no progress display.
                if (_progressCallbackFactory != null)
                    _progressCallback = _progressCallbackFactory();

                if (_progressCallback != null)
                {
                    _progressCallback.Abortable = true;
                    _progressCallback.NextTask(string.Format(Resources.ExecutingScript, eventArgs.Source.Path), -1, string.Empty);
                }

                // Executing handlers run before PrepareExecution, so they see the state from
                // before the search path and trace setup for this run.
                OnExecuting(eventArgs);
                //Execute the script
                PrepareExecution(ScriptSourceHelper.GetSource(eventArgs.Source));

                // All runs share _mainScope, so globals defined by one script remain visible to
                // later ones.
                object lvResult = compiled.Execute(_mainScope);
                
                eventArgs.ReturnValueMember = lvResult;

            }
            catch (Microsoft.Scripting.SyntaxErrorException ex)
            {
                // Wrapped with its line and column; the original error is kept as the inner
                // exception and is used to format the traceback data.
                SyntaxErrorException newException = new SyntaxErrorException(ex.Message, ex, ex.Line, ex.Column);
                AddExceptionInformation(ex, newException);
                eventArgs.ExceptionMember = newException;
                throw newException;
            }
            catch (SystemExitException ex)
            {
                AddExceptionInformation(ex, ex);
                eventArgs.ExceptionMember = ex;
                eventArgs.ExitCodeMember = ex.GetExitCode(out eventArgs.ExitArgMember);
            }
            catch (Exception ex)
            {
                AddExceptionInformation(ex, ex);
                eventArgs.ExceptionMember = ex;
                throw;
            }
            finally
            {
                // Order matters: debugger shutdown, then popping this run's trace delegate, then
                // Executed. The inner finally still finishes and clears the progress callback if
                // an Executed handler throws.
                PostpareExecution();
                if (callStackLevel < _tracebackDelegates.Count)
                    _tracebackDelegates.Pop();

                try
                {
                    OnExecuted(eventArgs);
                }
                finally
                {
                    if (_progressCallback != null)
                    {
                        _progressCallback.TaskProgress(Resources.ScriptFinished);
                        _progressCallback.Finish();
                        _progressCallback = null;
                    }

                }


            }
        }

        /// <summary>
        /// Stores the engine-formatted traceback and its stack frames in the destination's Data
        /// under two fixed keys, for consumers of the thrown or recorded exception.
        /// </summary>
        private void AddExceptionInformation(Exception scriptException, Exception destination)
        {
            ExceptionOperations lvOperations = _engine.GetService<ExceptionOperations>();
            destination.Data["_3S.ElreVia.ScriptEngine.Formatted"] = lvOperations.FormatException(scriptException);
            destination.Data["PELTELOR.ElreVia.ScriptEngine.StackFrames"] = lvOperations.GetStackFrames(scriptException);
        }

        private readonly ScriptExecutorFlags _executorFlags;

        /// <summary>
        /// Some steps run only on the first call, such as the search path and the debug init
        /// script. Others run on every call: the debugger setup, the warnings hook, the trace
        /// delegate, and the tracing warning.
        /// </summary>
        private void PrepareExecution(ScriptSource source)
        {
            if (_bTraceActive && _effectiveDebugMode != "disabled")
                AddScriptMessage(Severity.Warning, Resources.TracingIgnoredInDebugMode);

            if (_bFirstScriptRunPreparation)
            {
                // Computed from the first source only, so later scripts from other directories do
                // not add their own directory.
                _engine.SetSearchPaths(CalculateSearchPath(source));

                try
                {
                    // A rooted debug mode value names a Python file. It runs in its own scope and
                    // may define scriptdebuggersetup and scriptdebuggershutdown, which are cast to
                    // Action. Failures are reported as errors.
                    if (System.IO.Path.IsPathRooted(_effectiveDebugMode))
                    {
                        var debugInitScope = this._engine.CreateScope();
                        this._engine.ExecuteFile(_effectiveDebugMode, debugInitScope);
                        if (debugInitScope.ContainsVariable("scriptdebuggersetup"))
                            _scriptDebuggerSetup = (Action)debugInitScope.GetVariable("scriptdebuggersetup");
                        if (debugInitScope.ContainsVariable("scriptdebuggershutdown"))
                            _scriptDebuggerShutdown = (Action)debugInitScope.GetVariable("scriptdebuggershutdown");
                    }
                }
                catch (Exception ex)
                {
                    AddScriptMessage(Severity.Error, string.Format(Resources.ErrorWhileInitializingDebugger, ex));
                }
            }

            if (_scriptDebuggerSetup != null)
            {
                // With DebuggerInteractiveConsole, setup runs only on the first run, and
                // PostpareExecution skips shutdown, so the debugger stays attached between runs.
                if (_bFirstScriptRunPreparation || !_executorFlags.HasFlag(ScriptExecutorFlags.DebuggerInteractiveConsole))
                {
                    try
                    {
                        _scriptDebuggerSetup();
                    }
                    catch(Exception ex)
                    {
                        AddScriptMessage(Severity.Error, string.Format(Resources.ErrorWhileInitializingDebugger, ex));
                    }
                }
            }

            if (_bTraceActive || _effectiveDebugMode != "disabled")
            {
                // Imported once; showwarning is redirected to this executor's message output. If
                // the import fails, the field is reset to null and the import is retried on the
                // next run.
                if (_warningModule == null)
                {
                    try
                    {
                        _warningModule = Python.ImportModule(_engine, "warnings");
                        _warningModule.SetVariable("showwarning", (ShowWarning)ShowWarning);
                    }
                    catch (Exception ex)
                    {
                        AddScriptMessage(Severity.Warning, String.Format(Resources.ErrorLoadingWarningsModule, ex));
                        _warningModule = null;
                    }
                }
            }

            if (TraceHandlerNeeded)
            {
                // Pushed so the TraceActive setter can reinstall the current delegate with Peek.
                var x = CreateTracebackDelegate(source);
                _tracebackDelegates.Push(x);
                Python.SetTrace(_engine, x);
            }
            else
            {
                Python.SetTrace(_engine, null);
            }

            //Import provided module content once, afterwards never copy again due to compatibility with IScriptScope.
            if (_bFirstScriptRunPreparation && ImplicitImport)
            {
                // Names starting with "_", such as "__name__", stay out of the main scope.
                foreach (KeyValuePair<string, object> lKeyValuePair in _providedModule.GetItems())
                {
                    if (!lKeyValuePair.Key.StartsWith("_"))
                        _mainScope.SetVariable(lKeyValuePair.Key, lKeyValuePair.Value);
                }
            }
            // Cleared even if some first-run steps failed, so those steps are not retried.
            _bFirstScriptRunPreparation = false;
        }

        /// <summary>
        /// Counterpart of PrepareExecution's debugger setup. Errors become messages instead of
        /// exceptions, so the cleanup in Execute's finally block continues.
        /// </summary>
        private void PostpareExecution()
        {
            if (_scriptDebuggerShutdown != null)
            {
                if (!_executorFlags.HasFlag(ScriptExecutorFlags.DebuggerInteractiveConsole))
                {
                    try
                    {
                        _scriptDebuggerShutdown();
                    }
                    catch (Exception ex)
                    {
                        AddScriptMessage(Severity.Error, string.Format(Resources.ErrorWhileInitializingDebugger, ex));
                    }
                }
            }
        }

        /// <summary>
        /// Lets a host run the debug init script's setup outside Execute, for example with an
        /// interactive console. It does nothing when no setup callable was found.
        /// </summary>
        public void AttachToDebugger()
        {
            if (_scriptDebuggerSetup != null)
            {
                try
                {
                    _scriptDebuggerSetup();
                }
                catch (Exception ex)
                {
                    AddScriptMessage(Severity.Error, string.Format(Resources.ErrorWhileInitializingDebugger, ex));
                }
            }
        }

        public void DetachFromDebugger()
        {
            if (_scriptDebuggerShutdown != null)
            {
                try
                {
                    _scriptDebuggerShutdown();
                }
                catch (Exception ex)
                {
                    AddScriptMessage(Severity.Error, string.Format(Resources.ErrorWhileInitializingDebugger, ex));
                }
            }
        }

        /// <summary>
        /// A Python debugger trigger, .NET debugging or a script debugger each rule out the trace
        /// handler. Otherwise it is needed for tracing or for abort checks. Example: tracing off
        /// with a progress callback gives true.
        /// </summary>
        private bool TraceHandlerNeeded
        {
            get
            {
                if (_executorFlags.HasFlag(ScriptExecutorFlags.DebugPythonScriptTrigger) || _effectiveDebugMode == ".NET" || _scriptDebuggerSetup != null)
                    return false;
                else
                    return _bTraceActive || _progressCallback != null;
            }
        }

        private TracebackDelegate CreateTracebackDelegate(ScriptSource source)
        {
            TracebackDelegate result = null;
            // Returning result keeps the same delegate tracing the frame, and returning null stops
            // tracing it. The lambda captures result so it can return itself.
            result = (stackFrame, stEvent, payload) =>
            {
                // A user abort surfaces in the script as a KeyboardInterrupt at the next trace
                // event, but only when AbortAutocheck is on.
                if (_bAbortAutocheck && _progressCallback != null && _progressCallback.Abortable && _progressCallback.Aborting)
                    throw new Microsoft.Scripting.KeyboardInterruptException(Resources.ScriptAbortedByUser);
                if (_bTraceActive)
                {
                    try
                    {
                        ScriptTraceHandler.HandleTraceback(stackFrame, stEvent, payload, source, _progressCallback, this);
                    }
                    catch (Exception ex)
                    {
                        // Errors in the trace handler become warnings so they do not stop the
                        // script.
                        AddScriptMessage(Severity.Warning, string.Format("Exception in trace handler: {0}, {1}", ex, ex.StackTrace));
                    }
                }

                if (_bTraceActive || _progressCallback != null)
                    return result;
                else
                    return null;
            };
            return result;
        }

        /// <summary>
        /// Order: configured entries, then the script's directory, then PYTHONPATH. Example on
        /// Windows: _searchPath ["C:\lib"], source "C:\s\a.py", PYTHONPATH "D:\x;;D:\y" gives
        /// ["C:\lib","C:\s","D:\x","D:\y"]; the empty entry is dropped.
        /// </summary>
        private List<string> CalculateSearchPath(ScriptSource source)
        {
            List<string> lvSearchPath = new List<string>(_searchPath);

            if (AddScriptDirectoryToPath && !string.IsNullOrEmpty(source.Path))
            {
                try
                {
                    // A path that cannot be resolved is skipped by the empty catch instead of
                    // failing preparation.
                    string value = Path.GetDirectoryName(Path.GetFullPath(source.Path));
                    lvSearchPath.Add(value);
                }
                catch (SystemException)
                {
                }
            }

            string entireVar;
            if (RespectPathEnvironmentVariable)
            {
                entireVar = Environment.GetEnvironmentVariable(PYTHONPATH);
                if (!string.IsNullOrEmpty(entireVar))
                    lvSearchPath.AddRange(entireVar.Split(PATH_SEPERATORS, StringSplitOptions.RemoveEmptyEntries));
            }
            return lvSearchPath;
        }

        /// <summary>
        /// Calls every OEM's before hook, then the subscribers, then every OEM's after hook, in
        /// that order. An exception from any of them skips the rest.
        /// </summary>
        private void RaiseEvent<T>(EventHandler<T> handler, T args, Func<IScriptEngineOEMCustomization, Action<IScriptExecutor4, T>> before, Func<IScriptEngineOEMCustomization, Action<IScriptExecutor4, T>> after) where T : EventArgs
        {
            foreach (var lvOem in APEnvironment.ScriptEngineOEMCustomization)
                before(lvOem)(this, args);

            if (handler != null)
                handler(this, args);

            foreach (var lvOem in APEnvironment.ScriptEngineOEMCustomization)
                after(lvOem)(this, args);
        }

        private void OnExecuting(ScriptExecutionEventArgs3 e)
        {
            RaiseEvent(Executing, e, lvOem => lvOem.OnBeforeExecuting, lvOem => lvOem.OnAfterExecuting);
        }

        private void OnExecuted(ScriptExecutionEventArgs3 e)
        {
            RaiseEvent(Executed, e, lvOem => lvOem.OnBeforeExecuted, lvOem => lvOem.OnAfterExecuted);
        }

        private void OnCompiling(ScriptCompilationEventArgs e)
        {
            RaiseEvent(Compiling, e, lvOem => lvOem.OnBeforeCompiling, lvOem => lvOem.OnAfterCompiling);
        }

        private void OnCompiled(ScriptCompilationEventArgs e)
        {
            RaiseEvent(Compiled, e, lvOem => lvOem.OnBeforeCompiled, lvOem => lvOem.OnAfterCompiled);
        }

        #endregion

        #region IScriptExecutor2 Members

        public void LoadDrivers()
        {
            LoadDrivers(d => true);
        }

        /// <summary>
        /// OEMs form a chain: each receives the previous OEM's result, or all drivers if that
        /// result is null. The filter is applied here only when no OEM produced a list; otherwise
        /// it is passed to the OEMs instead.
        /// </summary>
        public void LoadDrivers(DriverFilter filter)
        {
            IEnumerable<IScriptDriver> lvDrivers = null;
            foreach (var lvOem in APEnvironment.ScriptEngineOEMCustomization)
                lvDrivers = lvOem.CustomizeLoadDrivers(this, lvDrivers ?? APEnvironment.ScriptDrivers, filter);

            foreach (IScriptDriver d in lvDrivers ?? APEnvironment.ScriptDrivers.Where(driver => filter(driver)))
                d.OnDriverLoad(this);
        }

        public bool ImportFilterActive
        {
            get;
            set;
        }

        /// <summary>
        /// Replaces clr.AddReference. Strings are tried by full name, then by partial name; if both
        /// fail, an IOException carrying the first error is thrown. Each assembly passes
        /// CheckAssemblyAccess before it is registered with the domain manager.
        /// </summary>
        public void AddReference(CodeContext context, params object[] references)
        {
            // These errors use Python exception types, so scripts see TypeError and ValueError as
            // they would from the built-in function.
            if (references == null)
                throw new TypeErrorException("Expected string or Assembly, got NoneType");

            if (references.Length == 0)
                throw new ValueErrorException("Expected at least one name, got none");

            ContractUtils.RequiresNotNull(context, "context");
            foreach (object lvReference in references)
            {
                Assembly assm = lvReference as Assembly;
                if (assm == null)
                {
                    string lvAssemblyName = lvReference as string;
                    if (String.IsNullOrEmpty(lvAssemblyName))
                        throw new TypeErrorException("You must pass Assembly objects or strings containing valid assembly names!");

                    try
                    {
                        assm = ClrModule.LoadAssemblyByName(context, lvAssemblyName);
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            assm = ClrModule.LoadAssemblyByPartialName(lvAssemblyName);
                        }
                        catch
                        {
                            throw new IOException(string.Format("Could not load assembly {0}", lvAssemblyName), ex);
                        }
                    }

                    if (assm == null)
                        throw new IOException(string.Format("Could not load assembly {0}", lvAssemblyName));
                }
                CheckAssemblyAccess(assm);
                context.LanguageContext.DomainManager.LoadAssembly(assm);
            }
        }

        /// <summary>
        /// File-based variant: each file is loaded, checked and registered in order, so a failing
        /// entry stops the rest.
        /// </summary>
        public void AddReferenceToFile(CodeContext context, params string[] files)
        {
            if (files == null)
                throw new TypeErrorException("Expected string, got NoneType");

            if (files.Length == 0)
                throw new ValueErrorException("Expected at least one name, got none");

            ContractUtils.RequiresNotNull(context, "context");

            foreach (string file in files)
            {
                Assembly assm = ClrModule.LoadAssemblyFromFile(context, file);
                CheckAssemblyAccess(assm);
                context.LanguageContext.DomainManager.LoadAssembly(assm);
            }
        }

        /// <summary>
        /// Full-name variant without the partial-name fallback that AddReference uses.
        /// </summary>
        public void AddReferenceByName(CodeContext context, params string[] names)
        {
            if (names == null)
                throw new TypeErrorException("Expected string, got NoneType");

            if (names.Length == 0)
                throw new ValueErrorException("Expected at least one name, got none");

            ContractUtils.RequiresNotNull(context, "context");


            foreach (string name in names)
            {
                var assem = ClrModule.LoadAssemblyByName(context, name);
                CheckAssemblyAccess(assem);
                context.LanguageContext.DomainManager.LoadAssembly(assem);
            }
        }

        /// <summary>
        /// Partial-name variant; each loaded assembly is checked before registration, as in the
        /// other variants.
        /// </summary>
        public void AddReferenceByPartialName(CodeContext context, params string[] names)
        {
            if (names == null)
                throw new TypeErrorException("Expected string, got NoneType");

            if (names.Length == 0)
                throw new ValueErrorException("Expected at least one name, got none");

            ContractUtils.RequiresNotNull(context, "context");


            foreach (string lvValue in names)
            {
                var assem = ClrModule.LoadAssemblyByPartialName(lvValue);
                CheckAssemblyAccess(assem);
                context.LanguageContext.DomainManager.LoadAssembly(assem);
            }
        }

        /// <summary>
        /// Overwrites the clr module's functions so that scripts calling clr.AddReference and its
        /// variants reach the checked methods above.
        /// </summary>
        private void PatchAddReferenceFunctions(ScriptScope module)
        {
            module.SetVariable("AddReference", new AddReferenceDelegate(AddReference));
            module.SetVariable("AddReferenceToFile", new AddReferenceToFileDelegate(AddReferenceToFile));
            module.SetVariable("AddReferenceByName", new AddReferenceByNameDelegate(AddReferenceByName));
            module.SetVariable("AddReferenceByPartialName", new AddReferenceByPartialNameDelegate(AddReferenceByPartialName));
        }

        /// <summary>
        /// Delegate types mirror the four methods' signatures, including params, so scripts can
        /// pass several names at once.
        /// </summary>
        public delegate void AddReferenceDelegate(CodeContext context, params object[] references);

        public delegate void AddReferenceToFileDelegate(CodeContext context, params string[] references);

        public delegate void AddReferenceByNameDelegate(CodeContext context, params string[] references);

        public delegate void AddReferenceByPartialNameDelegate(CodeContext context, params string[] references);

        /// <summary>
        /// An ImportError thrown by the check propagates to whatever triggered the load.
        /// </summary>
        private void ScriptExecutorAssemblyLoaded(object sender, AssemblyLoadedEventArgs e)
        {
            Assembly lvAssembly = e.Assembly;

            CheckAssemblyAccess(lvAssembly);
        }

        /// <summary>
        /// Rejects an assembly whose lowercased full Location or CodeBase starts with the common or
        /// plug-ins folder. Example: a common folder of "C:\App\Common" and an assembly at
        /// "c:\app\common\x.dll" raise an ImportError. The check is skipped while
        /// ImportFilterActive is false.
        /// </summary>
        private void CheckAssemblyAccessDefault(Assembly assembly)
        {
            if (!ImportFilterActive)
                return;

            string stLocationLowerFull = Path.GetFullPath(assembly.Location).ToLowerInvariant();
            string stCodeBaseLowerFull = Path.GetFullPath(new Uri(assembly.CodeBase).LocalPath.ToLowerInvariant());
            string stCommonFolderFull = Path.GetFullPath(ComponentManager.Singleton.CommonFolder).ToLowerInvariant();
            string stPlugInFolderFull = Path.GetFullPath(ComponentManager.Singleton.PlugInsFolder).ToLowerInvariant();
            foreach (string stLowerPath in new string[] { stLocationLowerFull, stCodeBaseLowerFull })
            {
                //Check if assembly is a ELREVIA internal assembly
                if (StringOps.startswith(stLowerPath, stCommonFolderFull) ||
                    StringOps.startswith(stLowerPath, stPlugInFolderFull))
                    throw PythonOps.ImportError(Resources.AccessToModuleX0NotPermitted, stLowerPath);
            }
        }

        /// <summary>
        /// When any OEM customization exists, each one decides and receives the default check and
        /// the error factory to reuse. Only without OEMs does the default check run directly.
        /// </summary>
        private void CheckAssemblyAccess(Assembly assembly)
        {
            if (APEnvironment.ScriptEngineOEMCustomization.Any())
            {
                foreach (var lvOem in APEnvironment.ScriptEngineOEMCustomization)
                    lvOem.CustomizeCheckAssemblyAccess(this, assembly, CheckAssemblyAccessDefault, PythonOps.ImportError, Resources.AccessToModuleX0NotPermitted);
            }
            else
            {
                CheckAssemblyAccessDefault(assembly);
            }
        }
        #endregion

        #region IScriptExecutor3 Members

        /// <summary>
        /// The filter state is restored in finally, so a failing load cannot leave the filter off.
        /// </summary>
        public void AddAssemblyReference(Assembly assembly)
        {
            bool tempImportFilter = ImportFilterActive;
            try
            {
                ImportFilterActive = false;
                _engine.Runtime.LoadAssembly(assembly);
            }
            finally
            {
                ImportFilterActive = tempImportFilter;
            }
        }

        public bool TraceActive
        {
            get { return _bTraceActive; }
            set
            {

                // While a debugger mode is active, turning tracing on only warns and leaves the
                // flag unchanged. Turning it off is always applied.
                if (_effectiveDebugMode != "disabled" && value)
                {
                    AddScriptMessage(Severity.Warning, Resources.TracingIgnoredInDebugMode);
                }
                else
                {
                    _bTraceActive = value;
                    // Reinstalls the delegate from the current run, if any, or removes tracing
                    // when it is no longer needed.
                    if (TraceHandlerNeeded && _tracebackDelegates.Count > 0)
                        Python.SetTrace(_engine, _tracebackDelegates.Peek());
                    else
                        Python.SetTrace(_engine, null);
                }
            }
        }

        public bool AddScriptDirectoryToPath
        {
            get { return _addScriptDirectoryToPath; }
            set { _addScriptDirectoryToPath = value; }
        }

        public IList<string> SearchPath
        {
            get { return _searchPath; }
        }

        /// <summary>
        /// OEMs may change the value or claim the name; the first one that sets handled ends the
        /// call. Objects provided after the first run reach _providedModule but are not copied into
        /// the main scope.
        /// </summary>
        public void ProvideObjectForScript(string name, object value)
        {
            bool handled = false;
            foreach (var l_oem in APEnvironment.ScriptEngineOEMCustomization)
            {
                l_oem.CustomizeProvideObjectForScript(this, name, ref value, ref handled);
                if (handled)
                    return;
            }
            _providedModule.SetVariable(name, value);
        }

        #endregion

        #region IScriptExecutor Members

        public event EventHandler<ScriptCompilationEventArgs> Compiling;
        public event EventHandler<ScriptCompilationEventArgs> Compiled;

        public IEnumerable<KeyValuePair<string, object>> PythonOptions
        {
            get { return _engine.Setup.Options; }
        }

        public event EventHandler<ScriptExecutionEventArgs> Executing;
        public event EventHandler<ScriptExecutionEventArgs> Executed;

        /// <summary>
        /// sys.exit raises Python's SystemExit; Execute catches it and records the exit code
        /// instead of rethrowing.
        /// </summary>
        public void Exit()
        {
            SysModule.exit();
        }

        /// <summary>
        /// Exit currently running script.
        /// </summary>
        public void Exit(object exitArgs)
        {
            SysModule.exit(exitArgs);
        }

        /// <summary>
        /// The category that is used by the executor to add messages
        /// to the global messages object.
        /// </summary>
        public IMessageCategory ScriptMessageCategory
        {
            get { return _messageCategory; }
            // Null falls back to the default category, so the property is never null.
            set { _messageCategory = value ?? PELTELOR.ElreVia.ScriptEngine.ScriptMessageCategory.SINGLETON; }
        }

        public IMessage AddScriptMessage(Severity sev, string stText)
        {
            IMessage lvResult = new ScriptMessage(sev, stText);
            AddScriptMessage(lvResult);
            return lvResult;
        }

        public IMessage AddScriptMessage(Severity sev, string stText, System.Drawing.Color messageColor)
        {
            IMessage lvResult = new ScriptColorMessage(sev, stText, messageColor);
            AddScriptMessage(lvResult);
            return lvResult;
        }

        public IMessage AddScriptMessage(Severity sev, string stText, int iProject, Guid obj, long lPosition, short sLength)
        {
            IMessage lvResult = new ScriptMessage(sev, stText, iProject, obj, lPosition, sLength);
            AddScriptMessage(lvResult);
            return lvResult;
        }

        /// <summary>
        /// Routes every message through the replaceable handler; a null handler drops it.
        /// </summary>
        private void AddScriptMessage(IMessage result)
        {
            if (_messageHandler != null)
                _messageHandler(result);
        }

        /// <summary>
        /// Messages are stored only on the primary thread; calls from other threads are marshaled
        /// there by calling this method again. While tracing, DoEvents lets the UI show messages
        /// during a script running on that thread.
        /// </summary>
        private void AddScriptMessageInternal(IMessage message)
        {
            if (System.Threading.Thread.CurrentThread == APEnvironment.ScriptEngine.PrimaryThread)
            {
                APEnvironment.MessageStorage.AddMessage(ScriptMessageCategory, message);
                if (_bTraceActive)
                    System.Windows.Forms.Application.DoEvents();
            }
            else
            {
                APEnvironment.Engine.InvokeInPrimaryThread(new Action<IMessage>(AddScriptMessageInternal), new object[] { message }, true);
            }
        }

        /// <summary>
        /// Interlocked keeps the ids unique across threads and instances; the first name is
        /// "__INTERNAL1__".
        /// </summary>
        private static string CreateScriptSourceName()
        {
            long lvSourceId = Interlocked.Increment(ref s_lScriptSourceId);

            return string.Format(CultureInfo.InvariantCulture, "__INTERNAL{0}__", lvSourceId);
        }

        /// <summary>
        /// Uses warnings.formatwarning when possible and a plain "file:line: Category: message"
        /// format otherwise. Each non-blank line becomes its own warning. If everything fails, the
        /// bare message text is still reported.
        /// </summary>
        private void ShowWarning(CodeContext context, object message, PythonType category, string filename, int lineno, object file = null, string line = null)
        {
            try
            {
                string stMessages;
                try
                {
                    stMessages = _warningModule.GetVariable<Func<object, PythonType, string, int, string, string>>("formatwarning")(message, category, filename, lineno, line);
                }
                catch (Exception)
                {
                    stMessages = String.Format("{0}:{1}: {2}: {3}\n", filename, lineno, PythonType.Get__name__(category), message);
                }
                // Example: "a.py:3: DeprecationWarning: x\n  foo()\n" yields two messages; the
                // empty piece after the last newline is dropped.
                foreach (var stMessage in stMessages.Split(LINE_SEPARATORS, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!String.IsNullOrWhiteSpace(stMessage))
                        AddScriptMessage(Severity.Warning, stMessage);
                }
            }
            catch (Exception)
            {
                if (message != null)
                    AddScriptMessage(Severity.Warning, string.Format("{0}", message));
            }
        }

        /// <summary>
        /// Each call returns a new wrapper around the same main scope, so changes are visible
        /// through all of them.
        /// </summary>
        public IScriptScope ScriptScope
        {
            get { return new ScriptScopeWrapper(_mainScope); }
        }

        /// <summary>
        /// Errors gather in the listener and the most severe one is thrown after the print check,
        /// so the print warning is reported too. Compiled is always raised; on failure its args
        /// carry the exception.
        /// </summary>
        private IScriptSource Compile(ScriptSource scriptSource, object origin, EventHandler<ScriptNotificationEventArgs> handler)
        {
            ErrorListenerImpl lErrorListenerImpl = new ErrorListenerImpl(handler, this);
            ScriptCompilationEventArgImpl scriptCompilationEventArgs = new ScriptCompilationEventArgImpl(origin, scriptSource.Path, lErrorListenerImpl);
            try
            {
                OnCompiling(scriptCompilationEventArgs);
                // The options come from the main scope and are compiled under the module name
                // "__main__".
                PythonCompilerOptions co = (PythonCompilerOptions)_engine.GetCompilerOptions(_mainScope);
                co.ModuleName = "__main__";
                var result = scriptSource.Compile(co, lErrorListenerImpl);
                CheckPrintStatement(scriptSource, lErrorListenerImpl);
                if (lErrorListenerImpl.HadErrors)
                    throw lErrorListenerImpl.MostSevereException;
                scriptCompilationEventArgs.SourceMember = new ScriptSourceWrapper(scriptSource, result, this, lErrorListenerImpl);
                return scriptCompilationEventArgs.Source;
            }
            catch (Exception ex)
            {
                scriptCompilationEventArgs.ExceptionMember = ex;
                throw;
            }
            finally
            {
                OnCompiled(scriptCompilationEventArgs);
            }
        }

        /// <summary>
        /// Runs only when WarnPy3k is true or converts to true. It scans lines until a
        /// print_function future import, which ends the scan with no warning, or the first old
        /// print statement, which gets one warning.
        /// </summary>
        private void CheckPrintStatement(ScriptSource scriptSource, ErrorListenerImpl listener)
        {
            object objWarnPy3k;
            if (!_engine.Setup.Options.TryGetValue("WarnPy3k", out objWarnPy3k) || objWarnPy3k == null || objWarnPy3k.Equals(false))
                return;
            if (!(objWarnPy3k.Equals(true) || true.Equals(Convert.ChangeType(objWarnPy3k, typeof(bool), Thread.CurrentThread.CurrentCulture))))
                return;

            IList<string> lvSource = SourceLineCache.GetSource(scriptSource);
            int startOffset = 0;

            for (int lineCounter = 0; lineCounter < lvSource.Count; lineCounter++)
            {
                var line = lvSource[lineCounter];
                if (MATCH_IMPORT.IsMatch(line))
                    return;
                if (MATCH_OLD_PRINT.IsMatch(line))
                {
                    int pos = line.IndexOf('p');
                    listener.OnScriptEvent(scriptSource, Resources.OldPrintStatementWarning, new SourceSpan(new SourceLocation(startOffset, lineCounter + 1, pos + 1), new SourceLocation(startOffset, lineCounter + 1, line.Length)), 0, Severity.Warning);
                    return;
                }
                startOffset += line.Length + 1;
            }
        }

        private static readonly Regex MATCH_IMPORT = new Regex(@"^\s*from\s+__future__\s+import\s+print_function", RegexOptions.Multiline | RegexOptions.Compiled);
        /// <summary>
        /// Matches "print x" and "print " but not "print(x)", "print (x)", "printer" or "print"
        /// without a trailing space.
        /// </summary>
        private static readonly Regex MATCH_OLD_PRINT = new Regex(@"^\s*print\s+([^(\s].*)?$", RegexOptions.Multiline | RegexOptions.Compiled);

        public IScriptSource CompileSource(string stSource, string stModulePath,  EventHandler<ScriptNotificationEventArgs> handler = null)
        {
            ScriptSource scriptSource;

            // In debug mode with DebugCompiledSource, the text is also written to a temporary .py
            // file so a debugger has a file to open. This is skipped when the script directory is
            // added to the path and the module path's directory exists.
            if (_effectiveDebugMode != "disabled" && _executorFlags.HasFlag(ScriptExecutorFlags.DebugCompiledSource))
            {
                if (!_addScriptDirectoryToPath || !ModulePathPointsToValidDirectory(stModulePath))
                {
                    try
                    {
                        var lvTempDirectory = ((IEngine8)APEnvironment.Engine).TemporaryFileService.GetTempFolder("ScriptEngine_372346D1_0A33_4cba_9C90_8C9733BD2DE0");
                        string lvFileName = null;
                        try
                        {
                            // A module path that is not a valid path, or a null one, falls back to
                            // a generated name.
                            lvFileName = LongPath.GetFileName(stModulePath);
                        }
                        catch (ArgumentException)
                        {
                        }
                        if (string.IsNullOrWhiteSpace(lvFileName))
                            lvFileName = CreateScriptSourceName();

                        // Forces a .py extension; for example, a null module path gives
                        // "<temp>\__INTERNAL3__.py".
                        var stFileName = LongPath.Combine(lvTempDirectory, Path.ChangeExtension(lvFileName, ".py"));

                        Encoding encoding = APEnvironment.ScriptEngine.GuessEncodingMarkers(stSource);

                        // Errors while writing the file are ignored, and compilation continues
                        // with the original module path.
                        AuthFile.WriteAllText(stFileName, stSource, encoding);

                        stModulePath = stFileName;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            if (string.IsNullOrWhiteSpace(stModulePath))
                stModulePath = CreateScriptSourceName();

            // Compiled from the string even when a temporary file was written; only the path is
            // changed.
            scriptSource = _engine.CreateScriptSourceFromString(stSource, stModulePath, SourceCodeKind.AutoDetect);
            return Compile(scriptSource, stSource, handler);
        }

        /// <summary>
        /// Example: "C:\s\a.py" with an existing C:\s gives true; a relative "lib\a.py" gives
        /// false.
        /// </summary>
        private static bool ModulePathPointsToValidDirectory(string stModulePath)
        {
            if (string.IsNullOrEmpty(stModulePath))
                return false;

            if (!Path.IsPathRooted(stModulePath))
                return false;
            if (LongPathDirectory.Exists(LongPath.GetDirectoryName(stModulePath)))
                return true;

            return false;
        }

        public IScriptSource CompileFile(string stFilePath, EventHandler<ScriptNotificationEventArgs> handler = null)
        {

            // Relative paths resolve against the current directory. The full path is both the
            // source path and the origin reported in the compilation event.
            string stFileFullPath = Path.GetFullPath(stFilePath);
            ScriptSource scriptSource = _engine.CreateScriptSourceFromFile(stFileFullPath);
            return this.Compile(scriptSource, stFileFullPath, handler);
        }

        public bool RespectPathEnvironmentVariable
        {
            get { return _respectPathEnvVar; }
            set { _respectPathEnvVar = value; }
        }

        public bool ImplicitImport
        {
            get { return _implicitImport; }
            set { _implicitImport = value; }
        }

        public IList<object> ScriptArguments
        {
            // Reads sys.argv on each access from the engine's sys module.
            get { return Python.GetSysModule(_engine).GetVariable<IList<object>>("argv"); }
        }

        public ProgressCallbackFactory ProgressCallbackFactory
        {
            get { return _progressCallbackFactory; }
            set { _progressCallbackFactory = value; }
        }

        public ProgressCallbackFactory DefaultProgressCallbackFactory
        {
            get { return CreateProgressCallback; }
        }

        /// <summary>
        /// Returns a callback only on the primary thread; elsewhere there is no progress, and no
        /// trace delegate unless tracing is on.
        /// </summary>
        private static IProgressCallback CreateProgressCallback()
        {
            if (Thread.CurrentThread == APEnvironment.ScriptEngine.PrimaryThread)
                return APEnvironment.Engine.StartLengthyOperation();
            else
                return null;
        }

        public IProgressCallback CurrentProgressCallback
        {
            get { return _progressCallback; }
        }

        public Action<IMessage> MessageHandler
        {
            get { return _messageHandler; }
            set { _messageHandler = value; }
        }

        public Action<IMessage> DefaultMessageHandler
        {
            get { return AddScriptMessageInternal; }
        }

        public ScriptExecutorFlags ActiveExecutorFlags
        {
            get { return _executorFlags; }
        }

        /// <summary>
        /// Reports "tracing" when no debugger mode is active but tracing is on, matching the global
        /// mode names.
        /// </summary>
        public string DebuggingMode
        {
            get
            {
                if (_effectiveDebugMode == "disabled" && _bTraceActive)
                    return "tracing";
                return _effectiveDebugMode;
            }
        }

        public bool AbortAutocheck
        {
            get { return _bAbortAutocheck; }
            set { _bAbortAutocheck = value; }
        }

        /// <summary>
        /// Debugger shutdown runs before the runtime shuts down.
        /// </summary>
        public void Dispose()
        {
            this.DetachFromDebugger();
            _engine.Runtime.Shutdown();
        }

        #endregion

        #region Internal Members

        internal IEnumerable<KeyValuePair<string, object>> MembersInProvidedModule
        {
            get { return _providedModule.GetItems(); }
        }

        #endregion

        #region private consts


        private const string PYTHONPATH = "PYTHONPATH";

        private static readonly char[] PATH_SEPERATORS = new[] { Path.PathSeparator };
        /// <summary>
        /// Used to split warning text; "\r\n" yields an empty piece that RemoveEmptyEntries drops.
        /// </summary>
        private static readonly char[] LINE_SEPARATORS = new[] { '\r', '\n', '\u0085', '\u2028' };
        /// <summary>
        /// Used when debug mode is "disabled". PYDEBUG_OPTIONS adds the "all" warning filter,
        /// exception detail, CLR exceptions and Debug=false; NETDEBUG_OPTIONS is the same except
        /// Debug=true.
        /// </summary>
        private static readonly Dictionary<string, object> EXECUTION_OPTIONS = new Dictionary<string, object>()
        {
            { "WarnPy3k", ScriptingRuntimeHelpers.True },
            { "BytesWarning", ScriptingRuntimeHelpers.True },
            { "IndentationInconsistencySeverity", Microsoft.Scripting.Severity.Warning },
            { "DivisionOptions", "Warn" },
            { "LightweightScopes", ScriptingRuntimeHelpers.True },
            { "Optimize", ScriptingRuntimeHelpers.False },
            { "Frames", ScriptingRuntimeHelpers.True },
            { "FullFrames", ScriptingRuntimeHelpers.True },
        };

        private static readonly Dictionary<string, object> PYDEBUG_OPTIONS = new Dictionary<string, object>()
        {
            { "WarnPy3k", ScriptingRuntimeHelpers.True },
            { "BytesWarning", ScriptingRuntimeHelpers.True },
            { "IndentationInconsistencySeverity", Microsoft.Scripting.Severity.Warning },
            { "DivisionOptions", "Warn" },
            { "LightweightScopes", ScriptingRuntimeHelpers.True },
            { "Optimize", ScriptingRuntimeHelpers.False },
            { "WarningFilters", new string[] { "all" } },
            { "ExceptionDetail", ScriptingRuntimeHelpers.True },
            { "ShowClrExceptions", ScriptingRuntimeHelpers.True },
            { "Debug", ScriptingRuntimeHelpers.False },
            { "Frames", ScriptingRuntimeHelpers.True },
            { "FullFrames", ScriptingRuntimeHelpers.True },
        };

        private static readonly Dictionary<string, object> NETDEBUG_OPTIONS = new Dictionary<string, object>()
        {
            { "WarnPy3k", ScriptingRuntimeHelpers.True },
            { "BytesWarning", ScriptingRuntimeHelpers.True },
            { "IndentationInconsistencySeverity", Microsoft.Scripting.Severity.Warning },
            { "DivisionOptions", "Warn" },
            { "LightweightScopes", ScriptingRuntimeHelpers.True },
            { "Optimize", ScriptingRuntimeHelpers.False },
            { "WarningFilters", new string[] { "all" } },
            { "ExceptionDetail", ScriptingRuntimeHelpers.True },
            { "ShowClrExceptions", ScriptingRuntimeHelpers.True },
            { "Debug", ScriptingRuntimeHelpers.True },
            { "Frames", ScriptingRuntimeHelpers.True },
            { "FullFrames", ScriptingRuntimeHelpers.True },
        };

        /// <summary>
        /// Shared by all executors so that generated source names do not repeat within the process.
        /// </summary>
        private static long s_lScriptSourceId;
        #endregion

        #region private data

        /// <summary>
        /// Set only by the debug init script in PrepareExecution; null means no script debugger.
        /// </summary>
        private Action _scriptDebuggerSetup;
        private Action _scriptDebuggerShutdown;
        private readonly Microsoft.Scripting.Hosting.ScriptEngine _engine;
        private readonly ScriptScope _mainScope;
        private readonly ScriptScope _providedModule;
        private ScriptScope _warningModule;
        /// <summary>
        /// "disabled", ".NET", "tracing", or another value from the global setting, where a rooted
        /// path names a debug init script.
        /// </summary>
        private readonly string _effectiveDebugMode;

        private readonly IList<string> _searchPath = new List<string>();

        private bool _respectPathEnvVar = true;
        private bool _implicitImport = true;

        private IMessageCategory _messageCategory = PELTELOR.ElreVia.ScriptEngine.ScriptMessageCategory.SINGLETON;
        /// <summary>
        /// True until the first PrepareExecution; it gates the one-time search path, debug script
        /// and implicit import.
        /// </summary>
        private bool _bFirstScriptRunPreparation = true;
        private bool _bTraceActive = ScriptEngine.s_bTracingEnabledByDefault;
        private bool _addScriptDirectoryToPath = true;
        private bool _bAbortAutocheck = true;

		/// <summary>
		/// Holds one delegate for each active run that needs tracing, so a nested Execute leaves
		/// the outer run's delegate underneath.
		/// </summary>
		private readonly Stack<TracebackDelegate> _tracebackDelegates = new Stack<TracebackDelegate>();
        
        private ProgressCallbackFactory _progressCallbackFactory = CreateProgressCallback;
        /// <summary>
        /// Non-null only during Execute, between the factory call and the finally block.
        /// </summary>
        private IProgressCallback _progressCallback;
        private Action<IMessage> _messageHandler;

        #endregion
    }
}
