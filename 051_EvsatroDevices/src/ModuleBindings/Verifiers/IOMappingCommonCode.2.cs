using System;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;

namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    /// <summary>
    /// Resolves the data element that an I/O mapping binding points to, using the bind attributes
    /// on the binding type together with its IndexOffset.
    /// </summary>
    public static class IOMappingCommonCode
    {
        /// <summary>
        /// Get the Mapping data element that was connect with this Binding
        /// </summary>
        /// <returns>The Mapping data element, or null when it can not be found</returns>
        public static IDataElement4 GetIOMappingDataElement(IDeviceBinding deviceBinding)
        {
            // We need a valid Meta Object here
            if (deviceBinding.MetaObject == null)
            {
                return null;
            }

            var device = deviceBinding.MetaObject.Object as IDeviceObject;

            // Getting our custom attributes
            var thisType = deviceBinding.GetType();
            // Inherited attributes count, and only the first of each kind is used.
            var ioMappingBondAtts = thisType.GetCustomAttributes(typeof(IOMappingBindAttribute), true);
            var connectorBondAtts = thisType.GetCustomAttributes(typeof(ConnectorBindAttribute), true);

            // We need have this attributes
            if (connectorBondAtts == null || connectorBondAtts.Length == 0 ||
                ioMappingBondAtts == null || ioMappingBondAtts.Length == 0)
            {
                return null;
            }

            // Casts the first on array
            var ioMappingBondAtt = ioMappingBondAtts[0] as IOMappingBindAttribute;
            var connectorBondAtt = connectorBondAtts[0] as ConnectorBindAttribute;

            // If we dont get proper objects it fail
            if (ioMappingBondAtt == null || connectorBondAtt == null)
            {
                return null;
            }

            // The connector we are using
            var connector = connectorBondAtt.FindConnector(device.Connectors);

            // We need get IndexOffSet propertY
            var ioMappingBinding = deviceBinding as IOMappingAbstract;

            // We need use IC Binding for acces the Mapping
            if (ioMappingBinding == null)
            {
                return null;
            }

            // All numbers
            MatchCollection allNumbersOnIndexOffset = Regex.Matches(ioMappingBinding.IndexOffset, @"\d+");

            // To Validade if the user is used any number
            if (allNumbersOnIndexOffset.Count <= 0)
            {
                return null;
            }

            // Secure the string empty catch the connector.
            if (connector == null)
            {
                return null;
            }

            // int.Parse throws when a number is too long to fit in an int.
            int firstPos = int.Parse(allNumbersOnIndexOffset[0].Value, CultureInfo.InvariantCulture);

            // We add the first ID to the first pos value
            long parameterId = ioMappingBondAtt.FirstId + firstPos;

            // Getting our parameter
            var parameter = connector.HostParameterSet.GetParameter(parameterId);

            if (parameter == null)
            {
                return null;
            }

            // dataElement4 are very similar with dataElement3 with the difference with
            // dataElement 4 we have the IO Mapping information
            IDataElement4 dataElement4 = parameter as IDataElement4;
            // Each later number selects a sub-element by index. An index that is out of range is
            // skipped, and the walk keeps its current element.
            for (int i = 1; i < allNumbersOnIndexOffset.Count; i++)
            {
                int nextPosition = int.Parse(allNumbersOnIndexOffset[i].ToString(), CultureInfo.InvariantCulture);

                // only will update if not null
                if (dataElement4 != null && dataElement4.SubElements.Count > nextPosition)
                {
                    // If a sub-element is not an IDataElement4, the cast gives null and the method
                    // returns null.
                    dataElement4 = dataElement4.SubElements[nextPosition] as IDataElement4;
                }
            }

            // If no error occurs we return the object
            if (dataElement4 != null)
            {
                return dataElement4;
            }

            return null;
        }
    }
}
