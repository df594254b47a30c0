/*
 * Wraps the platform's download-active-application command, which is identified by
 * OriginalCommandGuid. Batch execution is forwarded to the original command only when
 * CommandHelper.CanExecuteCommand allows DownloadActiveApplication. Otherwise the call returns
 * without doing anything or reporting anything.
 */
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using System;
using Evsatro.Devices;
using Evsatro.DiagramEditor.Plugin.Commands.Common;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    [TypeGuid("{2a619c47-79d9-4449-af49-7ef018e75a49}")]
    public class CustomizedDownloadActiveApplicationCommand : BaseOveriddenCommand
    {
        #region Fields

        /// <summary>
        /// The overriding framework uses this Guid to find the command being replaced, so it must
        /// match the platform command exactly.
        /// </summary>
        private static readonly Guid OriginalDownloadActiveApplicationCommandGuid = new Guid("cc9ad1e5-fe78-4dc6-a4be-b1991bf068ea");

        #endregion

        #region Public Properties

        public override Guid OriginalCommandGuid
        {
            get { return OriginalDownloadActiveApplicationCommandGuid; }
        }

        #endregion

        #region Public Methods

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // A refusal is silent: the original command never runs and no exception is raised.
            if (CommandHelper.CanExecuteCommand(CommandsEnum.DownloadActiveApplication))
            {
                originalCommand.ExecuteBatch(arguments);
            }
        }
        #endregion
    }
}
