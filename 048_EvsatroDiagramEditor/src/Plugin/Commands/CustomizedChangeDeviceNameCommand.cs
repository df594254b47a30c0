
/*
 * Wraps the host's device-rename command so that a first batch argument longer than 49 characters
 * is turned away with a warning instead of being applied. Shorter values, and calls with no
 * arguments, go on to the original command.
 */
using System;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.PlcLogicObject;
using Evsatro.DiagramEditor.Commands.Common;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{F9B87027-8086-4F6B-81D0-2DF841E15FA6}")]
    public class CustomizedChangeDeviceNameCommand : BaseOveriddenCommand
    {
        #region Override Properties

        public override Guid OriginalCommandGuid => OriginalChangeDeviceNameCommandGuid;

        #endregion

        #region Override ICommand

        public override bool GetEnabled(ICommand originalCommand)
        {
            // CommandEnabled is constant true, so enablement follows the original command alone.
            return originalCommand.Enabled && CommandEnabled;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            try
            {
                // Only the first argument's length is checked: 49 characters pass and 50 throw. An
                // empty array skips the check and is forwarded.
                if (arguments.Length != 0 && arguments[0].ToString().Length > 49)
                {
                    throw new CancelledByUserException();
                }
                else
                {
                    originalCommand.ExecuteBatch(arguments);
                }
            }
            catch (CancelledByUserException ex)
            {
                // The original command runs inside the same try block, so a
                // CancelledByUserException it raises also reaches this catch and shows the same
                // long-name warning.
                if (ex != null)
                {
                    VeltebexMessageBox.ShowWarning(Evsatro.Resources.Strings.CustomizedChangeDeviceNameCommand_LongName);
                }
            }
        }

        #endregion

        private static readonly Guid OriginalChangeDeviceNameCommandGuid = new Guid("{A101E9EA-181F-4f34-B417-59E36089BF09}");

        internal static bool CommandEnabled => true;
    }
}
