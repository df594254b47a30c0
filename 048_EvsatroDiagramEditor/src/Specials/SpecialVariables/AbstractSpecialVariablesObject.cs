/*
 * Base for objects that maintain the special variables of one PLC device. The constructor
 * validates the stub and caches whether the device supports special variables.
 * UpdateSpecialVariables then calls the subclass hooks, non-redundant first and redundant second.
 */
using System;
using System.Linq;
using CodeObject;
using NetExtensions;
using Protocols.PreventModification;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.DiagramEditor.Specials.SpecialVariables
{
	public abstract class AbstractSpecialVariablesObject
	{
		protected AbstractSpecialVariablesObject(IMetaObjectStub plcDeviceStub)
		{ 
			Contracts.RequireArgNotNull(plcDeviceStub, "plcDeviceStub");
			Contracts.Require(Devicer.IsPlcDevice(plcDeviceStub), "plcDeviceStub", "Argument is not a PLC device.");

			this.PlcDeviceStub = plcDeviceStub;
			// Support is evaluated once here and the property is get-only, so this instance keeps
			// the value computed at construction.
			this.IsSupportSpecialVariables = SpecialVariablesHelper.IsSupportSpecialVariables(plcDeviceStub);
		}

		protected IMetaObjectStub PlcDeviceStub { get; }
		protected bool IsSupportSpecialVariables { get; }

		protected void UpdateSpecialVariables(bool isRedundant)
		{
			if (!IsSupportSpecialVariables)
				return;

			// Non-redundant variables are updated on every supported call. Redundant ones are
			// updated only when isRedundant is true.
			UpdateNonRedundantSpecialVars();

			if (isRedundant)
				UpdateRedundantSpecialVars();
		}

		protected abstract void UpdateNonRedundantSpecialVars();
		protected abstract void UpdateRedundantSpecialVars();

		protected static bool IsSpecialVars<TObject>(IMetaObjectStub stub, string name, string altname, params IObjectService[] services)
		{
			if (stub.IsType<TObject>() && (stub.HasName(name) || stub.HasName(altname)))
			{
				var stubRef = ObjectRef.ToObjectRef(stub);
				// A matching type and either name is not enough: the stub must also appear among
				// the objects some given service returns for its project. Passing no services
				// therefore yields false.
				return services.Select(s => s.GetObjects(stub.ProjectHandle)).SelectMany(o => o).Contains(stubRef);
			}
			return false;
		}
	}
}
