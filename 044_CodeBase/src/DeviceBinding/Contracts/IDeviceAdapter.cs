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

        void AddDeviceBindType(params Type[] deviceBindTypes);

        IEnumerable<IDeviceBinding> LoadDevices(int projectHandle, Guid objectGuid, bool recursive = false);

        IEnumerable<IDeviceBinding> LoadDevices(int projectHandle, bool toModify, bool ignoreErrors);

        void SaveDevice(IDeviceBinding deviceBinding, SaveMode saveMode, DeviceEditorWrapper editor);

        PropertyDescription GetPropertyDescription(IDeviceBinding deviceBinding, string propertyName);

        /// <summary>The bindings of one object, read or taken for modification as it is given.</summary>
        IEnumerable<IDeviceBinding> LoadDevices(IMetaObject metaObject);

        /// <summary>The bindings of the objects and, if recursive, of all objects below them.</summary>
        IEnumerable<IDeviceBinding> LoadDevices(int projectHandle, IEnumerable<Guid> objectGuids, bool recursive = false);

        /// <summary>Writes the bindings into their devices, each device once.</summary>
        void SaveDevices(IEnumerable<IDeviceBinding> deviceBindings, SaveMode saveMode, bool commit, DeviceEditorWrapper editor = null);

        /// <summary>The devices at and below the stub that the binding types bind.</summary>
        IEnumerable<IMetaObjectStub> GetDeviceableObjectsFrom(IMetaObjectStub stub);

        /// <summary>The number of bindings the objects hold.</summary>
        int CountDevices(IEnumerable<IMetaObjectStub> stubs);

        /// <summary>The header of the parameter list the binding type stands for, read from the object (a device or a connector object); null if it has none.</summary>
        CodeBase.DeviceBinding.ParameterBinding.IParametersListHeader GetParametersListHeader(Type deviceBindingType, IMetaObject metaObject);
    }

    /// <summary>Makes device adapters and finds the binding types of an assembly.</summary>
    public interface IDeviceAdapterFactory
    {
        IDeviceAdapter Create(IEnumerable<Type> deviceBindingTypes);

        IDeviceAdapter Create(params Type[] deviceBindingTypes);

        /// <summary>An adapter with no binding types yet (they are added with AddDeviceBindType).</summary>
        IDeviceAdapter Create();

        IEnumerable<Type> ScanTypesFromAssembly(Assembly assembly);

        /// <summary>The bindings of the type of the stub's object and of the objects below it.</summary>
        IEnumerable<T> LoadBindings<T>(IMetaObjectStub stub) where T : IDeviceBinding;

        /// <summary>The first of those (the object's own, where it has one), or null.</summary>
        T LoadFirstBinding<T>(IMetaObjectStub stub) where T : class, IDeviceBinding;

        /// <summary>The header of the connector's parameter list of the header parameter id; null if the connector has no such list.</summary>
        CodeBase.DeviceBinding.ParameterBinding.IParametersListHeader GetParametersListHeader(_3S.ElreVia.DeviceObject.IConnector connector, long headerParameterId);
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
        IMappingVariable Create(bool option1, bool option2, bool option3, bool option4, bool option5, bool option6, bool option7, bool option8);
    }

    /// <summary>An IEC variable a device parameter refers to by name, looked up in the project of its object.</summary>
    public interface IMappingVariable
    {
        string VariableName { get; set; }

        string AccessName { get; set; }

        string ErrorText { get; }

        _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; }

        void SetMetaObject(_3S.ElreVia.Core.Objects.IMetaObject metaObject);

        /// <summary>The bit the name ends in, else null.</summary>
        int? BitIndex { get; }

        /// <summary>The name when it is a direct address, else null.</summary>
        string DirectVariable { get; }
    }
}
