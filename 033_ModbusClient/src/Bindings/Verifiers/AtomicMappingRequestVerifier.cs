/*
 * Flags request bindings that cover only part of a mapped variable element's addresses, or that
 * touch an element an earlier request already touched. GenerateErrorMessages first sorts the
 * request bindings by function code into read and write buckets. For each mapping with a supported
 * IEC type and Modbus data type, it expands the variable into element names through
 * GetVariblesFromMapping and splits the mapping's address range into one equal slice per element.
 * GetModbusFunctionsByType decides which buckets' requests are scanned, in Index order, against
 * each slice. Because the method is an iterator, none of this runs until the caller enumerates the
 * result.
 */
namespace Modbus.Client.Bindings.Verifiers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.LanguageModelUtilities;
    using CodeBase.DeviceBinding;

    /// <summary>
    /// Verifier class for request binding.
    /// </summary>
    internal sealed class AtomicMappingRequestVerifier
    {
        /// <summary>
        /// Data types checked against read requests; the read list is tested first, so a type
        /// listed here and in the write list is handled as read.
        /// </summary>
        private readonly ModbusDataType[] _modbusReadTypesSupported = new ModbusDataType[] { ModbusDataType.Boolean, ModbusDataType.RegisterMask, ModbusDataType.DiscreteInput, ModbusDataType.HoldingRegister, ModbusDataType.InputRegister, ModbusDataType.HoldingRegisterMask, ModbusDataType.HoldingRegisterMaskOr };

        /// <summary>
        /// Data types checked against write requests when they are not already matched by the read
        /// list.
        /// </summary>
        private readonly ModbusDataType[] _modbusWriteTypesSupported = new ModbusDataType[] { ModbusDataType.Boolean, ModbusDataType.RegisterMask, ModbusDataType.HoldingRegister, ModbusDataType.HoldingRegisterMask, ModbusDataType.HoldingRegisterMaskOr };

        /// <summary>
        /// Function codes that put a request into the read or write bucket; a request whose code is
        /// in neither list is never considered.
        /// </summary>
        private readonly ModbusFunction[] _modbusWriteFunctions = new ModbusFunction[] { ModbusFunction.FC05, ModbusFunction.FC06, ModbusFunction.FC15, ModbusFunction.FC16, ModbusFunction.FC22 };
        private readonly ModbusFunction[] _modbusReadFunctions = new ModbusFunction[] { ModbusFunction.FC01, ModbusFunction.FC02, ModbusFunction.FC03, ModbusFunction.FC04, ModbusFunction.FC23 };

        /// <summary>
        /// IEC type names the verifier accepts; a mapping whose VariableType is missing here, for
        /// example "BOOL", is skipped without any check.
        /// </summary>
        private readonly List<string> _sizeByIecTypesSupported = new List<string>() { "BIT", "SINT", "INT", "DINT", "LINT", "USINT", "UINT", "UDINT", "ULINT", "REAL", "LREAL", "TIME", "DATE", "TOD", "DT", "WORD", "DWORD", "LWORD", "STRING", "WSTRING"};

        /// <summary>
        /// Yields one error per request that leaves part of an element slice uncovered, and one per
        /// request that touches a slice a lower-Index request already touched; a single request can
        /// yield both.
        /// </summary>
        public IEnumerable<RequestsVerifierAttribute> GenerateErrorMessages(List<BaseMappingBinding> mappings, List<BaseRequestBinding> requests)
        {
            // Per-call buckets keyed by function code, filled completely before any mapping is
            // examined; the order within each list is replaced later by sorting on Index.
            Dictionary<ModbusFunction, List<BaseRequestBinding>> _bindingsByReadFunction = new Dictionary<ModbusFunction, List<BaseRequestBinding>>();
            Dictionary<ModbusFunction, List<BaseRequestBinding>> _bindingsByWriteFunction = new Dictionary<ModbusFunction, List<BaseRequestBinding>>();

            foreach (BaseRequestBinding request in requests)
            {
                // For read requests
                if (_modbusReadFunctions.Contains(request.FunctionCode))
                {
                    if (!_bindingsByReadFunction.ContainsKey(request.FunctionCode))
                    {
                        _bindingsByReadFunction[request.FunctionCode] = new List<BaseRequestBinding>();
                    }
                    _bindingsByReadFunction[request.FunctionCode].Add(request);
                }

                // For write requests
                if (_modbusWriteFunctions.Contains(request.FunctionCode))
                {
                    if (!_bindingsByWriteFunction.ContainsKey(request.FunctionCode))
                    {
                        _bindingsByWriteFunction[request.FunctionCode] = new List<BaseRequestBinding>();
                    }
                    _bindingsByWriteFunction[request.FunctionCode].Add(request);
                }
            }

            foreach (BaseMappingBinding mappingBinding in mappings)
            {
                if (_sizeByIecTypesSupported.Contains(mappingBinding.VariableType))
                {
                    bool readType = false;
                    bool proceed = false;

                    if (_modbusReadTypesSupported.Contains(mappingBinding.DataType))
                    {
                        readType = true;
                        proceed = true;
                    }
                    else if (_modbusWriteTypesSupported.Contains(mappingBinding.DataType))
                    {
                        readType = false;
                        proceed = true;
                    }

                    if (!proceed)
                    {
                        continue;
                    }

                    // Element names such as arr[0] or arr[0, 1]; their order fixes which address
                    // slice each name is reported for, and a null or empty list skips the mapping.
                    List<string> mappingBindingVariables = GetVariblesFromMapping(mappingBinding);

                    if (mappingBindingVariables == null || mappingBindingVariables.Count == 0)
                    {
                        continue;
                    }

                    // Integer division gives every element the same slice width: DataSize 8 with 4
                    // elements gives 2, so element 2 covers DataStartAddress+4 and +5. A remainder
                    // address falls in no slice, and a DataSize below the element count gives
                    // width 0, an empty slice that raises no error.
                    int variableSize = mappingBinding.DataSize / mappingBindingVariables.Count;
                    for (int variablePosition = 0; variablePosition < mappingBindingVariables.Count; variablePosition++)
                    {
                        // Carries across the request loop so that any later request touching this
                        // slice can be reported as a conflict.
                        bool usedVariable = false;
                        int atomicStartAddress = mappingBinding.DataStartAddress + (variablePosition * variableSize);
                        List<int> variableIndexes = Enumerable.Range(atomicStartAddress, variableSize).ToList();
                        List<BaseRequestBinding> possibleRequests = new List<BaseRequestBinding>();

                        // Gathers candidate requests for every function code the data type allows;
                        // HoldingRegister, for instance, draws from both FC23 and FC03.
                        foreach (ModbusFunction function in GetModbusFunctionsByType(mappingBinding.DataType))
                        {
                            if (readType)
                            {
                                if (_bindingsByReadFunction.ContainsKey(function))
                                {
                                    possibleRequests.AddRange(_bindingsByReadFunction[function]);
                                }
                            }
                            else
                            {
                                if (_bindingsByWriteFunction.ContainsKey(function))
                                {
                                    possibleRequests.AddRange(_bindingsByWriteFunction[function]);
                                }
                            }
                        }

                        bool hasConflictingVariable = false;
                        // Sorting on Index defines "earlier", so the lowest-indexed request
                        // touching a slice is never reported as a conflict.
                        foreach (BaseRequestBinding requestBinding in possibleRequests.OrderBy(x => x.Index).ToList())
                        {
                            hasConflictingVariable = false;

                            int dataStartAddress;
                            int dataSize;

                            // Uses the read or write address window, matching the bucket the
                            // candidate came from.
                            if (readType)
                            {
                                dataStartAddress = requestBinding.ReadDataStartAddress;
                                dataSize = requestBinding.ReadDataSize;
                            }
                            else
                            {
                                dataStartAddress = requestBinding.WriteDataStartAddress;
                                dataSize = requestBinding.WriteDataSize;
                            }

                            bool containsIndex = false;
                            // Any address of the slice counts as touched; each is removed once
                            // claimed, so the list holds the addresses no request covers yet.
                            for (int index = dataStartAddress; index < (dataStartAddress + dataSize); index++)
                            {
                                if (index >= atomicStartAddress && index < atomicStartAddress + variableSize)
                                {
                                    containsIndex = true;
                                    variableIndexes.Remove(index);
                                    // Once every address of the slice is covered, the rest of the
                                    // request's range cannot change the outcome, so the scan
                                    // stops; containsIndex is already true.
                                    if (variableIndexes.Count <= 0)
                                    {
                                        break;
                                    }
                                }
                            }

                            // A conflict needs both an earlier request that touched the slice and
                            // this request touching it too, even on addresses already claimed.
                            hasConflictingVariable = usedVariable && containsIndex;
                            usedVariable |= containsIndex;

                            // Fires when this request touches the slice while some of its
                            // addresses stay uncovered. A slice split over two requests therefore gets
                            // this error on the first request and the conflict error on the
                            // second.
                            if (containsIndex && variableIndexes.Count > 0)
                            {
                                RequestsVerifierAttribute errorMessage = new RequestsVerifierAttribute();
                                errorMessage.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.AtomicMappingRequestVerifier_PartOfTheVariable, mappingBindingVariables[variablePosition]);
                                errorMessage.ShortMessage = errorMessage.FullMessage;
                                errorMessage.Severity = _3S.ElreVia.Core.Messages.Severity.Error;

                                // Places the message at the request by offsetting its Index;
                                // PositionOffset differs for read and write, and both error kinds
                                // use the same placement.
                                errorMessage.Position = 40002 + requestBinding.Index;
                                errorMessage.PositionOffset = (short)(readType ? 3 : 6);
                                errorMessage.IsDeniedSave = false;

                                yield return errorMessage;
                            }

                            // Checked after the partial-cover error, so a request that is both
                            // partial and conflicting yields the partial error first.
                            if (hasConflictingVariable)
                            {
                                RequestsVerifierAttribute errorMessage = new RequestsVerifierAttribute();
                                errorMessage.FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.AtomicMappingRequestVerifier_VariableAlreadyUsed, mappingBindingVariables[variablePosition]);
                                errorMessage.ShortMessage = errorMessage.FullMessage;
                                errorMessage.Severity = _3S.ElreVia.Core.Messages.Severity.Error;

                                errorMessage.Position = 40002 + requestBinding.Index;
                                errorMessage.PositionOffset = (short)(readType ? 3 : 6);
                                errorMessage.IsDeniedSave = false;

                                yield return errorMessage;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every type that passes the read or write filters has a case here, so
        /// GenerateErrorMessages never receives the null return.
        /// </summary>
        private static List<ModbusFunction> GetModbusFunctionsByType(ModbusDataType type)
        {
            List<ModbusFunction> functions = new List<ModbusFunction>();

            switch (type)
            {
                case ModbusDataType.Boolean:
                    functions.Add(ModbusFunction.FC01);
                    return functions;
                case ModbusDataType.DiscreteInput:
                    functions.Add(ModbusFunction.FC02);
                    return functions;
                case ModbusDataType.HoldingRegister:
                    functions.Add(ModbusFunction.FC23);
                    functions.Add(ModbusFunction.FC03);
                    return functions;
                case ModbusDataType.InputRegister:
                    functions.Add(ModbusFunction.FC04);
                    return functions;
                case ModbusDataType.RegisterMask:
                    functions.Add(ModbusFunction.FC05);
                    functions.Add(ModbusFunction.FC15);
                    return functions;
                case ModbusDataType.HoldingRegisterMask:
                    functions.Add(ModbusFunction.FC06);
                    functions.Add(ModbusFunction.FC16);
                    functions.Add(ModbusFunction.FC23);
                    return functions;
                case ModbusDataType.HoldingRegisterMaskOr:
                    functions.Add(ModbusFunction.FC22);
                    return functions;
                case ModbusDataType.AnalogCoding:
                    functions.Add(ModbusFunction.FC22);
                    return functions;
            }

            return null;
        }

        /// <summary>
        /// Returns the bare name for a scalar (Dimension 0), otherwise one name per array element,
        /// or null when the access name is empty or error text is set.
        /// </summary>
        private static List<string> GetVariblesFromMapping(BaseMappingBinding mappingBinding)
        {
            CodeBase.Mappings.MappingVariable mappingVariable = mappingBinding.MappingVariable;
            if (string.IsNullOrEmpty(mappingVariable.AccessName) || !string.IsNullOrEmpty(mappingBinding.MappingVariable.ErrorText))
            {
                return null;
            }

            List<string> variables = new List<string>();
            if (mappingVariable.Dimension == 0)
            {
                variables.Add(mappingVariable.VariableName);
                return variables;
            }

            List<string> bindingVariables = new List<string>();
            // Each dimension is resolved through an evaluator obtained from the component manager
            // singleton into integer lower and upper bounds.
            IPreCompileUtilities preCompileUtilities = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<ILanguageModelUtilities>().PreCompileUtils;
            IArrayDimensionEvaluator arrayDimensionEvaluator = preCompileUtilities.CreateArrayDimensionEvaluator(preCompileUtilities.CreateContext(System.Guid.Empty, System.Guid.Empty));
            foreach (_3S.ElreVia.Core.LanguageModel.IArrayDimension arrayDimension in mappingVariable.ArrayDimensions)
            {
                int lowerBound = 0;
                int uperBound = 0;
                arrayDimensionEvaluator.EvaluateArrayDimension(arrayDimension, out lowerBound, out uperBound);

                List<int> dimension = new List<int>();
                // Bounds are inclusive, so 1..3 gives 1, 2, 3; an upper bound more than one below
                // the lower gives a negative count, and Enumerable.Range throws.
                dimension.AddRange(Enumerable.Range(lowerBound, uperBound - lowerBound + 1));

                // The first dimension seeds the list and each later one multiplies it, with
                // earlier dimensions varying slowest: bounds 0..1 and 1..2 give "0, 1", "0, 2",
                // "1, 1", "1, 2".
                if (bindingVariables.Count == 0)
                {
                    bindingVariables = dimension.Select(i => i.ToString(CultureInfo.InvariantCulture)).ToList();
                }
                else
                {
                    List<string> newBindingVariables = new List<string>();
                    foreach (string bindingVariable in bindingVariables)
                    {
                        foreach (int i in dimension)
                        {
                            newBindingVariables.Add(string.Format(CultureInfo.InvariantCulture, "{0}, {1}", bindingVariable, i));
                        }
                    }
                    bindingVariables = newBindingVariables;
                }
            }

            foreach (string bindingVariable in bindingVariables)
            {
                // Wraps each index tuple, giving names such as arr[0, 1], in the same order the
                // address slices are assigned.
                variables.Add(string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", mappingVariable.VariableName, bindingVariable));
            }

            return variables;
        }
    }
}
