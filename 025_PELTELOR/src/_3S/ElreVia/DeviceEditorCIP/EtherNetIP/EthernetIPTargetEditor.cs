/*
 * Ties the EtherNet/IP target model to its three editor pages and registers a factory that creates
 * this editor for target connectors. The editor owns one EthernetIPTargetModel. It exposes the
 * model with its own type to the pages and as IParameterDataModel to the base class. The pages are
 * built on first request and reused. The factory claims a connector only when its module type is
 * the EtherNet/IP target type.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceEditorCIP.Parameters;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.EtherNetIP
{
    /// <summary>The connector editor of an EtherNet/IP target: its connections, assemblies and parameters pages.</summary>
    public class EthernetIPTargetEditor : CIPTargetEditorBase
    {
        private readonly EthernetIPTargetModel _model = new EthernetIPTargetModel();
        private IEditorPage[] _pages;

        public EthernetIPTargetModel TargetModel
        {
            get { return _model; }
        }

        protected override IParameterDataModel Model
        {
            get { return _model; }
        }

        public override IEditorPage[] Pages
        {
            get
            {
                // Built once, so every caller gets the same page objects bound to this editor.
                if (_pages == null)
                    _pages = new IEditorPage[] { new EthernetIPConnectionsPage(this), new EthernetIPAssembliesPage(this), new EthernetIPParametersPage(this) };
                return _pages;
            }
        }
    }

    /// <summary>Creates the editor of EtherNet/IP target connectors.</summary>
    [TypeGuid("{5B0E3C64-7A1D-4F52-9C8E-2D6F4A1B3E70}")]
    public class EthernetIPTargetEditorFactory : IConnectorEditorFactory
    {
        public int GetMatch(IDeviceObject deviceObject, IConnector connector)
        {
            // Match 1 for target connectors, and 0 for any other connector or for null.
            return connector != null && connector.ModuleType == CIPConstants.ETHERNETIPTARGET_TYPE ? 1 : 0;
        }

        public IConnectorEditor Create(IDeviceObject deviceObject, IConnector connector, HideParameterDelegate paramFilter)
        {
            return new EthernetIPTargetEditor();
        }
    }
}
