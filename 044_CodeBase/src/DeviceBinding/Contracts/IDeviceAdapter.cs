using System;
using System.Collections.Generic;
using System.Reflection;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;

namespace DeviceBinding
{
    /// <summary>Loads and saves the device bindings of a set of binding types.</summary>
    public interface IDeviceAdapter
    {
        bool IsValidDevice(IMetaObjectStub stub);

        IEnumerable<IDeviceBinding> LoadDevicesFrom(IMetaObjectStub targetStub);

        string GetCustomTag(IDeviceBinding deviceBinding, string tagName);

        void SaveDevice(IDeviceBinding deviceBinding);
    }

    /// <summary>Makes device adapters and finds the binding types of an assembly.</summary>
    public interface IDeviceAdapterFactory
    {
        IDeviceAdapter Create(IEnumerable<Type> deviceBindingTypes);

        IEnumerable<Type> ScanTypesFromAssembly(Assembly assembly);
    }

    /// <summary>A device binding with a diagnostic variable: the path of the variable that holds its diagnostics.</summary>
    public interface IDeviceDiagnostic : IDeviceBinding
    {
        string DiagnosticVariable { get; set; }
    }

    /// <summary>Provides binding types of a plug-in (as the parameter update asks for them).</summary>
    public interface IBindingTypeProvider
    {
    }
}

namespace DeviceBinding.Mappings
{
    /// <summary>Makes the mapping variables of the device bindings.</summary>
    public interface IMappingVariableFactory
    {
    }
}
