namespace Evsatro.Devices.Verification
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Resources;
    using Evsatro.Utilities.Verification;

    /// <summary>
    /// Event arguments for common object events.
    /// </summary>
    public class CommonObjectEventArgs : EventArgs
    {
        /// <summary>
        /// The getters below may fill _metaObject and _ident lazily. The other fields are fixed at
        /// construction.
        /// </summary>
        private CommonEventType _type;
        private int _projectHandle;
        private Guid _objectId;
        private IMetaObject _metaObject;
        private IDeviceIdentification _ident;
        private DeviceBase _device;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonObjectEventArgs" /> class.
        /// </summary>
        /// <param name="type">The event type.</param>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="objectId">The object id.</param>
        /// <param name="ident">The ident.</param>
        public CommonObjectEventArgs(CommonEventType type, int projectHandle, Guid objectId, IDeviceIdentification ident = null)
        {
            _type = type;
            _projectHandle = projectHandle;
            _objectId = objectId;
            _ident = ident;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonObjectEventArgs" /> class.
        /// </summary>
        /// <param name="type">The event type.</param>
        /// <param name="metaObject">The meta object.</param>
        public CommonObjectEventArgs(CommonEventType type, IMetaObject metaObject)
            : this(type, metaObject.ProjectHandle, metaObject.ObjectGuid, null)
        {
            // A null metaObject throws in the chained constructor call before this body runs. The
            // passed meta object is not kept; MetaObject fetches it again by handle and id.
            if (typeof(IDeviceObject).IsAssignableFrom(metaObject.Object.GetType()))
            {
                _ident = (metaObject.Object as IDeviceObject).DeviceIdentification;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonObjectEventArgs" /> class.
        /// </summary>
        /// <param name="type">The event type.</param>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="device">The device.</param>
        public CommonObjectEventArgs(CommonEventType type, int projectHandle, DeviceBase device)
            : this(type, projectHandle, device.Data.UniqueId, null)
        {
            // Only the device is kept. DeviceIdentification stays null until it is resolved
            // through MetaObject.
            _device = device;
        }

        /// <summary>
        /// Gets the event type.
        /// </summary>
        /// <value>
        /// The event type.
        /// </value>
        public CommonEventType EventType
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the project handle.
        /// </summary>
        /// <value>
        /// The project handle.
        /// </value>
        public int ProjectHandle
        {
            get { return _projectHandle; }
        }

        /// <summary>
        /// Gets the object id.
        /// </summary>
        /// <value>
        /// The object id.
        /// </value>
        public Guid ObjectId
        {
            get { return _objectId; }
        }

        /// <summary>
        /// Gets the meta object.
        /// </summary>
        /// <value>
        /// The meta object.
        /// </value>
        public IMetaObject MetaObject
        {
            get
            {
                // A loaded object is cached, but a miss is not, so the next read queries the
                // object manager again.
                if (_metaObject == null)
                {
                    if (_projectHandle == -1 || _objectId.Equals(Guid.Empty))
                    {
                        return null;
                    }

                    // Existence is checked first so that GetObjectToRead is only called for an
                    // object the manager knows.
                    if (AP.Deps.ObjectMgr.ExistsObject(_projectHandle, _objectId))
                    {
                        _metaObject = AP.Deps.ObjectMgr.GetObjectToRead(_projectHandle, _objectId);
                    }
                }

                return _metaObject;
            }
        }

        /// <summary>
        /// Gets the device identification.
        /// </summary>
        /// <value>
        /// The device identification.
        /// </value>
        public IDeviceIdentification DeviceIdentification
        {
            get
            {
                // Reading MetaObject here may trigger that lookup. If the object is not an
                // IDeviceObject, _ident stays null and the lookup repeats on each read.
                if (_ident == null && MetaObject != null)
                {
                    var idobj = MetaObject.Object as IDeviceObject;
                    if (idobj != null)
                    {
                        _ident = idobj.DeviceIdentification;
                    }
                }

                return _ident;
            }
        }

        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <value>
        /// The device.
        /// </value>
        public DeviceBase Device
        {
            get { return _device; }
        }
    }

    /// <summary>
    /// Minimum maximum parameter verifier
    /// </summary>
    [Obsolete("This class will be removed. It is no more used by any DD.")]
    public class MinMaxVerifier : IParameterVerifier
    {
        /// <summary>
        /// Verifies the specified hardware data.
        /// </summary>
        /// <param name="connectors">The hardware data.</param>
        /// <param name="validationParameter">The validation parameter.</param>
        /// <returns>
        /// result as ParameterVerificationResult
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exception catching is appropriate here")]
        public ParameterVerificationResult Verify(IConnectorCollection connectors, IParameter validationParameter)
        {
            // Declared outside the try so the catch can report the connector. The catch reports -1
            // when the failure came before any connector matched.
            IConnector foundCon = null;
            try
            {
                int connectorID;

                // Find selected connector and parameter
                if (Int32.TryParse(validationParameter["ConnectorID"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat, out connectorID))
                {
                    // The first connector with a matching id wins, and later duplicates are never
                    // checked.
                    foreach (IConnector iConn in connectors)
                    {
                        if (iConn.ConnectorId.Equals(connectorID))
                        {
                            foundCon = iConn;
                            break;
                        }
                    }

                    if (foundCon != null)
                    {
                        long cID;

                        // Get parameter
                        if (Int64.TryParse(validationParameter["ID"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat, out cID))
                        {
                            var currentParm = foundCon.HostParameterSet.GetParameter(cID) as IParameter7;

                            if (currentParm != null)
                            {
                                // Minimum, maximum or current values that do not parse as Int64
                                // count as 0. With Minimum missing and Maximum 10, the range
                                // becomes 0 to 10, and an unparseable current value passes.
                                long minValue, maxValue, currentValue;

                                // Get Min Value
                                if (!Int64.TryParse(validationParameter["Minimum"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat, out minValue))
                                {
                                    minValue = 0;
                                }

                                // Get Max Value
                                if (!Int64.TryParse(validationParameter["Maximum"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat, out maxValue))
                                {
                                    maxValue = 0;
                                }

                                // Get Value
                                if (!Int64.TryParse(currentParm.Value, NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat, out currentValue))
                                {
                                    currentValue = 0;
                                }

                                // Not correct configured MinMax
                                if (minValue > maxValue)
                                {
                                    // This is checked before the range test. A reversed pair such
                                    // as Minimum 10, Maximum 1 therefore reports a configuration
                                    // error, not an out-of-range value.
                                    return new ParameterVerificationResult(currentParm, Strings.MinMaxVerifier_MinGreaterThanMax);
                                }

                                // In range of Min-Max
                                if (currentValue >= minValue && currentValue <= maxValue)
                                {
                                    // Both bounds are inclusive. With Minimum 1 and Maximum 10,
                                    // the values 1 and 10 pass, while 0 and 11 fail.
                                    return new ParameterVerificationResult(currentParm, true);
                                }
                                else
                                {
                                    // The resource string receives the current value, minimum and
                                    // maximum as arguments 0, 1 and 2.
                                    var message = string.Format(CultureInfo.InvariantCulture, Strings.MinMaxVerifier_ValueOutOfRange, currentValue, minValue, maxValue);
                                    return new ParameterVerificationResult(currentParm, message);
                                }
                            }

                            // Reached when the id parsed but the connector's host set gave no
                            // IParameter7 for it. Every failure result except the range checks
                            // carries a null parameter.
                            var parameterNotFoundMessage = string.Format(CultureInfo.InvariantCulture, Strings.MinMaxVerifier_ParameterNoFound, cID, connectorID);
                            return new ParameterVerificationResult(null, parameterNotFoundMessage);
                        }

                        // Reuses the parameter-not-found text, filled with the raw ID text because
                        // it did not parse.
                        var idIsInvalid = string.Format(CultureInfo.InvariantCulture, Strings.MinMaxVerifier_ParameterNoFound, validationParameter["ID"].Value, connectorID);
                        return new ParameterVerificationResult(null, idIsInvalid);
                    }

                    var connectorNotFoundMessage = string.Format(CultureInfo.InvariantCulture, Strings.MinMaxVerifier_ConnectorNotFound, connectorID);
                    return new ParameterVerificationResult(null, connectorNotFoundMessage);
                }

                // Reuses the connector-not-found text, filled with the raw ConnectorID text.
                var connectorIDIsInvalid = string.Format(CultureInfo.InvariantCulture, Strings.MinMaxVerifier_ConnectorNotFound, validationParameter["ConnectorID"].Value);
                return new ParameterVerificationResult(null, connectorIDIsInvalid);
            }
            catch (Exception ex)
            {
                // Any exception raised in the try block comes back as a failed result with a null
                // parameter instead of propagating.
                var unspecifiedError = string.Format(CultureInfo.InvariantCulture, Strings.MinMaxVerifier_UnspecifiedError, foundCon != null ? foundCon.ConnectorId : -1, ex.Message);
                return new ParameterVerificationResult(null, unspecifiedError);
            }
        }
    }
}
