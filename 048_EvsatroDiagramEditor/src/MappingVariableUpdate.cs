namespace Evsatro.DiagramEditor
{
    using System.Windows.Forms;

    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.LanguageModel;

    using CdsObjectsHelper;
    using CdsObjectsHelper.Editors;

    using CodeBase;
    using CodeBase.Mappings;

    using DeviceService;

    using OEMSettings;

    using Utilities;

    using Evsatro.DiagramEditor.Verifications;
    using Evsatro.DiagramEditor.Wizard.IoConfiguration;

    /// <summary>
    /// The mapping variable update.
    /// </summary>
    [TypeGuid("{c0975340-6f5a-11e4-9803-0800200c9a66}")]
    [SystemInterface("Evsatro.DiagramEditor.MappingVariableUpdate")]
    public class MappingVariableUpdate : BaseMappingVariableUpdate
    {
    }
}
