/*
 * Gathers, once per verification, the PLC-related objects that verifiers look up. From a reference
 * stub it finds the PLC device, application, project handle and identification. It fills the Nexto
 * target and CPU references only when both are found. It also keeps an editor group and a lazily
 * built list of all PLC devices. When no PLC device is found, the constructor stops early and
 * every property keeps its default.
 */
namespace Evsatro.DiagramEditor.Verifications
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using _3S.ElreVia.Core.Device;
	using _3S.ElreVia.Core.Objects;
	using _3S.ElreVia.DeviceObject;

	using CdsObjectsHelper.Editors;

	using CodeObject;

	using Evsatro.Devices;
	using AP = Evsatro.DiagramEditor.AP;

	public class VerifyContext : ILegacyVerifyContext
	{
		private readonly Lazy<IEnumerable<ObjectRef>> lazyPlcDevicesCache;

		public VerifyContext(
			IMetaObjectStub referenceStub,
			IGroupEditors editors = null)
		{
			IMetaObjectStub plcDevice = Finder.GetPlcDeviceFrom(referenceStub);

			// After this early return, HasPlcDevice is false, ProjectHandle stays −1, and Editors
			// and the lazy device list are never set. Callers should therefore check HasPlcDevice
			// before using the getters.
			if (plcDevice == null)
				return;

			int projectHandle = plcDevice.ProjectHandle;
			PlcDeviceRef = plcDevice.ToObjectRef();
			ApplicationStub = Finder.GetApplicationFrom(referenceStub);
			PlcIdentification = Devicer.GetDeviceIdentification(plcDevice);
			ProjectHandle = plcDevice.ProjectHandle;
			HasPlcDevice = true;

			IMetaObjectStub nextoPlc = AP.NextoSystem.GetTargetDeviceFrom(plcDevice);
			IMetaObjectStub cpu = AP.NextoSystem.GetCpuDeviceFrom(plcDevice);

			// The Nexto properties and ProjectStructure are set only when both target and CPU are
			// found; otherwise HasNextoPlcDevice stays false.
			if (nextoPlc != null && cpu != null)
			{
				this.ProjectStructure = AP.GetProjectStructure(projectHandle);
				HasNextoPlcDevice = true;
				NextoPlcDeviceRef = nextoPlc.ToObjectRef();
				NextoCpuDeviceRef = cpu.ToObjectRef();
				NextoPlcIdentification = Devicer.GetDeviceIdentification(nextoPlc);
			}

			// A supplied editor group is reused; without one, a new group is created.
			this.Editors = editors ?? AP.Deps.GroupEditorsMgr.CreateGroup();

			// The PLC device list is built on first use and stored as an array of references; each
			// later call turns those same references back into stubs.
			lazyPlcDevicesCache = new Lazy<IEnumerable<ObjectRef>>(() => Finder.GetPlcDevicesFrom(referenceStub)
				.Select(ObjectRef.ToObjectRef).ToArray());
		}

		public IProjectStructure ProjectStructure { get; }
		public IDeviceIdentification PlcIdentification { get; }
		public IDeviceIdentification NextoPlcIdentification { get; }
		public IMetaObjectStub ApplicationStub { get; }

		public bool HasPlcDevice { get; }
	
		public bool HasNextoPlcDevice { get; }
		
		/// <summary>
		/// −1 remains only when no PLC device was found; otherwise the constructor overwrites it.
		/// </summary>
		public int ProjectHandle { get; } = -1;
		
		public ObjectRef PlcDeviceRef { get; }
		
		public ObjectRef NextoPlcDeviceRef { get; }
		
		public ObjectRef NextoCpuDeviceRef { get; }
		
		public IGroupEditors Editors { get; }

		public IMetaObjectStub GetPlcDeviceStub() => PlcDeviceRef.ToStub();
		
		public IMetaObjectStub GetNextoPlcDeviceStub() => NextoPlcDeviceRef.ToStub();
		
		public IMetaObjectStub GetNextoCpuDeviceStub() => NextoCpuDeviceRef.ToStub();

		public IEnumerable<IMetaObjectStub> GetPlcDevicesAsStub() => lazyPlcDevicesCache.Value.ToStubs();
		
		public IEnumerable<IDeviceObject> GetPlcDevices() => GetPlcDevicesAsStub().ToObjects<IDeviceObject>();
	}
}
