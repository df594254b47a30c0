/*
 * Finds the device data element that an I/O mapping binding refers to, returning null at any step
 * that cannot be resolved. The binding's type must carry both the IOMappingBind and ConnectorBind
 * attributes, and inherited ones count. The connector attribute picks a connector from the device.
 * The digit runs in IndexOffset then select a parameter and, after that, nested sub-elements.
 */
namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    using CodeBase.DeviceBinding;
    using _3S.ElreVia.DeviceObject;
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;

    public static class IOMappingCommonCode
    {
        public static IDataElement4 GetIOMappingDataElement(IDeviceBinding deviceBinding)
        {
            if (deviceBinding.MetaObject == null)
            {
                return null;
            }

            IDeviceObject device = deviceBinding.MetaObject.Object as IDeviceObject;
            Type t = deviceBinding.GetType();
            object[] ioMappingAttribute = t.GetCustomAttributes(typeof(IOMappingBindAttribute), true);
            object[] connectorAttribute = t.GetCustomAttributes(typeof(ConnectorBindAttribute), true);
            if (connectorAttribute == null || connectorAttribute.Length == 0 || ioMappingAttribute == null || ioMappingAttribute.Length == 0)
            {
                return null;
            }

            IOMappingBindAttribute ioMapp = ioMappingAttribute[0] as IOMappingBindAttribute;
            ConnectorBindAttribute connector = connectorAttribute[0] as ConnectorBindAttribute;
            if (ioMapp == null || connector == null)
            {
                return null;
            }

            IConnector iecConnector = connector.FindConnector(device.Connectors);
            IOMappingAbstract iOMapp = deviceBinding as IOMappingAbstract;
            if (iOMapp == null)
            {
                return null;
            }

            // IndexOffset must be set, since Regex.Matches does not accept null. Digit runs are
            // found regardless of the separator, so "3.1" and "3/1" both give 3 and 1.
            MatchCollection matches = Regex.Matches(iOMapp.IndexOffset, @"\d+");
            if (matches.Count <= 0)
            {
                return null;
            }

            if (iecConnector == null)
            {
                return null;
            }

            int index = int.Parse(matches[0].Value, CultureInfo.InvariantCulture);
            // The first number is added to the attribute's FirstId. For example, FirstId 1000 with
            // IndexOffset "3.1" selects parameter 1003.
            long iecParameterId = ioMapp.FirstId + index;
            IParameter iecParameter = iecConnector.HostParameterSet.GetParameter(iecParameterId);
            if (iecParameter == null)
            {
                return null;
            }

            IDataElement4 iecDataElement = iecParameter as IDataElement4;
            // The remaining numbers index nested sub-elements in turn; in the example above, this
            // is sub-element 1 of parameter 1003. An index beyond the sub-element count is skipped
            // and the walk stays on the current element. A sub-element that is not IDataElement4
            // makes the result null.
            for (int i = 1; i < matches.Count; i++)
            {
                int offset = int.Parse(matches[i].ToString(), CultureInfo.InvariantCulture);
                if (iecDataElement != null && iecDataElement.SubElements.Count > offset)
                {
                    iecDataElement = iecDataElement.SubElements[offset] as IDataElement4;
                }
            }

            if (iecDataElement != null)
            {
                return iecDataElement;
            }

            return null;
        }
    }
}
