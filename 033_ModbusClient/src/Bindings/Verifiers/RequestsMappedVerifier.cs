/*
 * Checks each request against the mappings. Every address a write request writes must be covered
 * by some mapping of the matching data type, and at least one address a read request reads must be
 * covered. Mapping addresses are first grouped by data type and value variable; then each
 * request's write range and read range are tested against the group its function code maps to.
 * Messages are yielded lazily as RequestsVerifierAttribute instances placed on the request's row,
 * with a column offset that separates the write area from the read area. FC23 is in both the write
 * and the read tables, so it is checked twice and can produce two messages.
 */
using CodeBase.DeviceBinding;
using CodeBase.Grid;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Modbus.Client.Bindings.Verifiers
{
    /// <summary>
    /// Verifier that ensures that all existing requests are mapped at least once.
    /// </summary>
    internal sealed class RequestsMappedVerifier
    {
        /// <summary>
        /// The tables a request reads or writes: each read and write function code with the data
        /// type of the mappings it covers (FC23 reads and writes holding registers).
        /// </summary>
        private readonly ModbusDataType[] _modbusDataTypesSupported = { ModbusDataType.Coils, ModbusDataType.InputCoils, ModbusDataType.HoldingRegister, ModbusDataType.InputRegister };
        /// <summary>
        /// These function lists also act as guards: a code not listed here, such as FC22, is never
        /// looked up in the relation dictionaries and produces no message from this verifier.
        /// </summary>
        private readonly ModbusFunction[] _modbusWriteFunctions = { ModbusFunction.FC05, ModbusFunction.FC06, ModbusFunction.FC15, ModbusFunction.FC16, ModbusFunction.FC23 };
        private readonly ModbusFunction[] _modbusReadFunctions = { ModbusFunction.FC01, ModbusFunction.FC02, ModbusFunction.FC03, ModbusFunction.FC04, ModbusFunction.FC23 };

        private readonly Dictionary<ModbusFunction, ModbusDataType> _relationsWrite = new Dictionary<ModbusFunction, ModbusDataType>
        {
            { ModbusFunction.FC05, ModbusDataType.Coils },
            { ModbusFunction.FC06, ModbusDataType.HoldingRegister },
            { ModbusFunction.FC15, ModbusDataType.Coils },
            { ModbusFunction.FC16, ModbusDataType.HoldingRegister },
            { ModbusFunction.FC23, ModbusDataType.HoldingRegister },
        };

        private readonly Dictionary<ModbusFunction, ModbusDataType> _relationsRead = new Dictionary<ModbusFunction, ModbusDataType>
        {
            { ModbusFunction.FC01, ModbusDataType.Coils },
            { ModbusFunction.FC02, ModbusDataType.InputCoils },
            { ModbusFunction.FC03, ModbusDataType.HoldingRegister },
            { ModbusFunction.FC04, ModbusDataType.InputRegister },
            { ModbusFunction.FC23, ModbusDataType.HoldingRegister },
        };

        /// <summary>
        /// Returns an enum value's localized description by finding the public field with the same
        /// name and reading its single DescriptionLocalized attribute. If there is no such field,
        /// or not exactly one attribute, it falls back to the value's name, e.g. "FC16".
        /// </summary>
        public static string GetEnumDescription(Enum modbusFunction)
        {
            foreach (FieldInfo fi in modbusFunction.GetType().GetFields())
            {
                if (fi.Name == modbusFunction.ToString())
                {
                    object[] attributes = fi.GetCustomAttributes(typeof(DescriptionLocalizedAttribute), false);
                    if (attributes.Length == 1)
                    {
                        DescriptionLocalizedAttribute attribute = attributes[0] as DescriptionLocalizedAttribute;
                        return attribute.Description;
                    }
                }
            }

            return modbusFunction.ToString();
        }

        /// <summary>
        /// Generates error messages for the given mappings and requests. Only supported modbus datatypes are considered.
        /// </summary>
        /// <param name="mappings">The mappings to check against the requests.</param>
        /// <param name="requests">The requests.</param>
        public IEnumerable<RequestsVerifierAttribute> GenerateErrorMessages(List<BaseMappingBinding> mappings, List<BaseRequestBinding> requests)
        {
            // Maps each data type to a dictionary from a mapping's value variable to every address
            // that variable covers. All seven entries are created so that lookups by data type
            // never miss, but only the four supported types are ever filled; the rest stay empty.
            Dictionary<ModbusDataType, Dictionary<string, List<int>>> mappingsIndexes = new Dictionary<ModbusDataType, Dictionary<string, List<int>>>();
            mappingsIndexes[ModbusDataType.InputCoils] = new Dictionary<string, List<int>>();
            mappingsIndexes[ModbusDataType.Coils] = new Dictionary<string, List<int>>();
            mappingsIndexes[ModbusDataType.InputRegister] = new Dictionary<string, List<int>>();
            mappingsIndexes[ModbusDataType.HoldingRegister] = new Dictionary<string, List<int>>();
            mappingsIndexes[ModbusDataType.HoldingRegisterAndMask] = new Dictionary<string, List<int>>();
            mappingsIndexes[ModbusDataType.Float] = new Dictionary<string, List<int>>();
            mappingsIndexes[ModbusDataType.HoldingRegisterByte] = new Dictionary<string, List<int>>();

            foreach (BaseMappingBinding mapping in mappings)
            {
                if (_modbusDataTypesSupported.Contains(mapping.DataType))
                {
                    // A mapping at start 100 with size 2 adds 100 and 101 to its variable's list.
                    // Mappings that share a variable append to the same list, so an address can
                    // appear more than once.
                    for (int i = mapping.DataStartAddress; i < mapping.DataStartAddress + mapping.DataSize; i++)
                    {
                        if (!mappingsIndexes[mapping.DataType].ContainsKey(mapping.ValueVariable))
                        {
                            mappingsIndexes[mapping.DataType].Add(mapping.ValueVariable, new List<int>());
                        }

                        mappingsIndexes[mapping.DataType][mapping.ValueVariable].Add(i);
                    }
                }
            }

            foreach (BaseRequestBinding binding in requests)
            {
                List<string> variablesInFc23 = new List<string>();
                // Limits the write check to one message per request, however many addresses are
                // unmapped.
                bool generatedWriteError = false;
                bool isFc23 = binding.FunctionCode == ModbusFunction.FC23;

                // DataType of the Write Area
                if (_modbusWriteFunctions.Contains(binding.FunctionCode))
                {
                    ModbusDataType relatedModbusDataType = _relationsWrite[binding.FunctionCode];
                    Dictionary<string, List<int>> mappedsIndexes = mappingsIndexes[relatedModbusDataType];

                    // Check if for all registers, written by the request, the is a mapped index
                    for (int index = binding.WriteDataStartAddress; index < binding.WriteDataStartAddress + binding.WriteDataSize; index++)
                    {
                        // A default KeyValuePair has a null key, so a null key here means no
                        // variable of the related type covers this address.
                        KeyValuePair<string, List<int>> mappedIndex = mappedsIndexes.FirstOrDefault(kvp => kvp.Value.Contains(index));
                        if (mappedIndex.Key != null)
                        {
                            if (isFc23 && !variablesInFc23.Contains(mappedIndex.Key))
                            {
                                variablesInFc23.Add(mappedIndex.Key);
                            }
                        }
                        else if (!generatedWriteError)
                        {
                            generatedWriteError = true;
                            // Example: FC16 writing 3 registers from 100, with holding registers
                            // mapped only at 100 and 101, fails at 102 and yields one message at
                            // write offset 6. A write size of zero runs no iterations and never
                            // fails.
                            yield return new RequestsVerifierAttribute()
                            {
                                FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.RequestsMappedVerifier_RequestNotMapped, GetEnumDescription(binding.FunctionCode), GetEnumDescription(relatedModbusDataType)),
                                ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.RequestsMappedVerifier_RequestNotMapped, GetEnumDescription(binding.FunctionCode), GetEnumDescription(relatedModbusDataType)),
                                Severity = _3S.ElreVia.Core.Messages.Severity.HighImportance,
                                Position = 40002L + binding.Index,
                                PositionOffset = 6,
                                IsDeniedSave = false
                            };
                        }
                    }
                }

                // DataType of the Read Area
                if (_modbusReadFunctions.Contains(binding.FunctionCode))
                {
                    ModbusDataType relatedModbusDataType = _relationsRead[binding.FunctionCode];
                    Dictionary<string, List<int>> mappedsIndexes = mappingsIndexes[relatedModbusDataType];

                    // Unlike writes, one mapped address is enough: e.g. FC03 reading 4 registers
                    // from 0 passes if only address 3 is mapped.
                    bool read = false;

                    // Check if any register, read by the request, has a mapped index
                    for (int index = binding.ReadDataStartAddress; index < binding.ReadDataStartAddress + binding.ReadDataSize; index++)
                    {
                        if (mappedsIndexes.FirstOrDefault(kvp => kvp.Value.Contains(index)).Key != null)
                        {
                            read = true;
                        }
                    }

                    // A read size of zero leaves read false, so such a request is always reported,
                    // here at read offset 3.
                    if (!read)
                    {
                        yield return new RequestsVerifierAttribute()
                        {
                            FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.RequestsMappedVerifier_RequestNotMapped, GetEnumDescription(binding.FunctionCode), GetEnumDescription(relatedModbusDataType)),
                            ShortMessage = string.Format(CultureInfo.InvariantCulture, Strings.RequestsMappedVerifier_RequestNotMapped, GetEnumDescription(binding.FunctionCode), GetEnumDescription(relatedModbusDataType)),
                            Severity = _3S.ElreVia.Core.Messages.Severity.HighImportance,
                            Position = 40002L + binding.Index,
                            PositionOffset = 3,
                            IsDeniedSave = false
                        };
                    }
                }
            }
        }
    }
}
