using CommunityToolkit.Diagnostics;
using CodeBase.Enuns;
using CdsObjectsHelper.Devices.Values;
using NextoSystem.CpuConnectors;
using NextoSystem.Wizard.Actions;
using Evsatro.DiagramEditor.MastertoolConnector;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.DiagramEditor.Wizard.Actions
{
	/// <summary>
	/// Implementation of <see cref="INextoSystemTargetWizardAction"/>>
	/// to update the Nexto CPU device with redundancy settings.
	/// </summary>
	internal class UpdateNextoCpuDeviceWithRedundancySettings : INextoSystemTargetWizardAction
	{
		private readonly INextoCpuConnectorResolver cpuConnectorResolver;
		private readonly INextoCpuMastertoolConnectorResolver mastertoolConnectorResolver;
		private readonly ITargetWizardRedundancyInfo redundancyInfo;

		/// <summary>
		/// Creates a new instance of <see cref="UpdateNextoCpuDeviceWithRedundancySettings"/> object.
		/// </summary>
		/// <param name="cpuConnectorResolver">Resolver for finding the CPU connector.</param>
		/// <param name="mastertoolConnectorResolver">Resolver for finding the Mastertool connector.</param>
		/// <param name="redundancyInfo">Contains the selected level of redundancy in the wizard.</param>
		public UpdateNextoCpuDeviceWithRedundancySettings(INextoCpuConnectorResolver cpuConnectorResolver, INextoCpuMastertoolConnectorResolver mastertoolConnectorResolver, ITargetWizardRedundancyInfo redundancyInfo)
		{
			Guard.IsNotNull(cpuConnectorResolver, nameof(cpuConnectorResolver));
			Guard.IsNotNull(mastertoolConnectorResolver, nameof(mastertoolConnectorResolver));
			Guard.IsNotNull(redundancyInfo, nameof(redundancyInfo));
			this.cpuConnectorResolver = cpuConnectorResolver;
			this.mastertoolConnectorResolver = mastertoolConnectorResolver;
			this.redundancyInfo = redundancyInfo;
		}

		/// <summary>
		/// Executes this action by changing the CPU device parameters.
		/// </summary>
		public void Execute()
		{
			// Exactly one of these flags, or neither, is true, so the two Mastertool flags never
			// both turn on.
			var isCpuRedundant = redundancyInfo.RedundancyInfo == RedundancyInfoEnum.CpuRedundant;
			var isClusterRedundant = redundancyInfo.RedundancyInfo == RedundancyInfoEnum.ClusterRedundancy;

			// Both flags are written every time, so a project without redundancy has both set to
			// false explicitly.
			UpdateMastertoolParameters(isCpuRedundant, isClusterRedundant);
			UpdateCpuConnectorParameters(isClusterRedundant);
		}

		private void UpdateMastertoolParameters(bool isCpuRedundant, bool isClusterRedundant)
		{
			// Parameter ids of the CPU and cluster redundancy active flags on the Mastertool
			// connector.
			var cpuRedundancyActiveId = 2231369739L;
			var clusterRedundancyActiveId = 2231369733L;
			var mastertoolConnectorEditor = mastertoolConnectorResolver.GetConnectorEditor();
			// A value the editor cannot update is skipped.
			mastertoolConnectorEditor.TryUpdateValue(isCpuRedundant, cpuRedundancyActiveId);
			mastertoolConnectorEditor.TryUpdateValue(isClusterRedundant, clusterRedundancyActiveId);
		}

		private void UpdateCpuConnectorParameters(bool isClusterRedundant)
		{
			// This parameter sits on the CPU connector, not on the Mastertool connector, and
			// follows only the cluster redundancy flag.
			var updateClusterRedundancyConfigurationId = 2147484932L;
			var cpuConnectorEditor = cpuConnectorResolver.GetConnectorEditor();
			cpuConnectorEditor.TryUpdateValue(isClusterRedundant, updateClusterRedundancyConfigurationId);
		}
	}
}
