/*
 * Holds two separate types. CommonObjectEventArgs carries an event type together with a project
 * handle and an object guid. It resolves the object's meta object and device identification lazily
 * through AP.ObjectMgr and caches each one once found. MinMaxVerifier reads ConnectorID, ID,
 * Minimum and Maximum from a validation parameter, finds the matching connector and its host
 * parameter, and returns a ParameterVerificationResult. That result is either a success for the
 * parameter or a formatted message, with a null parameter when the lookup itself failed.
 */
using System;
using System.Globalization;
using NetExtensions;
using _3S.ElreVia.Core.Device;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.Verification
{
    public class CommonObjectEventArgs : EventArgs
    {
        private CommonEventType _type;
        private int _projectHandle;
        private Guid _objectId;
        /// <summary>
        /// Cache for MetaObject; it stays null until a lookup succeeds.
        /// </summary>
        private _3S.ElreVia.Core.Objects.IMetaObject _metaObject;
        private IDeviceIdentification _ident;
        private DeviceBase _device;

        public CommonObjectEventArgs(CommonEventType type, int projectHandle, Guid objectId, IDeviceIdentification ident)
        {
            _type = type;
            _projectHandle = projectHandle;
            _objectId = objectId;
            _ident = ident;
        }

        /// <summary>
        /// metaObject and its Object must be non-null, since GetType is called on Object. Only the
        /// handle, the guid and, for device objects, the identification are copied; MetaObject
        /// looks the object up again on first read.
        /// </summary>
        public CommonObjectEventArgs(CommonEventType type, _3S.ElreVia.Core.Objects.IMetaObject metaObject)
            : this(type, metaObject.ProjectHandle, metaObject.ObjectGuid, null)
        {
            if (typeof(_3S.ElreVia.DeviceObject.IDeviceObject).IsAssignableFrom(metaObject.Object.GetType()))
            {
                _ident = (metaObject.Object as _3S.ElreVia.DeviceObject.IDeviceObject).DeviceIdentification;
            }
        }

        /// <summary>
        /// Uses device.Data.UniqueId as the object id. The identification is left null and resolved
        /// through MetaObject when first requested, so the device need not be queried for it.
        /// </summary>
        public CommonObjectEventArgs(CommonEventType type, int projectHandle, DeviceBase device)
            : this(type, projectHandle, device.Data.UniqueId, null)
        {
            _device = device;
        }

        public CommonEventType EventType { get { return _type; } }

        public int ProjectHandle { get { return _projectHandle; } }

        public Guid ObjectId { get { return _objectId; } }

        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject 
        {
            get
            {
                if (_metaObject == null)
                {
                    // A handle of -1 or an empty guid means there is no project object, so no
                    // lookup is tried.
                    if (_projectHandle == -1 || _objectId.Equals(Guid.Empty)) return null;
                    // If the object is missing, null is returned but nothing is cached, so the
                    // next read tries again.
                    if (AP.ObjectMgr.ExistsObject(_projectHandle, _objectId))
                    {
                        _metaObject = AP.ObjectMgr.GetObjectToRead(_projectHandle, _objectId);
                    }
                }
                return _metaObject; 
            } 
        }

        public IDeviceIdentification DeviceIdentification 
        { 
            get
            {
                // Resolves the identification only when none was given. If the object is not a
                // device object, _ident stays null and this lookup repeats on every read.
                if (_ident == null && MetaObject != null)
                {
                    var deviceObject = MetaObject.Object as _3S.ElreVia.DeviceObject.IDeviceObject;
                    if (deviceObject != null)
                    {
                        _ident = deviceObject.DeviceIdentification;
                    }
                }
                return _ident; 
            } 
        }

        public DeviceBase Device 
        { 
            get
            {
                return _device;
            } 
        }
    }

    /// <summary>
    /// This Verifier checks if the specified values are between the Min/Max of the connector(or between Count)
    /// Validation Parameter: ConnectorID, ID, Minimum, Maximum
    /// </summary>
    [Obsolete("This class will be removed. It is no more used by any DD.")]
    public class MinMaxVerifier : IParameterVerifier
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exception catching is appropriate here")]
        public ParameterVerificationResult Verify(
            _3S.ElreVia.DeviceObject.IConnectorCollection connectors,
            _3S.ElreVia.DeviceObject.IParameter validationParameter)
        {
            // Declared outside the try so the catch can report the connector id once it is found,
            // or -1 before that.
            _3S.ElreVia.DeviceObject.IConnector connector = null;
            try
            {
                // get connector defined in validation parameter
                int connectorId;
                if (int.TryParse(validationParameter["ConnectorID"].Value, System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out connectorId))
                {
                    // The first connector with a matching ConnectorId is used.
                    foreach (_3S.ElreVia.DeviceObject.IConnector c in connectors) if (c.ConnectorId.Equals(connectorId)) { connector = c; break; }
                    if (connector == null)
                    {
                        var msg = string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.MinMaxVerifier_ConnectorNotFound, connectorId);
                        return new ParameterVerificationResult(null, msg);
                    }

                    // get parameter defined in validation parameter
                    long parameterId;
                    if (long.TryParse(validationParameter["ID"].Value, System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out parameterId))
                    {
                        // A parameter that exists but is not an IParameter7 is reported as not
                        // found.
                        var parameter = connector.HostParameterSet.GetParameter(parameterId) as _3S.ElreVia.DeviceObject.IParameter7;
                        if (parameter != null)
                        {
                            // get min,max and the value of the given parameter
                            long minValue;
                            // Unparsable Minimum, Maximum or parameter text falls back to 0. For
                            // example, Minimum "5" with an unparsable Maximum gives 5 > 0 and the
                            // MinGreaterThanMax result.
                            if (!long.TryParse(validationParameter["Minimum"].Value, System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out minValue))
                                minValue = 0;
                            long maxValue;
                            if (!long.TryParse(validationParameter["Maximum"].Value, System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out maxValue))
                                maxValue = 0;
                            long parameterValue;
                            if (!long.TryParse(parameter.Value, System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out parameterValue))
                                parameterValue = 0;

                            //are min, max ok?
                            if (minValue > maxValue)
                            {
                                return new ParameterVerificationResult(parameter, Evsatro.Resources.Strings.MinMaxVerifier_MinGreaterThanMax);
                            }
                            // Both bounds are inclusive. With Minimum 0 and Maximum 10, the values
                            // 0 and 10 pass and 11 produces ValueOutOfRange.
                            if (parameterValue >= minValue && parameterValue <= maxValue)
                                return new ParameterVerificationResult(parameter, true);

                            // value is not ok -> error
                            var msg = string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.MinMaxVerifier_ValueOutOfRange, parameterValue, minValue, maxValue);
                            return new ParameterVerificationResult(parameter, msg);
                        }

                        var msg1 = string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.MinMaxVerifier_ParameterNoFound, parameterId, connectorId);
                        return new ParameterVerificationResult(null, msg1);
                    }

                    // The ID text did not parse as a long, so the message shows the raw text
                    // instead of a number.
                    var msg2 = string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.MinMaxVerifier_ParameterNoFound, validationParameter["ID"].Value, connectorId);
                    return new ParameterVerificationResult(null, msg2);
                }

                // connector id could not be read => config error
                var msg3 = string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.MinMaxVerifier_ConnectorNotFound, validationParameter["ConnectorID"].Value);
                return new ParameterVerificationResult(null, msg3);
            }
            catch (Exception ex)
            {
                // Any exception from the indexers or lookups becomes a result with no parameter
                // that carries the exception message.
                var msg = string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.MinMaxVerifier_UnspecifiedError, connector != null ? connector.ConnectorId : -1, ex.Message);
                return new ParameterVerificationResult(null, msg);
            }
        }
    }
}
