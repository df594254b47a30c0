using System;

namespace CodeBase.Guids
{
    /// <summary>
    /// Type identifiers of the object and view factories the product creates objects and views with, and
    /// the workspace object every project holds.
    /// </summary>
    public static class ObjectGuids
    {
        public static readonly Guid WorkspaceObjectGuid = new Guid("{3c5e8b2a-61f4-4d7e-9a0b-2f1c7d4e8a95}");

        /// <summary>The diagram editor's view factory (048 DiagramEditorFactory).</summary>
        public static readonly Guid DiagramEditorFactoryGuid = new Guid("{8E927087-D548-48F8-81BC-417408A2380B}");

        /// <summary>The library browser's view factory (048 LibraryBrowserFactory).</summary>
        public static readonly Guid LibraryBrowserFactoryGuid = new Guid("{31E0B495-7BA4-459C-A577-4BE60052EBF7}");

        /// <summary>The host's factory of device objects.</summary>
        public static readonly Guid DeviceObjectFactoryGuid = new Guid("{29813afc-1488-472d-93a8-5aa2229664f7}");

        /// <summary>The host's factory of task objects.</summary>
        public static readonly Guid TaskObjectFactoryGuid = new Guid("{92f182d0-762c-4387-ae7f-afbcab879802}");

        /// <summary>The host's factory of structured-text implementations.</summary>
        public static readonly Guid STImplementationObjectFactoryGuid = new Guid("{cc393387-a21c-4f68-a3e3-84c36951965d}");

        /// <summary>The host's device navigator (the structured view of the devices).</summary>
        public static readonly Guid DeviceNavigatorFacotoryGuid = new Guid("{454ad964-2cdb-41b9-8150-146636134df3}");

        /// <summary>The type of the host's device objects (the number was chosen; the platform stand-in's DeviceObject carries it).</summary>
        public static readonly Guid DeviceObjectGuid = new Guid("{7E3B5C19-0A84-4D2F-B6E1-95C8D4A2F073}");

        /// <summary>The host's factory of global variable lists.</summary>
        public static readonly Guid GVLObjectFactoryGuid = new Guid("{6d3a1c52-9e47-4b8f-a0d1-3c5e7f9b2a64}");

        /// <summary>The host's factory of data unit types.</summary>
        public static readonly Guid DutObjectFactoryGuid = new Guid("{661FEE33-9787-4975-9672-A21A5E4D3FB2}");

        /// <summary>
        /// The TypeGuid of 048's bill of materials object factory.
        /// </summary>
        public static readonly Guid BillMaterialsObjectFactoryGuid = new Guid("{232ebfc8-17c5-430f-9cfd-d934f1e7a82a}");

        /// <summary>
        /// The TypeGuid of 048's configuration and consumption object factory.
        /// </summary>
        public static readonly Guid ConfigAndConsumptionObjectFactoryGuid = new Guid("{88D86CEE-1B69-44FF-A5BF-87A6907009D2}");

        /// <summary>The I/O simulator's view factory (048 IoSimulatorFactory).</summary>
        public static readonly Guid IoSimulatorFactoryGuid = new Guid("{66b547da-9423-4344-ae77-c870ec942f44}");

        /// <summary>The host's factory of task configurations (the number was chosen; the platform stand-in's factory carries it).</summary>
        public static readonly Guid TaskConfigurationFactoryGuid = new Guid("{4B0F1E62-8C3D-4A57-9E21-6D7C5B8A9F30}");

        /// <summary>The host's factory of persistent variable lists (056's CodesysGuids names the same).</summary>
        public static readonly Guid VarPersistentObjectFactoryGuid = new Guid("{509905c1-389c-4ab0-9409-f430cb10cffe}");

        /// <summary>The host's factory of symbol configurations (the number was chosen).</summary>
        public static readonly Guid SymbolConfigObjectFactoryGuid = new Guid("{8D2A6C41-3E95-4F07-B1C8-0A5E7D9F2B64}");
    }
}
