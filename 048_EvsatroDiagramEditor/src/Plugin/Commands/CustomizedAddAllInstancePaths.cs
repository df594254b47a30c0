
/*
 * Wraps the host command identified by OriginalCustomizeCommandGuid so that it is always hidden
 * and always disabled. Batch execution is still allowed, and it passes the arguments straight to
 * the original command.
 */
using System;

using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.PlcLogicObject;

using Evsatro.DiagramEditor.Commands.Common;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{0060193f-0114-4067-a6f2-57075ffe9169}")]
    public class CustomizedAddAllInstancePaths : BaseOveriddenCommand
    {
        #region Fields
        private static readonly Guid OriginalCustomizeCommandGuid = new Guid("{76fad7fd-c8ab-417e-9a60-67fca40baeda}");
        #endregion

        #region Override Properties
        public override Guid OriginalCommandGuid => OriginalCustomizeCommandGuid;

        #endregion

        #region Override ICommand
        /// <summary>
        /// Both the context-menu case and the main-menu case return false, so this entry appears in
        /// no menu.
        /// </summary>
        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return false;
        }

        public override bool GetEnabled(ICommand originalCommand)
        {
            return false;
        }

        /// <summary>
        /// Batch calls skip the visibility and enabled checks and run the original command
        /// unchanged.
        /// </summary>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }

        #endregion
    }
}
