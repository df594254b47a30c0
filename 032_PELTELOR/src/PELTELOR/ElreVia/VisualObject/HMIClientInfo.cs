using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// An HMI visualisation below a visualisation manager (the remote target visualisation); its start visualisation
    /// comes from the settings common to all clients. Written from its callers.
    /// </summary>
    internal class HMIClientInfo : ClientInfoBase
    {
        private readonly string _stStartVisu;

        internal HMIClientInfo(IMetaObjectStub client, IObject hmiVisu)
            : base(client)
        {
            IVisualizationClientObject2 clientObject = hmiVisu as IVisualizationClientObject2;
            if (clientObject != null && clientObject.CommonViewSettings != null)
                _stStartVisu = clientObject.CommonViewSettings.StartVisu;
        }

        internal override string StartVisu
        {
            get { return _stStartVisu; }
        }
    }
}
