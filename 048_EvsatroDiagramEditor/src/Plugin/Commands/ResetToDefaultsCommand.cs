/*
 * Adds a device-tree context-menu command that puts every host parameter of one selected device
 * object back to its default value. CreateBatchArguments turns the single selected node into a
 * project-handle string and an object-GUID string. ExecuteBatch parses those two strings, asks the
 * user to confirm, opens the object for modification and passes each connector's host parameters
 * to RecursiveResetParameter. It then stores the object with SetObject and reports success. Leaf
 * parameters take their default value, except the one whose identifier matches
 * RedundancyConfigParameter, which is set to "True" or "False" from the primary project's
 * redundancy state.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using _3S.ElreVia.ControlSupport;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.SafetyObject;
using Evsatro.Resources;
using Evsatro.Devices.Configurations.Helpers;
using CodeBase.Enuns;
using Evsatro.Utilities;
using CodeBase.Exceptions;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
	/// <summary>
	/// Reset to Defaults Command
	/// </summary>
	[TypeGuid("{e1401603-add3-4257-947f-38e35d35e5a8}")]
    public class ResetToDefaultsCommand : IStandardCommand
    {
        /// <summary>
        /// Words under which the command is reached in batch form; the batch argument exceptions in
        /// ExecuteBatch also receive them.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new string[] { "device", "reset", "parameters" };
        private static readonly Guid EditClipboardCommandCategory = new Guid("0e4fe93e-ceda-46d8-abe8-4cfa20d57ec5");
        /// <summary>
        /// Used only as its invariant-culture decimal text, compared against each leaf's Identifier
        /// in RecursiveResetParameter.
        /// </summary>
        private const long RedundancyConfigParameter = 2231369733L;

        /// <see cref="_3S.CoDeSys.Core.Commands.ICommand.BatchCommand"/>
        public string[] BatchCommand
        {
            get { return DummyBatchCommandIdentifiers; }
        }
        /// <see cref="_3S.CoDeSys.Core.Commands.ICommand.Category"/>
        public Guid Category { get { return EditClipboardCommandCategory; } }

        /// <see cref="_3S.CoDeSys.Core.Commands.ICommand.Description"/>
        public string Description { get { return Strings.DiagramEditorWrapper_Reset; } }

        /// <see cref="_3S.CoDeSys.Core.Commands.ICommand.Name"/>
        public string Name { get { return Strings.DiagramEditorWrapper_Reset; } }

        /// <see cref="_3S.CoDeSys.Core.Commands.ICommand.ToolTipText"/>
        public string ToolTipText { get { return Strings.DiagramEditorWrapper_Reset; } }

        /// <see cref="_3S.CoDeSys.Core.Commands.ICommand.Enabled"/>
        public bool Enabled
        {
            get
            {
                // Never disabled; whether the command is offered is decided solely in IsVisible.
                return true;
            }
        }

        /// <see cref="_3S.CoDeSys.Core.Commands.ICommand.SmallIcon"/>
        public Icon SmallIcon { get { return null; } }

        /// <see cref="_3S.CoDeSys.Core.Commands.ICommand.LargeIcon"/>
        public Icon LargeIcon { get { return SmallIcon; } }

        /// <see cref="_3S.CoDeSys.Core.Commands.ICommand.AddedToUI"/>
        public void AddedToUI()
        {
        }

        /// <see cref="_3S.CoDeSys.Core.Commands.ICommand.RemovedFromUI"/>
        public void RemovedFromUI()
        {
        }

        /// <see cref="_3S.CoDeSys.Core.Commands.ICommand.IsVisible"/>
        public bool IsVisible(bool isContextMenu)
        {
            if (isContextMenu)
            {
                // Get the primary project
                IProject primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
                // Exactly one selected node is required because ExecuteBatch acts on a single
                // object; with no selection or several nodes the command stays hidden.
                if (primaryProject != null && primaryProject.SelectedSVNodes.Length == 1)
                {
                    // We need the object type, not the buildable
                    // object itself since the buildable object might not most recent one
                    IMetaObjectStub objectStub = primaryProject.SelectedSVNodes[0].GetMetaObjectStub();

                    // Validate if the object is derived from a DeviceObject
                    if (typeof(IDeviceObject).IsAssignableFrom(objectStub.ObjectType))
                    {
                        return true;
                    }
                }
            }

            // Reached outside context menus, with no primary project, with a selection count other
            // than one, or for non-device objects.
            return false;
        }

        /// <see cref="_3S.CoDeSys.Core.Commands.ICommand.ExecuteBatch"/>
        public void ExecuteBatch (string[] arguments)
        {
            if (arguments == null)
            {
                throw new ArgumentNullException("arguments");
            }

            // Exactly two arguments, the project handle and the object GUID, in the order
            // CreateBatchArguments produces them.
            if (arguments.Length < 2)
            {
                throw new BatchTooFewArgumentsException(BatchCommand, arguments.Length, 2);
            }

            if (arguments.Length > 2)
            {
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 2);
            }

            // The confirmation and result message boxes below need the frame, so without it the
            // command throws instead of running.
            if (SystemInstances.Engine.Frame == null)
            {
                throw new BatchInteractiveException(BatchCommand);
            }

            // Parsed with the invariant culture to match the ToString in CreateBatchArguments, so
            // "3" gives handle 3; text that is not an integer or not a GUID makes these calls
            // throw.
            int projectHandle = Int32.Parse(arguments[0], NumberStyles.Integer, CultureInfo.InvariantCulture);
            Guid objectGuid = new Guid(arguments[1]);

            // The name for the question comes from a read-only fetch, so nothing is opened for
            // modification before the user answers; No ends the command with the object untouched.
            if (VeltebexMessageBox.ShowQuestion(string.Format(CultureInfo.InvariantCulture, Strings.DiagramEditorWrapper_ResetDefaults, SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectGuid).Name), MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }

            // Opened for modification only after the user confirmed.
            IMetaObject device = SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, objectGuid);

            IDeviceObject deviceObject = device.Object as IDeviceObject;
            foreach (IConnector c in deviceObject.Connectors)
            {
                // Connectors without a host parameter set are skipped.
                if (c.HostParameterSet != null)
                {
                    foreach (IParameter p in c.HostParameterSet)
                    {
                        RecursiveResetParameter(p);
                    }
                }
            }

            // Writes the modified device object back through the object manager once every
            // connector has been processed.
            SystemInstances.ObjectMgr.SetObject(device, true, null);
            VeltebexMessageBox.ShowMessage(string.Format(CultureInfo.InvariantCulture, Strings.DiagramEditorWrapper_ResetSuccess, device.Name));
        }

        /// <see cref="_3S.CoDeSys.Core.Commands.ICommand.CreateBatchArguments"/>
        public string[] CreateBatchArguments()
        {
            IProject primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
            if (primaryProject != null)
            {
                if (primaryProject.SelectedSVNodes.Length == 1)
                {
                    // The handle is written in the invariant culture so ExecuteBatch can parse it
                    // back, and the GUID's default text form is what new Guid accepts.
                    return new string[] { primaryProject.SelectedSVNodes[0].ProjectHandle.ToString(CultureInfo.InvariantCulture), primaryProject.SelectedSVNodes[0].ObjectGuid.ToString() };
                }
            }

            // Empty when no project is open or the selection is not exactly one node; ExecuteBatch
            // rejects this with BatchTooFewArgumentsException.
            return new string[] {};
        }

        /// <summary>
        /// Depth-first walk: an element with sub-elements is only descended into and never
        /// assigned, so only leaves receive new values.
        /// </summary>
        private void RecursiveResetParameter(IDataElement parameter)
        {
            if (parameter.HasSubElements)
            {
                foreach (IDataElement p in parameter.SubElements)
                {
                    RecursiveResetParameter(p);
                }
            }
            else
            {
                if (parameter.Identifier == RedundancyConfigParameter.ToString(CultureInfo.InvariantCulture))
                {
                    // If GetRedundancyInfo returns RedundancyConfigured the leaf becomes "True",
                    // and any other result gives "False"; the return keeps the default-value reset
                    // from overwriting it.
                    parameter.Value = RedundancyHelper.GetRedundancyInfo(SystemInstances.Engine.Projects.PrimaryProject.Handle) == RedundancyInfoEnum.RedundancyConfigured ? "True" : "False";
                    return;
                }
                // Only leaves whose value differs from the default are assigned, so leaves already
                // at their default are not written.
                if (parameter.Value != parameter.DefaultValue)
                {
                    parameter.Value = parameter.DefaultValue;
                }
            }
        }
    }
}
