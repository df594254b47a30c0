namespace Evsatro.DiagramEditor.MastertoolConnector
{
    using _3S.ElreVia.DeviceObject;
    using CdsObjectsHelper.Editors;
    using CodeBase.Extensions;
    using CommunityToolkit.Diagnostics;
    using NextoSet;

    /// <summary>
    /// The Mastertool connector of the Nexto CPU is the CPU device's first connector (the one whose
    /// redundancy flags the redundancy helper reads); null when the project has no CPU.
    /// </summary>
    internal class NextoCpuMastertoolConnectorResolver : INextoCpuMastertoolConnectorResolver
    {
        private readonly INextoFinder nextoFinder;

        public NextoCpuMastertoolConnectorResolver(INextoFinder nextoFinder)
        {
            Guard.IsNotNull(nextoFinder, nameof(nextoFinder));
            this.nextoFinder = nextoFinder;
        }

        public IConnector GetConnector()
        {
            return nextoFinder.GetCpuDeviceEditor()?.GetObject(false)?.Connectors.GetFirstConnector();
        }

        public IEditorConnector GetConnectorEditor()
        {
            IConnector connector = GetConnector();
            return connector == null ? null : nextoFinder.GetCpuDeviceEditor().CreateEditorConnector(connector.ConnectorId);
        }

        public int GetConnectorId()
        {
            return GetConnector().ConnectorId;
        }
    }
}
