/*
 * Adjusts command visibility and enablement by answering the command manager's query events. Four
 * core-dump commands are hidden unless the ShowMenuDebugCoreDump option is set. A shared static
 * flag is raised on login and cleared on logout of the active application. While it is set, the
 * enablement handler disables undo and redo. The handlers are attached only in
 * OnAllSystemInstancesAvailable, so no command is filtered before that call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core;
using CodeBase.Guids;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;
using Evsatro.DiagramEditor.Communication;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Specials.BehavioralConfiguration
{
    [TypeGuid("{4F4E62CD-F509-402E-ACBC-6C0D28E6C956}")]
    [SystemInterface("Evsatro.DiagramEditor.Specials.BehavioralConfiguration.HandleCommands")]
    internal class HandleCommands : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Parsed once when the type is initialized; Guid.Parse throws on a malformed entry, which
        /// makes the type initializer fail.
        /// </summary>
        private static readonly Guid[] CoreDumpCommands = new[]
        {
            "98e47539-7806-42d2-80a2-3a052944d468",
            "09378f3a-5156-4ef1-85ae-9d06b5e5a6ef",
            "777fa26b-dbe6-434e-a72d-00ca7ff0907f",
            "7b3bd753-4e10-4dfa-a71a-a4b2e640a5bc"
        }.Select(t => Guid.Parse(t)).ToArray();

        private static readonly HashSet<Guid> CommandsToDisableOnLogin = new HashSet<Guid>
        {
            CommandGuids.EditUndoCommandGuid,
            CommandGuids.EditRedoCommandGuid
        };

        /// <summary>
        /// Static, so every instance shares it. It starts false, so undo and redo stay enabled
        /// until the active application logs in.
        /// </summary>
        private static bool _shouldDisableCommandsOnLogin = false;


        public void OnAllSystemInstancesAvailable()
        {
            AP.CommandManager.QueryCommandVisible += OnQueryCommandVisible;
            AP.CommandManager.QueryCommandEnabled += OnQueryCommandEnabled;
            AP.Deps.OnlineMgr.AfterApplicationLogin += OnAfterLogin;
            AP.Deps.OnlineMgr.AfterApplicationLogout += OnAfterLogout;
        }

        /// <summary>
        /// Returns true only for a core-dump command while the debug option is off. The option is
        /// read on every query, so a change takes effect at the next visibility check.
        /// </summary>
        private static bool HideCoreDumpCommands(Guid commandGuid)
        {
            if (ConfigurationOptions.ShowMenuDebugCoreDump.Value)
            {
                return false;
            }

            return CoreDumpCommands.Contains(commandGuid);
        }

        private void OnQueryCommandVisible(object sender, QueryCommandVisibleEventArgs e)
        {
            if(HideCoreDumpCommands(e.CommandGuid))
            {
                e.SetWillBeHidden();
            }
        }

        /// <summary>
        /// Both conditions must hold: while logged out, or for any other command, the query is left
        /// untouched.
        /// </summary>
        private void OnQueryCommandEnabled(object sender, QueryCommandEnabledEventArgs e)
        {
            if(_shouldDisableCommandsOnLogin && CommandsToDisableOnLogin.Contains(e.CommandGuid))
            {
                e.SetWillBeDisabled();
            }
        }

        private void OnAfterLogin(object sender, OnlineEventArgs e)
        {
            if (!CommunicationServices.IsActiveApplication(e.GuidObject))
            {
                return;
            }

            _shouldDisableCommandsOnLogin = true;
        }

        private void OnAfterLogout(object sender, OnlineEventArgs e)
        {
            // Logouts from other applications leave the flag set, so undo and redo stay disabled
            // until the active application itself logs out.
            if (!CommunicationServices.IsActiveApplication(e.GuidObject))
            {
                return;
            }

            _shouldDisableCommandsOnLogin = false;
        }
    }
}
