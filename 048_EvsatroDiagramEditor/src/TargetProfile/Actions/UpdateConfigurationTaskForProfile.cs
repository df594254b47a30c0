/*
 * Keeps parts of the project in step with the chosen target profile. Each of the three actions
 * reads ITargetProfileValue when Execute is called and writes one result: the Configuration task
 * is created or removed, the fast-profile flag is set on a bus connector, or a CPU connector
 * parameter is set to TRUE or FALSE. The actions share no state. They can run in any order.
 */
using System.Linq;
using CdsObjectsHelper.Objects;
using CommunityToolkit.Diagnostics;
using Evsatro.DiagramEditor.Services.ConfigurationTask;
using Evsatro.DiagramEditor.Wizard.TargetProfile;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using _3S.ElreVia.Core.Objects;
using Evsatro.DiagramEditor.VickieDevices;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.TargetProfile.Actions
{
	internal class UpdateConfigurationTaskForProfile : ITargetProfileAction
	{
		private readonly IAddNewConfigurationTask addNewConfigurationTask;

		private readonly IFinder finder;

		private readonly IObjectManager objectManager;

		private readonly ITargetProfileValue targetProfileValue;

		public UpdateConfigurationTaskForProfile(IAddNewConfigurationTask addNewConfigurationTask, IFinder finder, IObjectManager objectManager, ITargetProfileValue targetProfileValue)
		{
			Guard.IsNotNull<IAddNewConfigurationTask>(addNewConfigurationTask, "addNewConfigurationTask");
			Guard.IsNotNull<IFinder>(finder, "finder");
			Guard.IsNotNull<IObjectManager>(objectManager, "objectManager");
			Guard.IsNotNull<ITargetProfileValue>(targetProfileValue, "targetProfileValue");
			this.addNewConfigurationTask = addNewConfigurationTask;
			this.finder = finder;
			this.objectManager = objectManager;
			this.targetProfileValue = targetProfileValue;
		}

		/// <summary>
		/// Only two cases change anything: a process profile with no Configuration task adds one,
		/// and a profile that is not process but has the task removes it. The other two cases do
		/// nothing, so running this again after a change is harmless.
		/// </summary>
		public void Execute()
		{
			bool isProcess = targetProfileValue.IsProcess;
			IMetaObjectStub taskStub = finder.GetTask("Configuration");
			if (isProcess && taskStub == null)
			{
				addNewConfigurationTask.Execute();
			}
			else if (!isProcess && taskStub != null)
			{
				objectManager.RemoveObject(taskStub.ProjectHandle, taskStub.ObjectGuid);
			}
		}
	}

    internal class UpdateFastProfileParameter : NextoVickie.TargetProfile.Actions.INextoVickieTargetProfileAction
    {
        public const long ParameterFastProfile = 2147483652;

        private readonly NextoSet.INextoFinder nextoFinder;
        private readonly ITargetProfileValue targetProfileValue;

        public UpdateFastProfileParameter(NextoSet.INextoFinder nextoFinder, ITargetProfileValue targetProfileValue)
        {
            Guard.IsNotNull<NextoSet.INextoFinder>(nextoFinder, "nextoFinder");
            Guard.IsNotNull<ITargetProfileValue>(targetProfileValue, "targetProfileValue");

            this.nextoFinder = nextoFinder;
            this.targetProfileValue = targetProfileValue;
        }

        public void Execute()
        {
            // The editor connector is created from the ConnectorId of the matching connector on
            // the bus device editor.
            var nextoMiiConnectorEditorDevice = nextoFinder.GetBusDeviceEditor();
            var connector = GetNextoMiiConnector(nextoMiiConnectorEditorDevice);
            var editorDevice = nextoMiiConnectorEditorDevice.CreateEditorConnector(connector.ConnectorId);

            // The bool IsFast value is passed as is, unlike the string form used for the
            // complete-access parameter below.
            editorDevice.TryUpdateValue(targetProfileValue.IsFast, ParameterFastProfile, null);
        }

        /// <summary>
        /// Returns the first connector that matches both tests, or null when none matches.
        /// </summary>
        internal IConnector GetNextoMiiConnector(CdsObjectsHelper.Editors.IEditorDevice busEditorDevice)
        {
            return busEditorDevice.GetObject(false)
                                  .Connectors
                                  .Cast<IConnector>()
                                  .FirstOrDefault(IsNextoMiiConnector);
        }

        /// <summary>
        /// Both the module type and the interface text must match. An equal interface name on
        /// another module type does not count.
        /// </summary>
        internal bool IsNextoMiiConnector(IConnector connector)
        {
            return connector.ModuleType == 0x9C80
                && connector.Interface == "Nexto.MII";
        }

    }

	internal class UpdateCompleteAccessParameter :
		ITargetProfileAction
    {
        internal const long CompleteAccessParameterId = 0x8001_DA33;

        private readonly ITargetProfileValue targetProfileValue;
        private readonly NextoSystem.CpuConnectors.INextoCpuConnectorResolver cpuConnectorResolver;

        public UpdateCompleteAccessParameter(ITargetProfileValue targetProfileValue, NextoSystem.CpuConnectors.INextoCpuConnectorResolver cpuConnectorResolver)
        {
            Guard.IsNotNull<ITargetProfileValue>(targetProfileValue, "targetProfileValue");
            Guard.IsNotNull<NextoSystem.CpuConnectors.INextoCpuConnectorResolver>(cpuConnectorResolver, "cpuConnectorResolver");

            this.targetProfileValue = targetProfileValue;
            this.cpuConnectorResolver = cpuConnectorResolver;
        }

        public void Execute()
        {
            var isFast = this.targetProfileValue.IsFast;
            // The bool becomes "True" or "False", which is then upper-cased. For example, IsFast
            // true gives "TRUE".
            var valueToSet = $"{isFast}".ToUpperInvariant();
			cpuConnectorResolver.GetConnectorEditor()
				.TryUpdateValue(valueToSet, CompleteAccessParameterId, null);
        }
    }
}
