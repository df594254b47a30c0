/*
 * Resets every host parameter of a single selected device to its default value. IsVisible and
 * CreateBatchArguments both read the primary project's selection. The command is shown only in a
 * context menu when exactly one device object is selected, and its batch arguments are that node's
 * project handle and object GUID as strings. ExecuteBatch checks those two arguments and asks the
 * user to confirm. It then takes the device for modification, walks each connector's host
 * parameters through RecursiveResetParameter, saves the object and reports success. One parameter,
 * found by its identifier, is set from the project's redundancy state instead of from its default.
 */
namespace Evsatro.DiagramEditor.Commands
{
    using System;
    using System.Globalization;
    using global::Evsatro.Devices.Configurations.Helpers;
    using global::Evsatro.Resources;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CodeBase.Enuns;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations;

    /// <summary>
    /// Defines the Automation Assistant Reset command as it appears in the device menu of the IDE and diagrams.
    /// The command is to set all parameters to their defaults.
    /// </summary>
    [TypeGuid("{e1401603-add3-4257-947f-38e35d35e5a8}")]
    public class ResetToDefaultsCommand : IStandardCommand
    {
        /// <summary>
        /// Batch identifiers under which the command is registered.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new string[]
            { "device", "reset", "parameters" };

        /// <summary>
        /// Category under which the command is listed.
        /// </summary>
        private static readonly Guid EditClipboardCommandCategory = new Guid("{0e4fe93e-ceda-46d8-abe8-4cfa20d57ec5}");

        /// <inheritdoc />
        public string[] BatchCommand => DummyBatchCommandIdentifiers;

        /// <inheritdoc />
        public Guid Category => EditClipboardCommandCategory;

        /// <inheritdoc />
        public string Description => Strings.DiagramEditorWrapper_Reset;

        /// <inheritdoc />
        public string Name => Strings.DiagramEditorWrapper_Reset;

        /// <inheritdoc />
        public string ToolTipText => Strings.DiagramEditorWrapper_Reset;

        /// <inheritdoc />
        public bool Enabled => true;

        /// <inheritdoc />
        public System.Drawing.Icon SmallIcon => null;

        /// <inheritdoc />
        public System.Drawing.Icon LargeIcon => this.SmallIcon;

        /// <inheritdoc />
        public void AddedToUI()
        {
        }

        /// <inheritdoc />
        public void RemovedFromUI()
        {
        }

        /// <summary>
        /// Checks if this command should appear at all or not.
        /// </summary>
        /// <param name="isContextMenu">
        /// Determines if this command is shown in a context menu or not.
        /// </param>
        /// <returns>Returns true if the command is shown, false otherwise.</returns>
        public bool IsVisible(bool isContextMenu)
        {
            // The command is only visible in context menu which is only being shown if the user has selected something
            if (isContextMenu)
            {
                // Null when no project is open, which the next check handles.
                var primaryProject = AP.Deps.Engine.Projects.PrimaryProject;

                // Only show this command if there only one selecte object and its a device
                if ((primaryProject != null) && (primaryProject.SelectedSVNodes.Length == 1))
                {
                    var metaObjectStub = primaryProject.SelectedSVNodes[0].GetMetaObjectStub();

                    // IsAssignableFrom is also true for any type that implements or derives from
                    // IDeviceObject.
                    var deviceImplementsInterface =
                        typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType);

                    return deviceImplementsInterface;
                }
            }

            // The command stays hidden outside context menus, when no project is open, or when
            // zero or several nodes are selected.
            return false;
        }

        /// <inheritdoc />
        public void ExecuteBatch(string[] arguments)
        {
            // Check command line arguments
            if (arguments == null)
            {
                throw new ArgumentNullException("arguments");
            }

            // Exactly two arguments are required, the project handle and the device GUID, in the
            // order CreateBatchArguments produces them.
            if (arguments.Length < 2)
            {
                throw new BatchTooFewArgumentsException(BatchCommand, arguments.Length, 2);
            }

            if (arguments.Length > 2)
            {
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 2);
            }

            // A confirmation prompt follows, so the command needs the interactive frame.
            if (AP.Deps.Engine.Frame == null)
            {
                throw new BatchInteractiveException(BatchCommand);
            }

            // int.Parse and the Guid constructor throw FormatException on malformed text, for
            // example "abc" as a handle.
            var projectHandle =
                int.Parse(arguments[0], NumberStyles.Integer, CultureInfo.InvariantCulture);

            var deviceGuid = new Guid(arguments[1]);

            // The object is read only to put its name into the question. Yes is the preselected
            // answer, and answering No leaves the device untouched.
            if (AP.Deps.Engine.MessageService.Prompt(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.DiagramEditorWrapper_ResetDefaults,
                        AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, deviceGuid).Name),
                    PromptChoice.YesNo,
                    PromptResult.Yes) == PromptResult.No)
            {
                return;
            }

            // The device is taken for modification only after confirmation. The changes below take
            // effect when SetObject commits them.
            var deviceMO = AP.Deps.ObjectMgr.GetObjectToModify(projectHandle, deviceGuid);
            var device = deviceMO.Object as IDeviceObject;

            foreach (IConnector connector in device.Connectors)
            {
                // Connectors without a host parameter set are skipped.
                if (connector.HostParameterSet == null)
                {
                    continue;
                }

                foreach (IParameter parameter in connector.HostParameterSet)
                {
                    this.RecursiveResetParameter(parameter);
                }
            }

            // Writes the changed device back to the project. The success message then uses the
            // modified object's name.
            AP.Deps.ObjectMgr.SetObject(deviceMO, true, null);
            AP.Deps.Engine.MessageService.Information(
                string.Format(
                    CultureInfo.InvariantCulture,
                    Strings.DiagramEditorWrapper_ResetSuccess,
                    deviceMO.Name));
        }

        /// <inheritdoc />
        public string[] CreateBatchArguments()
        {
            var primaryProject = AP.Deps.Engine.Projects.PrimaryProject;

            if ((primaryProject != null)
                && (primaryProject.SelectedSVNodes.Length == 1))
            {
                // The handle is formatted with the invariant culture so that int.Parse in
                // ExecuteBatch reads it back, and the GUID's default format is accepted by the
                // Guid constructor.
                return new string[]
                {
                    primaryProject.SelectedSVNodes[0].ProjectHandle.ToString(CultureInfo.InvariantCulture),
                    primaryProject.SelectedSVNodes[0].ObjectGuid.ToString()
                };
            }

            // With no project, or without exactly one selection, the array is empty, and
            // ExecuteBatch rejects it as too few arguments (0 against 2).
            return new string[0];
        }

        /// <summary>
        /// Walks a parameter tree depth first. Elements that have sub elements are never changed
        /// themselves; only their leaves are.
        /// </summary>
        private void RecursiveResetParameter(IDataElement parameter)
        {
            if (parameter.HasSubElements)
            {
                foreach (IDataElement element in parameter.SubElements)
                {
                    this.RecursiveResetParameter(element);
                }
            }
            else
            {
                // Hack for redundancy parameter
                if (parameter.Identifier == 2231369733L.ToString(CultureInfo.InvariantCulture))
                {
                    // This parameter is set to the string form of whether the primary project is a
                    // redundancy slave ("True" or "False"), not to its default value.
                    parameter.Value = (RedundancyHelper.GetRedundancyInfo(AP.Deps.Engine.Projects.PrimaryProject.Handle)
                                       == RedundancyInfoEnum.RedundancySlave).ToString();
                }
                else if (parameter.Value != parameter.DefaultValue)
                {
                    // Only leaves whose value differs from the default are written; the others are
                    // left as they are.
                    parameter.Value = parameter.DefaultValue;
                }
            }
        }
    }
}
