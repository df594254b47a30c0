using System;

namespace Evsatro.Utilities
{
    /// <summary>
    /// This class contains all used GUIDs of CODESYS components. For compatibility reasons, some objects
    /// may still have GUIDs (e.g. view types) by which they can be found.
    /// </summary>
    public static class CodesysGuids
    {
        /// <summary>
        /// View factory of VarPersistentObject of visu-configuration
        /// </summary>
        public static readonly Guid VarPersistentObjectFactoryGuid = new Guid("{509905c1-389c-4ab0-9409-f430cb10cffe}");

        /// <summary>
        /// Contains the menu command category for 'Help' menu
        /// </summary>
        public static readonly Guid HelpMenuCategory = new Guid("{ab91ad5b-a221-457b-b0a7-04dec62342cb}");

        /// <summary>
        /// GUID of ReundancyObjectFactory
        /// </summary>
        public static readonly Guid RedundancyObjectFactoryGuid = new Guid("{87884bcf-33d7-491d-a170-f9deac35a282}");

        /// <summary>
        /// Check function of POUObject
        /// </summary>
        public static readonly Guid POUObjectCheckFunctionGuid = new Guid("{8ae5d51f-4c1e-3c25-9fdb-ee7bac1de7fe}");

        /// <summary>
        /// Command to replace existing device in scanoptions dialog
        /// </summary>
        public static readonly Guid OriginalReplaceDeviceCommandGuid = new Guid("{361c88a2-559e-4893-9fc5-c2fc635dcbc4}");

        /// <summary>
        /// Command to save and send archive file in ScanOptions dialog
        /// </summary>
        public static readonly Guid OriginalSaveSendArchiveCommandGuid = new Guid("{8184767e-1ae4-4071-a04d-a7e9d5a678f1}");

        /// <summary>
        /// Devices related project settings dialog command
        /// </summary>
        public static readonly Guid OriginalProjectSettingsCommandGuid = new Guid("{f97dfcb1-28a0-4af5-ac78-d20e8f17249a}");

        /// <summary>
        /// New command GUID
        /// </summary>
        public static readonly Guid OriginalNewCommandGuid = new Guid("{142063ff-039a-46ff-afd8-16c0c4afaacd}");

        /// <summary>
        /// Open command GUID
        /// </summary>
        public static readonly Guid OriginalOpenCommandGuid = new Guid("{9d09e965-6254-46fd-9c21-b27fd2e97b52}");

        /// <summary>
        /// GUID of View start page menu command.
        /// </summary>
        public static readonly Guid OriginalViewStartPageCommandGuid = new Guid("{86B061D8-A4F4-4e58-9177-16ED9001C9FF}");

        /// <summary>
        /// Command for extracting archive
        /// </summary>
        public static readonly Guid OriginalExtractArchiveCommandGuid = new Guid("{82CFEC92-88B8-4c43-803D-839D2905E589}");

        /// <summary>
        /// New command GUID
        /// </summary>
        public static readonly Guid CustomNewCommandGuid = new Guid("{54ed9997-cf0e-44bb-b175-da25a38fb326}");

        /// <summary>
        /// Contains the menu command category for 'Online' menu
        /// </summary>
        public static readonly Guid OnlineMenuCategory = new Guid("{8DDBE3C7-2966-4ba9-A27B-7DB46265241D}");

        /// <summary>
        /// Command GUID of File.Save
        /// </summary>
        public static readonly Guid OriginalFileSaveCommandGuid = new Guid("{0e1415d3-e28c-46ec-93b1-10a1d470f9df}");

        /// <summary>
        /// Command 'Create boot application'
        /// </summary>
        public static readonly Guid OriginalCreateBootCommandGuid = new Guid("{cf46872e-7cf6-484e-acee-f8b9da763449}");

        /// <summary>
        /// Command GUID of class ExitCommand
        /// </summary>
        public static readonly Guid OriginalExitCommandGuid = new Guid("{CAA0EF1F-6563-49ae-B0E0-80095FB233EF}");

        /// <summary>
        /// GUID of ProjectInfoObject
        /// </summary>
        public static readonly Guid ProjectInfoObjectGuid = new Guid("{11C0FC3A-9BCF-4dd8-AC38-EFB93363E521}");

        /// <summary>
        /// Toogle simulation mode
        /// </summary>
        public static readonly Guid OriginalSwitchSimulationModeActiveApplication = new Guid("{515e05ec-aece-47d7-98a6-5c582ba392fb}");

        /// <summary>
        /// GUID of CDS global variables list editor
        /// </summary>
        public static readonly Guid GVLEditorGuid = new Guid("{51d3d309-afba-492a-ad6e-3f492e1f2679}");

        /// <summary>
        /// GVL editor factory GUID
        /// </summary>
        public static readonly Guid GVLEditorFactory = new Guid("{3cbd6d6e-5e95-49f4-9ee1-58bd286f4fbc}");

        /// <summary>
        /// Informations files object guid
        /// </summary>
        public static readonly Guid DownloadInformationFiles = new Guid("{B0B53F83-AF78-49aa-8133-0063F476BD7C}");

        /// <summary>
        /// GUID of PAC options
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Reviewed. Suppression is OK here.")]
        public static readonly Guid GUID_PAC_OPTIONS = new Guid("{9A035D59-E636-4a81-AF5D-B193334740A9}");

        /// <summary>
        /// Please use this and not docxFileReader since the embedded hyperlink in the file is actually pointed to this GUID...
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Reviewed. Suppression is OK here.")]
        public static readonly Guid GUID_COMPACTXMLARCHIVEREADER = new Guid("{6F129F88-6420-403f-B776-7752427BD61F}");

        /// <summary>
        /// XML archive reader guid
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Reviewed. Suppression is OK here.")]
        public static readonly Guid GUID_XMLARCHIVEREADER = new Guid("{0062BBB3-1CC2-4e64-B515-CAB76C9F7EBB}");

        /// <summary>
        /// Compact archive writer guid
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Reviewed. Suppression is OK here.")]
        public static readonly Guid GUID_COMPACTXMLARCHIVEWRITER = new Guid("{47B44770-18B8-4f47-92CC-AD8DD6B5B1B9}");

        /// <summary>
        /// GUID of POU view
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Reviewed. Suppression is OK here.")]
        public static readonly Guid GUID_POU_VIEW = new Guid("{21AF5390-2942-461a-BF89-951AAF6999F1}");

        /// <summary>
        /// GUID of DummyStructuredView
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Reviewed. Suppression is OK here.")]
        public static readonly Guid GUID_DUMMYSTRUCTUREDVIEW = new Guid("{7FFAC5A5-01DA-42c4-96F5-5ADE0CF8E158}");

        /// <summary>
        /// Safety plug-in command that deletes the imported safety objects
        /// </summary>
        public static readonly Guid DeleteSafetyObjectsImportedCommandGuid = new Guid("{8aafdbee-7239-43f9-86c2-728b6589067c}");
    }
}
