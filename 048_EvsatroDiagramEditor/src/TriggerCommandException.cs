/*
 * Writes a crash-style report to the temp folder whenever a command throws. Once a system instance
 * is created, the class subscribes to the command manager's CommandRaisedException event. Each
 * raised exception then reaches SaveExceptionFile, which builds a file name and passes CrashReport
 * the exception plus an extra text block that describes the failing command.
 */
using System;
using System.IO;
using System.Text;
using Evsatro.DiagramEditor;
using Crash;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{c49b62db-0792-41b0-a04f-53eb8f2e549e}")]
    [SystemInterface("BehavioralNewTask")]
    public class TriggerCommandException
    {
        public TriggerCommandException()
        {
            ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated += (s, e) =>
            {
                AttachToCommandManager();
            };
        }

        private static void SaveExceptionFile(CommandExceptionEventArgs e)
        {
            // The name joins the temp path, CrashReport.ExceptionPath and a timestamp down to the
            // second, so two reports written in the same second get the same name.
            string filename = $@"{Path.GetTempPath()}Command Exception {CrashReport.ExceptionPath} {DateTime.Now:yyyyMMdd HHmmss}.txt";
            CrashReport.CreateExceptionFile(e.Exception, filename, GetCommandExceptionExtraFile(e));
        }

        private static string GetCommandExceptionExtraFile(CommandExceptionEventArgs cmdExceptionArgs)
        {
            // A null BatchCommand becomes an empty array, which gives an empty string instead of
            // an exception.
            var batchCommand = string.Join(" ", cmdExceptionArgs.Command.BatchCommand ?? Array.Empty<string>());
            var batchArguments = string.Join(" ", cmdExceptionArgs.BatchArguments);
            // A command that was not customized is reported with Guid.Empty.
            Guid originalCommandGuid = cmdExceptionArgs.CustomizedCommand != null ? cmdExceptionArgs.CustomizedCommand.OriginalCommandGuid : Guid.Empty;

            var sb = new StringBuilder();
            sb.AppendLine("Batch Command: " + batchCommand);
            sb.AppendLine("Batch Arguments: " + batchArguments);
            sb.AppendLine("Command Name: " + cmdExceptionArgs.Command.Name);
            sb.AppendLine($"Command Guid: {cmdExceptionArgs.CommandGuid}");
            sb.AppendLine($"Guid Category: {cmdExceptionArgs.Command.Category}");
            sb.AppendLine($"Guid Customization:  {originalCommandGuid}");

            return sb.ToString();
        }

        /// <summary>
        /// The cast to ICommandManager7 is needed because the exception event is declared on that
        /// interface.
        /// </summary>
        private void AttachToCommandManager()
        {
            ((ICommandManager7)AP.Deps.Engine.CommandManager).CommandRaisedException += OnCommandRaisedException;
        }

        private void OnCommandRaisedException(object sender, CommandExceptionEventArgs e)
        {
            SaveExceptionFile(e);
        }
    }
}
