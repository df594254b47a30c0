/*
 * Runs all the request checks for a Modbus device and hands out their messages one at a time.
 * GenerateErrorMessages loads the device's mapping and request bindings and merges the messages of
 * the request-mapping check, the atomic-mapping check and the broadcast check into one lazy
 * sequence. Verifier starts that sequence and loads the first message into this instance, and each
 * MoveNext copies in the next one. The messages are themselves instances of this attribute, with
 * their properties set through the internal setters.
 */
using CodeBase;
using CodeBase.DeviceBinding;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Modbus.Client.Bindings.Verifiers
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequestsVerifierAttribute : Attribute, IDeviceVerifier, IMultipleMessagesVerifier, IPositionable
    {
        /// <summary>
        /// Each instance, including every message instance, creates its own helper verifiers in the
        /// constructor.
        /// </summary>
        private RequestsMappedVerifier _requestsMappedVerifier;
        private AtomicMappingRequestVerifier _atomicMappingRequestVerifierAttribute;

        private IEnumerator<RequestsVerifierAttribute> _errorMessages;

        public RequestsVerifierAttribute()
        {
            _requestsMappedVerifier = new RequestsMappedVerifier();
            _atomicMappingRequestVerifierAttribute = new AtomicMappingRequestVerifier();
        }

        public string FullMessage { get; internal set; }
        public string ShortMessage { get; internal set; }
        public _3S.ElreVia.Core.Messages.Severity Severity { get; internal set; }
        public bool IsDeniedSave { get; internal set; }
        public long Position { get; internal set; }
        public short PositionOffset { get; internal set; }

        public bool Verifier(IDeviceBinding deviceBinding)
        {
            _errorMessages = GenerateErrorMessages(deviceBinding).GetEnumerator();
            // Returns true only when no check yields a message. MoveNext must not be called before
            // this, because it uses the enumerator set here.
            return !MoveNext();
        }

        public bool MoveNext()
        {
            bool result = _errorMessages.MoveNext();

            RequestsVerifierAttribute attribute = _errorMessages.Current;

            if (attribute != null)
            {
                IPositionable positionable = attribute;
                FullMessage = attribute.FullMessage;
                ShortMessage = attribute.ShortMessage;
                Severity = attribute.Severity;
                Position = positionable.Position;
                PositionOffset = positionable.PositionOffset;
            }

            return result;
        }

        /// <summary>
        /// Verifies the broadcast requests.
        /// </summary>
        /// <returns>
        /// Error messages.
        /// </returns>
        private static IEnumerable<RequestsVerifierAttribute> VerifyBroadcastRequests(BaseModbusDeviceBinding modbus, List<BaseRequestBinding> requests)
        {
            // Slave address 0 marks a broadcast; any other address skips this check entirely. The
            // method is an iterator, so modbus is not read until the sequence is enumerated.
            if (modbus.SlaveAddress == 0)
            {
                foreach (BaseRequestBinding request in requests)
                {
                    switch (request.FunctionCode)
                    {
                        //Fall through for the 5 allowed broadcast function codes
                        case ModbusFunction.FC05:
                        case ModbusFunction.FC06:
                        case ModbusFunction.FC15:
                        case ModbusFunction.FC16:
                        case ModbusFunction.FC22:
                            break;
                        default:
                            // Example: with slave address 0, an FC03 request yields one message on
                            // its row at column offset 1, while an FC16 request passes.
                            yield return new RequestsVerifierAttribute()
                            {
                                FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.RequestsVerifierAttribute_FunctionError),
                                ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.RequestsVerifierAttribute_FunctionError),
                                Severity = _3S.ElreVia.Core.Messages.Severity.HighImportance,
                                Position = 40002L + request.Index,
                                PositionOffset = 1,
                                IsDeniedSave = false
                            };
                            break;
                    }
                }
            }
        }

        private IEnumerable<RequestsVerifierAttribute> GenerateErrorMessages(IDeviceBinding deviceBinding)
        {
            BaseModbusDeviceBinding modbus = deviceBinding as BaseModbusDeviceBinding;

            // Load Mapping Devices
            DeviceAdapter adapter = new DeviceAdapter();
            // Both master and client mapping types are loaded, so the checks see the mappings of
            // either binding kind. The lists are materialized so that both checks can enumerate
            // them.
            adapter.AddDeviceBindType(typeof(ModbusMasterDeviceMappingBinding));
            adapter.AddDeviceBindType(typeof(ModbusClientDeviceMappingBinding));
            List<BaseMappingBinding> _mappingBindings = adapter.LoadDevices(deviceBinding.MetaObject).Cast<BaseMappingBinding>().ToList();

            // Load Request Devices
            adapter = new DeviceAdapter();
            adapter.AddDeviceBindType(typeof(ModbusClientDeviceRequestBinding));
            adapter.AddDeviceBindType(typeof(ModbusMasterDeviceRequestBinding));
            List<BaseRequestBinding> _requestBindings = adapter.LoadDevices(deviceBinding.MetaObject).Cast<BaseRequestBinding>().ToList();

            IEnumerable<RequestsVerifierAttribute> requestsMapped = _requestsMappedVerifier.GenerateErrorMessages(_mappingBindings, _requestBindings);
            IEnumerable<RequestsVerifierAttribute> atomicMapping = _atomicMappingRequestVerifierAttribute.GenerateErrorMessages(_mappingBindings, _requestBindings);
            IEnumerable<RequestsVerifierAttribute> broadcastVerify = VerifyBroadcastRequests(modbus, _requestBindings);
            // Union yields the request-mapping messages first, then the atomic-mapping ones, then
            // the broadcast ones, and drops any element equal to one already yielded.
            return requestsMapped.Union(atomicMapping).Union(broadcastVerify);
        }
    }
}
