/*
 * Gives access to one connector of a device that is open in an editor; the connector is found by
 * its id each time rather than held. Writes always fetch the device in modifiable form through the
 * private GetParameter, while the public GetParameter and GetDataElement let the caller choose the
 * form. Values are written as strings and persist only when the device editor is saved. A missing
 * connector, parameter or sub-element gives false or null, except in UpdateRawValue, which throws.
 */
using System;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.DeviceObject;

namespace CdsObjectsHelper.Editors
{
    internal class EditorConnector : IEditorConnector
    {
        private readonly IEditorDevice device;
        private readonly int connectorId;

        public EditorConnector(IEditorDevice device, int connectorId)
        {
            this.device = device;
            this.connectorId = connectorId;
        }

        public IConnector GetConnector(bool isToModify)
        {
            // A null device object from the editor gives null, and so does a connector id that the
            // device lacks.
            return device.GetObject(isToModify)?.Connectors.FirstOrDefault(connector => connector.ConnectorId == connectorId);
        }

        public bool TryUpdateValue(object value, long parameterId, string subElementName = null)
        {
            var parameter = GetParameter(parameterId);
            if (parameter == null)
                return false;
            // Without a sub-element name the parameter itself is written.
            IDataElement element = subElementName == null ? parameter : parameter.SubElements[subElementName];
            if (element == null)
                return false;
            // Convert.ToString with the invariant culture turns 1.5 into "1.5" and true into
            // "True".
            element.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
            return true;
        }

        public bool TryUpdateRawValue(string value, long parameterId)
        {
            var parameter = GetParameter(parameterId);
            if (parameter == null)
                return false;
            parameter.Value = value;
            return true;
        }

        public void UpdateRawValue(string value, long parameterId)
        {
            if (!TryUpdateRawValue(value, parameterId))
                throw new ArgumentException("The connector " + connectorId + " has no parameter " + parameterId + ".", nameof(parameterId));
        }

        public IDataElement GetDataElement(long parameterId, string path, bool isToModify)
        {
            var connector = GetConnector(isToModify);
            if (connector == null || !connector.HostParameterSet.Contains(parameterId))
                return null;
            IDataElement element = connector.HostParameterSet.GetParameter(parameterId);
            // Each '/'-separated name steps one level down into sub-elements: "a/b" reads
            // SubElements["a"] and then its SubElements["b"]. Once a step gives null, every
            // remaining step stays null.
            foreach (var name in path.Split('/'))
                element = element?.SubElements[name];
            return element;
        }

        public IParameter GetParameter(long parameterId, bool isToModify)
        {
            var connector = GetConnector(isToModify);
            return connector != null && connector.HostParameterSet.Contains(parameterId) ? connector.HostParameterSet.GetParameter(parameterId) : null;
        }

        private IParameter GetParameter(long parameterId)
        {
            // Always asks for the modifiable form, because its callers write the value they get.
            var connector = GetConnector(true);
            return connector != null && connector.HostParameterSet.Contains(parameterId) ? connector.HostParameterSet.GetParameter(parameterId) : null;
        }
    }
}
