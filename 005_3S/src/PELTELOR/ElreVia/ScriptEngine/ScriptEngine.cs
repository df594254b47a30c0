using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using IronPython.Runtime;
using Severity = _3S.ElreVia.Core.Messages.Severity;

namespace PELTELOR.ElreVia.ScriptEngine
{
    /// <summary>
    /// The script engine: creates the script executors, holds the engine-wide script settings, and
    /// runs the script given on the command line (--runscript=, with --scriptargs= and
    /// --enablescripttracing) once the frame or the console is ready.
    /// </summary>
    [TypeGuid("{9B4C2D7E-3F18-4A6B-8C05-D1E2F3A4B5C6}")]
    [SystemInterface("PELTELOR.ElreVia.ScriptEngine.IScriptEngine")]
    public class ScriptEngine : IScriptEngine4, ISystemInstanceRequiresInitialization
    {
        internal const string OPTION_RUNSCRIPT = "runscript";
        internal const string OPTION_SCRIPTARGS = "scriptargs";
        internal const string OPTION_ENABLESCRIPTTRACING = "enablescripttracing";

        /// <summary>"disabled", "tracing", "auto", ".NET", or the rooted path of a debugger init script.</summary>
        internal static string DebuggingMode = "disabled";

        internal static bool s_bTracingEnabledByDefault;

        private Thread _primaryThread = Thread.CurrentThread;

        public Thread PrimaryThread
        {
            get { return _primaryThread; }
        }

        public bool TracingEnabledByDefault
        {
            get { return s_bTracingEnabledByDefault; }
        }

        public IScriptExecutor CreateScriptExecutor(IScriptExecutorCreationArguments<IScriptExecutor4> arguments)
        {
            return new ScriptExecutor(arguments ?? new ScriptExecutorCreationArguments());
        }

        /// <summary>Runs a file or source text in a new executor with all drivers loaded.</summary>
        public void Execute(string stFileOrSource)
        {
            using (var exec = (IScriptExecutor4)CreateScriptExecutor(null))
            {
                exec.LoadDrivers();
                exec.TraceActive = TracingEnabledByDefault;
                exec.Execute(stFileOrSource);
            }
        }

        private static readonly Regex PEP263 = new Regex(@"^[ \t\f]*#.*?coding[:=][ \t]*([-\w.]+)", RegexOptions.Compiled);

        /// <summary>
        /// The encoding a source declares: a byte order mark means UTF-8, else the coding
        /// declaration in one of the first two lines (PEP 263), else UTF-8 without a mark.
        /// </summary>
        public Encoding GuessEncodingMarkers(string stSource)
        {
            bool bBom = stSource.Length > 0 && stSource[0] == '\uFEFF';
            Encoding declared = null;
            foreach (string stLine in stSource.Split('\n').Take(2))
            {
                Match match = PEP263.Match(stLine.TrimStart('\uFEFF'));
                if (match.Success)
                {
                    declared = Encoding.GetEncoding(match.Groups[1].Value);
                    break;
                }
            }
            if (bBom)
            {
                if (declared != null && declared.CodePage != Encoding.UTF8.CodePage)
                    throw new ArgumentException(Resources.EncodingConflictBOMandPEP);
                return new UTF8Encoding(true);
            }
            return declared ?? new UTF8Encoding(false);
        }

        public IList<object> CreatePythonTuple(params object[] items)
        {
            return new PythonTuple(items ?? new object[0]);
        }

        /// <summary>
        /// Writes what scripts can reach: each object the (allowed) drivers provide, with the public
        /// properties and methods of its type, then the public types of the additional assemblies.
        /// Members marked HideFromScriptDocu are left out.
        /// </summary>
        public void DumpScriptingApi(TextWriter writer, Action<Severity, string> messageSink, DriverFilter allowedDrivers, Predicate<object> allowedObjects, IEnumerable<KeyValuePair<string, object>> additionalEntryPoints, IEnumerable<Assembly> additionalAssemblies, IScriptExecutor4 speciallyPreparedExecutor)
        {
            ScriptExecutor exec = (ScriptExecutor)(speciallyPreparedExecutor ?? CreateScriptExecutor(null));
            try
            {
                if (speciallyPreparedExecutor == null)
                    exec.LoadDrivers(allowedDrivers ?? (d => true));
                var entries = exec.MembersInProvidedModule.Where(kvp => !kvp.Key.StartsWith("_"));
                if (additionalEntryPoints != null)
                    entries = entries.Concat(additionalEntryPoints);
                foreach (var kvp in entries.OrderBy(kvp => kvp.Key, StringComparer.Ordinal))
                {
                    if (kvp.Value == null || (allowedObjects != null && !allowedObjects(kvp.Value)))
                    {
                        messageSink?.Invoke(Severity.Information, "Skipped: " + kvp.Key);
                        continue;
                    }
                    writer.WriteLine("{0}: {1}", kvp.Key, kvp.Value.GetType().FullName);
                    DumpMembers(writer, kvp.Value.GetType());
                }
                foreach (Assembly assembly in additionalAssemblies ?? Enumerable.Empty<Assembly>())
                {
                    foreach (Type type in assembly.GetExportedTypes().OrderBy(t => t.FullName, StringComparer.Ordinal))
                    {
                        writer.WriteLine(type.FullName);
                        DumpMembers(writer, type);
                    }
                }
            }
            finally
            {
                if (speciallyPreparedExecutor == null)
                    exec.Dispose();
            }
        }

        private static void DumpMembers(TextWriter writer, Type type)
        {
            foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => (m is PropertyInfo || (m is MethodInfo mi && !mi.IsSpecialName)) && m.DeclaringType != typeof(object))
                .Where(m => !m.IsDefined(typeof(HideFromScriptDocuAttribute), true))
                .OrderBy(m => m.Name, StringComparer.Ordinal))
            {
                if (member is PropertyInfo property)
                    writer.WriteLine("    {0}: {1}", property.Name, property.PropertyType.Name);
                else
                {
                    var method = (MethodInfo)member;
                    writer.WriteLine("    {0}({1}) -> {2}", method.Name, string.Join(", ", method.GetParameters().Select(p => p.ParameterType.Name + " " + p.Name)), method.ReturnType.Name);
                }
            }
        }

        #region command line

        public void OnAllSystemInstancesAvailable()
        {
            APEnvironment.Engine.UIReady += OnReady;
            var engine7 = APEnvironment.Engine as IEngine7;
            if (engine7 != null)
                engine7.ConsoleReady += OnConsoleReady;
        }

        /// <summary>Whether the console is what became ready (its frame's window is never shown).</summary>
        private bool _bConsole;

        private void OnConsoleReady()
        {
            _bConsole = true;
            OnReady();
        }

        /// <summary>
        /// The frame or the console is ready: the script given on the command line runs, once. With a frame it runs
        /// from the frame's message loop, on its thread, once every UIReady handler (the start's closing of its
        /// splash) has returned.
        /// </summary>
        private void OnReady()
        {
            APEnvironment.Engine.UIReady -= OnReady;
            var engine7 = APEnvironment.Engine as IEngine7;
            if (engine7 != null)
                engine7.ConsoleReady -= OnConsoleReady;

            if (!_bConsole)
                Control.FromHandle(APEnvironment.FrameForm.Handle).BeginInvoke(new Action(RunReadyScript));
            else
                RunReadyScript();
        }

        private void RunReadyScript()
        {
            _primaryThread = Thread.CurrentThread;
            int nExitCode = RunCommandLineScript(Environment.GetCommandLineArgs());
            // a console run ends with the script's exit code, as system.exit ends it
            if (nExitCode != 0 && _bConsole)
            {
                APEnvironment.Engine.Shutdown();
                Environment.Exit(nExitCode);
            }
        }

        /// <summary>
        /// The value of "--name=value" (or "/name=value") among the arguments, null if the option is
        /// not given, "" for a bare switch.
        /// </summary>
        internal static string GetOption(string[] args, string stName)
        {
            foreach (string stArg in args)
            {
                string stOption = stArg.TrimStart('-', '/');
                if (stOption.Length == stArg.Length)
                    continue;
                if (stOption.Equals(stName, StringComparison.OrdinalIgnoreCase))
                    return string.Empty;
                if (stOption.StartsWith(stName + "=", StringComparison.OrdinalIgnoreCase))
                    return stOption.Substring(stName.Length + 1).Trim('"');
            }
            return null;
        }

        /// <summary>
        /// Runs the --runscript file with all drivers loaded. sys.argv holds the script path and the
        /// --scriptargs words. Returns the script's exit code; a script that fails is reported in the
        /// script messages and by the message service, and gives 1.
        /// </summary>
        public int RunCommandLineScript(string[] args)
        {
            string stPath = GetOption(args, OPTION_RUNSCRIPT);
            if (string.IsNullOrEmpty(stPath))
                return 0;
            if (GetOption(args, OPTION_ENABLESCRIPTTRACING) != null)
                s_bTracingEnabledByDefault = true;
            string stScriptArgs = GetOption(args, OPTION_SCRIPTARGS);

            using (var exec = (IScriptExecutor4)CreateScriptExecutor(null))
            {
                try
                {
                    exec.LoadDrivers();
                    exec.TraceActive = TracingEnabledByDefault;
                    exec.ScriptArguments[0] = stPath;
                    if (!string.IsNullOrWhiteSpace(stScriptArgs))
                    {
                        foreach (string stWord in stScriptArgs.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                            exec.ScriptArguments.Add(stWord);
                    }
                    int nExitCode = 0;
                    EventHandler<ScriptExecutionEventArgs> onExecuted = (s, e) => nExitCode = ((ScriptExecutionEventArgs3)e).ExitCode;
                    exec.Executed += onExecuted;
                    exec.Execute(exec.CompileFile(stPath), null);
                    exec.Executed -= onExecuted;
                    return nExitCode;
                }
                catch (Exception ex)
                {
                    object formatted = ex.Data["_3S.ElreVia.ScriptEngine.Formatted"];
                    exec.AddScriptMessage(Severity.Error, formatted != null ? formatted.ToString() : ex.Message);
                    APEnvironment.MessageService.Error(string.Format(Resources.ScriptRunCausedException, stPath));
                    return 1;
                }
            }
        }

        #endregion
    }

    /// <summary>The arguments of an executor created without any: no flags, options or search path.</summary>
    internal sealed class ScriptExecutorCreationArguments : IScriptExecutorCreationArguments<IScriptExecutor4>
    {
        public ScriptExecutorFlags ExecutorFlags { get; set; }

        public IDictionary<string, object> PythonInterpreterOptions { get; set; }

        public IEnumerable<string> SearchPath { get; set; } = new string[0];

        public string Prefix { get; set; } = ComponentManager.Singleton != null ? ComponentManager.Singleton.RootFolder : AppDomain.CurrentDomain.BaseDirectory;

        public string ExecName { get; set; } = (Assembly.GetEntryAssembly() ?? typeof(ScriptEngine).Assembly).Location;

        public string Version { get; set; } = typeof(ScriptEngine).Assembly.GetName().Version.ToString();
    }
}
