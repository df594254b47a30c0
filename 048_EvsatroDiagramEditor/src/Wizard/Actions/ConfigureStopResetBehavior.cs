/*
 * Sets the target device's stop/reset behaviour to keep current values, but only when the project
 * counts at least one NX5001 module.
 */
using CommunityToolkit.Diagnostics;
using NextoSet;
using NextoSystem.Wizard.Actions;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Wizard.Actions
{
	internal class ConfigureStopResetBehavior : INextoSystemTargetWizardAction
	{
		private readonly INextoFinder nextoFinder;
		private readonly INextoModules nextoModules;

		public ConfigureStopResetBehavior(INextoModules nextoModules)
		{
			Guard.IsNotNull(nextoModules, nameof(nextoModules));
			// The finder is taken from the modules service once, at construction.
			nextoFinder = nextoModules.NextoFinder;
			this.nextoModules = nextoModules;
		}

		public void Execute()
		{
			if (nextoModules.CountModules(NX5001.DeviceIdentificationId) > 0)
			{
				// Both casts throw InvalidCastException if the editor object or its driver info
				// lacks the newer interface.
				var deviceObject = (IDeviceObject2)nextoFinder.GetTargetDeviceEditor().GetObject(true);
				((IDriverInfo4)deviceObject.DriverInfo).StopResetBehaviourSetting = StopResetBehaviour.KeepCurrentValues;
			}
		}
	}
}
