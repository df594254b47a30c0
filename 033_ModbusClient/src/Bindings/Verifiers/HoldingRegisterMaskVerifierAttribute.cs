/*
 * Checks that the holding-register AND masks and OR masks in a device's mappings pair up address
 * for address, and reports each unpaired mapping as a separate message. Verifier starts a lazy
 * message sequence and loads the first message into this instance's own properties. The caller
 * then calls MoveNext for each further message, which copies the next one in. The messages are
 * themselves instances of this attribute, built with the same constructor arguments and filled in
 * by GenerateErrorMessages. MoveNext needs Verifier to have run first, because Verifier creates
 * the enumerator.
 */
using CodeBase;
using CodeBase.DeviceBinding;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Modbus.Client.Bindings.Verifiers
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HoldingRegisterMaskVerifierAttribute : Attribute, IMultipleMessagesVerifier, IDeviceVerifier, IPositionable
    {
        /// <summary>
        /// Holds the lazy sequence of pending messages. Nothing is computed until the first
        /// MoveNext, so the mappings are loaded inside Verifier's own call to MoveNext.
        /// </summary>
        private IEnumerator<HoldingRegisterMaskVerifierAttribute> _errorMessages;

        public HoldingRegisterMaskVerifierAttribute(long firstMappingParameterId, short indexColumnOffset, Type deviceBindingType)
        {
            FirstMappingParameterId = firstMappingParameterId;
            IndexColumnOffset = indexColumnOffset;
            DeviceBindingType = deviceBindingType;
        }

        /// <summary>
        /// Grid row position of the first mapping; a message's Position is this value plus the
        /// flagged mapping's index.
        /// </summary>
        public long FirstMappingParameterId { get; private set; }

        public short IndexColumnOffset { get; private set; }

        public Type DeviceBindingType { get; private set; }
        public string FullMessage { get; private set; }
        public string ShortMessage { get; private set; }
        public _3S.ElreVia.Core.Messages.Severity Severity { get; private set; }
        public bool IsDeniedSave { get; private set; }
        public long Position { get; private set; }
        public short PositionOffset { get; private set; }

        public bool Verifier(IDeviceBinding deviceBinding)
        {
            _errorMessages = GenerateErrorMessages(deviceBinding).GetEnumerator();
            // True means the sequence was empty, so every mask pairs up; false leaves the first
            // message in the properties.
            return !MoveNext();
        }

        public bool MoveNext()
        {
            bool result = _errorMessages.MoveNext();

            HoldingRegisterMaskVerifierAttribute attribute = _errorMessages.Current;

            if (attribute != null)
            {
                FullMessage = attribute.FullMessage;
                ShortMessage = attribute.ShortMessage;
                Severity = attribute.Severity;
                Position = attribute.Position;
                PositionOffset = attribute.PositionOffset;
            }

            return result;
        }

        private IEnumerable<HoldingRegisterMaskVerifierAttribute> GenerateErrorMessages(IDeviceBinding deviceBinding)
        {
            DeviceAdapter adapter = new DeviceAdapter();
            adapter.AddDeviceBindType(DeviceBindingType);
            // Loads every mapping of the configured DeviceBindingType that is stored under the
            // device's meta object.
            IEnumerable<BaseMappingBinding> _mappingBindings = adapter.LoadDevices(deviceBinding.MetaObject).Cast<BaseMappingBinding>();

            Dictionary<int, BaseMappingBinding> maskAndAddresses = new Dictionary<int, BaseMappingBinding>();
            Dictionary<int, BaseMappingBinding> maskOrAddresses = new Dictionary<int, BaseMappingBinding>();

            // Find all used addresses of the AndMasks and the OrMasks
            foreach (BaseMappingBinding b in _mappingBindings.Where(b => b.DataType == ModbusDataType.HoldingRegisterAndMask || b.DataType == ModbusDataType.HoldingRegisterOrMask))
            {
                // Records every address a mask mapping covers; e.g. an AND mask at start 10 with
                // size 2 claims 10 and 11. A later mapping at the same address replaces the
                // earlier one in the dictionary.
                for (int i = b.DataStartAddress; i < b.DataStartAddress + b.DataSize; i++)
                {
                    if (b.DataType == ModbusDataType.HoldingRegisterAndMask)
                    {
                        maskAndAddresses[i] = b;
                    }
                    else
                    {
                        maskOrAddresses[i] = b;
                    }
                }
            }

            List<BaseMappingBinding> bindingsWithErrors = new List<BaseMappingBinding>();

            // Find all AndMask addresses without a matching OrMask address
            foreach (BaseMappingBinding b in maskAndAddresses.Where(maskAndAddress => !maskOrAddresses.Keys.Contains(maskAndAddress.Key) && !bindingsWithErrors.Contains(maskAndAddress.Value)).Select(maskAndAddress => maskAndAddress.Value))
            {
                // An AND address with no OR mask at the same address flags its mapping. The
                // Contains check on the growing list stops a mapping with several unpaired
                // addresses from being reported twice. With the example above and an OR mask only
                // at 11, address 10 flags the AND mapping once.
                bindingsWithErrors.Add(b);
            }

            // Find all OrMask addresses without a matching AndMask address
            foreach (BaseMappingBinding b in maskOrAddresses.Where(maskOrAddress => !maskAndAddresses.Keys.Contains(maskOrAddress.Key) && !bindingsWithErrors.Contains(maskOrAddress.Value)).Select(maskOrAddress => maskOrAddress.Value))
            {
                // Mirror check for OR addresses that have no AND mask at the same address.
                bindingsWithErrors.Add(b);
            }

            foreach (BaseMappingBinding b in bindingsWithErrors)
            {
                IDeviceIndexed di = b as IDeviceIndexed;
                HoldingRegisterMaskVerifierAttribute result = new HoldingRegisterMaskVerifierAttribute(FirstMappingParameterId, IndexColumnOffset, DeviceBindingType);
                string message = b.DataType == ModbusDataType.HoldingRegisterAndMask ? Strings.HoldingRegisterMaskVerifier_HoldingRegisterMaskAnd : Strings.HoldingRegisterMaskVerifier_HoldingRegisterMaskOr;
                result.FullMessage = message;
                result.ShortMessage = message;
                result.Severity = _3S.ElreVia.Core.Messages.Severity.HighImportance;
                // The mapping's index is read through IDeviceIndexed, so the mapping bindings are
                // expected to implement that interface.
                result.Position = FirstMappingParameterId + di.Index;
                result.PositionOffset = IndexColumnOffset;
                result.IsDeniedSave = false;
                yield return result;
            }
        }
    }
}
