/*
 * Wraps the platform build command with notifications and a global building flag. ExecuteBatch
 * raises BuildCommandExecuting, sets CoDeSysDeviceHelper.Building, clears every message category
 * and runs the original build. The finally block resets the flag and raises BuildCommandExecuted
 * even if the build throws. The command itself is hidden and disabled in menus.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using CodeBase.Guids;
using System;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    /// <summary>
    /// "Build Active Application" customized command. Clears previous messages and invokes 'Build Active Application' command
    /// </summary>
    [TypeGuid("{fab0770f-dff7-4889-bea6-1135fe362cca}")]
    public class CustomizedBuildActiveApplicationCommand : BaseOveriddenCommand
    {
        #region Attributes

        /// <summary>
        /// Static, so subscribers hear builds run by any instance. Executing is raised before the
        /// flag is set and outside the try block.
        /// </summary>
        public static event EventHandler BuildCommandExecuting;
        public static event EventHandler BuildCommandExecuted;

        #endregion

        #region Properties

        #region OriginalCommandGuid

        public override Guid OriginalCommandGuid
        {
            get { return CommandGuids.BuildCommandGuid; }
        }

        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
			return false;
		}

        public override bool GetEnabled(ICommand originalCommand)
        {
            return false;
        }

        #endregion

        #endregion

        #region Methods

        #region ExecuteBatch

        /// <summary>
        /// Executes command
        /// Before building, it clears the messages of all categories.
        /// </summary>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            if (BuildCommandExecuting != null)
            {
                BuildCommandExecuting(this, EventArgs.Empty);
            }

            try
            {
                CoDeSysDeviceHelper.Building = true;

                // Clearing runs inside the try, so a failure here still resets Building and still
                // raises BuildCommandExecuted.
                foreach (IMessageCategory messageCategory in SystemInstances.MessageStorage.Categories)
                {
                    SystemInstances.MessageStorage.ClearMessages(messageCategory);
                }

                // Build the active application.
                originalCommand.ExecuteBatch(arguments);
            }
            finally
            {
                CoDeSysDeviceHelper.Building = false;

                if (BuildCommandExecuted != null)
                {
                    BuildCommandExecuted(this, EventArgs.Empty);
                }
            }
        }

        #endregion

        #endregion
    }
}
