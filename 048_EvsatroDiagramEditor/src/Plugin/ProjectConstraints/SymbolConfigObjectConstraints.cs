/*
 * Checks a project's symbol configuration after compilation. First it drops configured variables
 * that the precompile context no longer resolves. Then it counts how many symbolic variables the
 * listed signatures expand to, and reports an error through the verifier when a per-signature or
 * per-PLC limit is exceeded. Counting walks each variable's type: plain types count one, arrays
 * multiply their element count by the count of their base type, and user-defined types count
 * through their signature. Those signature counts are cached per signature guid for one
 * verification run. A type the counting cannot map raises a private exception, which becomes an
 * error message for that variable.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.LanguageModelUtilities;
using _3S.ElreVia.SymbolConfigObject;
using Evsatro.Utilities;
using Evsatro.Utilities.Verification;

namespace Evsatro.DiagramEditor.Plugin.ProjectConstraints
{
    internal class SymbolConfigObjectConstraints : IProjectConstraints
    {
        /// <summary>
        /// Upper bound on the counted variables of one signature; exceeding it gives an error
        /// naming the signature and its count, but that count still adds to the PLC total.
        /// </summary>
        private const int MaximumSymbolicVariablesPerObj = 5000;
        /// <summary>
        /// Limit on the total count over all signatures when the symbol configuration does not
        /// support OPC UA.
        /// </summary>
        private const int MaximumSymbolicVariablesPerPlc = 20000;
        /// <summary>
        /// With OPC UA support the Xtorm limit applies when the Xtorm OEM customization is active,
        /// the Nexto limit otherwise.
        /// </summary>
        private const int MaximumOpcUaVariablesForNexto = 5000;
        private const int MaximumOpcUaVariablesForXtorm = 10000;

        /// <summary>
        /// Access kinds whose variables are counted; variables with any other access are left out
        /// of the totals.
        /// </summary>
        private static readonly SymbolAccess[] CountableAccesses;
        private readonly IVerifier _verifier;

        /// <summary>
        /// Treats two signatures as equal when their SignatureGuid matches, so GetSignatures keeps
        /// one entry per signature even if the selected and the available lists hold different
        /// instances.
        /// </summary>
        private class ComparerSymbolConfigSignatureByObjectGuid : IEqualityComparer<ISymbolConfigSignature>
        {
            public bool Equals(ISymbolConfigSignature x, ISymbolConfigSignature y)
            {
                return x.SignatureGuid.Equals(y.SignatureGuid);
            }

            public int GetHashCode(ISymbolConfigSignature obj)
            {
                return obj.SignatureGuid.GetHashCode();
            }
        }

        public SymbolConfigObjectConstraints(IVerifier verifier)
        {
            _verifier = verifier;
        }

        /// <summary>
        /// Pruning runs first, so the count sees the selected signatures without variables that no
        /// longer resolve.
        /// </summary>
        public void VerifyOnAfterCompile(int projectHandle, Guid applicationGuid)
        {
            VerifyAndRemoveSymbolicVariablesNotExist(projectHandle, applicationGuid);
            VerifySymbolicVariables(projectHandle, applicationGuid);
        }

        private static ISymbolConfigObject6 FindSymbolConfig(int projectHandle)
        {
            // Callers treat a null result as a project without a symbol configuration and then do
            // nothing.
            return (ISymbolConfigObject6)ObjectMgrHelper.FindObject<IObject>(projectHandle, (IObject symbolConfig) => symbolConfig as ISymbolConfigObject6 != null);
        }

        private static IPreCompileContext12 GetPrecompileContext(Guid applicationGuid)
        {
            return (IPreCompileContext12)AP.LanguageModelMgr.GetPrecompileContext(applicationGuid);
        }

        private void VerifyAndRemoveSymbolicVariablesNotExist(int projectHandle, Guid applicationGuid)
        {
            ISymbolConfigObject6 symbolConfigObject = FindSymbolConfig(projectHandle);
            IPreCompileContext12 preCompileContext = GetPrecompileContext(applicationGuid);

            // A variable still exists when the precompile context has an identifier info for it
            // whose signature's original name equals the configured signature name, compared
            // ordinally ignoring case; a null result from the context counts as not existing, so
            // that variable is removed.
            bool ExistVariable(ISymbolConfigSignature symbolConfigSignature, string variableName)
            {
                StringComparer comparer = StringComparer.OrdinalIgnoreCase;
                return (preCompileContext.GetIdentifierInfoFast(symbolConfigSignature.SignatureGuid, variableName) ?? new IIdentifierInfo[0])
                                        .Where(info => comparer.Equals(info?.Signature?.OrgName, symbolConfigSignature.Name))
                                        .Any();
            }

            if (symbolConfigObject != null)
            {
                foreach (var symbolConfigSignature in symbolConfigObject.SelectedSignatures)
                {
                    // Removals are collected first and applied after the loop so the Variables
                    // collection is not changed while it is being enumerated.
                    var variablesToRemove = new List<ISymbolConfigVariable>();
                    foreach (var symbolConfigVariable in symbolConfigSignature.Variables)
                    {
                        if (!ExistVariable(symbolConfigSignature, symbolConfigVariable.Name))
                        {
                            variablesToRemove.Add(symbolConfigVariable);
                        }
                    }
                    foreach (var symbolConfigVariable in variablesToRemove)
                    {
                        symbolConfigSignature.Variables.Remove(symbolConfigVariable);
                    }
                }
            }
        }

        private void VerifySymbolicVariables(int projectHandle, Guid applicationGuid)
        {
            // No counting while the delayed loader is still working, nor when the configuration
            // option turns off the OPC and symbolic limit checks.
            if (AP.LanguageModelMgr.DelayedLoaderWorking)
            {
                return;
            }

            if (ConfigurationOptions.NotVerifyLimitsOfOpcAndSymbolic.Value)
            {
                return;
            }

            ISymbolConfigObject6 symbolConfigObject = FindSymbolConfig(projectHandle);
            if (symbolConfigObject != null)
            {
                // Every error of this check is reported against this object guid.
                Guid symbolConfigObjectGuid = ((IObject)symbolConfigObject).MetaObject.ObjectGuid;
                IPreCompileContext12 preCompileContext = GetPrecompileContext(applicationGuid);
                IArrayDimensionEvaluator arrayDimEval = CreateArrayDimensionEvaluator(applicationGuid);

                //Get the signatures of the selected signatures and all the signatures from the online configuration dialog (even if they are not selected)
                IEnumerable<ISymbolConfigSignature> GetSignatures()
                {
                    var selectedSignatures = symbolConfigObject.SelectedSignatures;
                    // A null list of available top-level signatures is treated as empty.
                    var availableTopLevelSignatures = symbolConfigObject.GetAvailableTopLevelSignatures(false) ?? new ISymbolConfigSignature[0];
                    // Union then Distinct by SignatureGuid merges both lists into one entry per
                    // signature, and only signatures whose object still exists in the project are
                    // counted.
                    return selectedSignatures.Union(availableTopLevelSignatures)
                                   .Distinct(new ComparerSymbolConfigSignatureByObjectGuid())
                                   .Where(sign => AP.ObjectManager.ExistsObject(projectHandle, sign.SignatureGuid));
                }

                (string, int) GetMessageDetail()
                {
                    // Picks the message text and the total limit: with OPC UA support 10000 under
                    // the Xtorm customization and 5000 otherwise, without OPC UA 20000.
                    if (symbolConfigObject.SupportOPCUA)
                    {
                        int maxOpcUa = MasterToolOEMCustomization.IsMasterToolXtormOem ? MaximumOpcUaVariablesForXtorm : MaximumOpcUaVariablesForNexto;
                        return (StringsLocal.SymbolConfigObjectConstraints_SymbolicVariablesPerPlcWithOpcUa, maxOpcUa);
                    }
                    return (StringsLocal.SymbolConfigObjectConstraints_SymbolicVariablesPerPlc, MaximumSymbolicVariablesPerPlc);
                }

                // Counts per signature object guid; the dictionary lives for one call, so a
                // user-defined type used many times is counted once per verification.
                Dictionary<Guid, int> signaturesCount = new Dictionary<Guid, int>();

                void NotifyError(string text)
                {
                    IMessage message = _verifier.NotifyError(symbolConfigObjectGuid, text);
                    _verifier.SetMessageData(message, symbolConfigObject);
                }

                int CountSignature(ISymbolConfigSignature symbolConfigSignature)
                {
                    int result = 0;
                    // Only variables with a countable access are considered; a variable whose
                    // identifier info is not found in this signature contributes nothing.
                    IEnumerable<ISymbolConfigVariable> variables = symbolConfigSignature.Variables.Where(variable => CountableAccesses.Contains(variable.Access));
                    foreach (ISymbolConfigVariable symbolConfigVariable in variables)
                    {
                        IIdentifierInfo iIdentifierInfo = GetIdentifierInfoFromSignature(symbolConfigSignature.SignatureGuid, symbolConfigVariable.Name);
                        if (iIdentifierInfo != null)
                        {
                            // An unmappable type anywhere inside the variable's type aborts
                            // counting of that variable alone: it adds nothing and an error naming
                            // it is reported, while the remaining variables keep counting.
                            try
                            {
                                int variableDimension = CountType(iIdentifierInfo.Type);
                                result += variableDimension;
                            }
                            catch (NoExpectedTypeForSymbolConfigException)
                            {
                                NotifyError(string.Format(CultureInfo.InvariantCulture, StringsLocal.SymbolConfigObjectConstraints_CannotMapVariable, symbolConfigVariable.Name));
                            }
                        }
                    }
                    return result;
                }

                int CountType(IType type)
                {
                    int result = 1; //By default each variable counts 1
                    // A user-defined type counts through the signature its name resolves to; if
                    // the name has no identifier info it counts 0.
                    if (type is IUserdefType2 userdefType)
                    {
                        if (userdefType.NameExpression is IExpression6 nameExp && nameExp.IdentifierInfo != null)
                        {
                            ISignature signature = nameExp.IdentifierInfo.Signature;
                            return CountSignatureRecursive(signature);
                        }
                        return 0;
                    }
                    else if (type is IArrayType arrayType)
                    {
                        // Example: ARRAY[0..9, 1..5] OF INT gives 10 * 5 = 50 elements times 1 for
                        // INT, so 50; an array of arrays multiplies through the nested calls.
                        int elementsCount = CalculateArraySize(arrayType);
                        int baseElements = CountType(arrayType.Base);
                        return elementsCount * baseElements;
                    }
                    return result;
                }

                int CountSignatureRecursive(ISignature signature)
                {
                    int result = 0;
                    // The count is stored only after the full recursive count for that signature
                    // finishes.
                    if (!signaturesCount.TryGetValue(signature.ObjectGuid, out result))
                    {
                        result = signaturesCount[signature.ObjectGuid] = CountSignatureRecursiveNoCache(signature);
                    }
                    return result;
                }

                int CountSignatureRecursiveNoCache(ISignature signature)
                {
                    // Functions count their variables except fixed internal ones, function blocks
                    // flagged as FB instances count 1, properties and actions count all their
                    // variables, a get method counts the type of its first variable; every other
                    // case throws the mapping exception.
                    switch (signature.POUType)
                    {
                    case Operator.Function:
                        return signature.All.Where(v => !v.HasFlag(VarFlag.VarFixedInternal)).Select(v => CountType(v.Type)).Sum();
                    case Operator.FunctionBlock:
                        if (signature.GetFlag(SignatureFlag.POU_TypeFBInstance))
                        {
                            return 1;
                        }
                        break;
                    case Operator.Method:
                        if (signature.GetFlag(SignatureFlag.Method_Property) || signature.GetFlag(SignatureFlag.Method_Action))
                        {
                            return signature.All.Select(v => CountType(v.Type)).Sum();
                        }
                        else if (signature.GetFlag(SignatureFlag.Method_Get))
                        {
                            IVariable iVariable = signature.All.First();
                            return CountType(iVariable.Type);
                        }
                        break;
                    }
                    throw new NoExpectedTypeForSymbolConfigException(signature.Name);
                }

                int CalculateArraySize(IArrayType arrayType)
                {
                    int result = 1;
                    // Each dimension contributes upper - lower + 1 elements as evaluated for the
                    // application; the product over all dimensions is the element count.
                    foreach (IArrayDimension arrayDimension in arrayType.Dimensions)
                    {
                        int lowerDimension, upperDimension;
                        arrayDimEval.EvaluateArrayDimension(arrayDimension, out lowerDimension, out upperDimension);
                        result *= upperDimension - lowerDimension + 1;
                    }
                    return result;
                }

                IIdentifierInfo GetIdentifierInfoFromSignature(Guid signatureGuid, string variableName)
                {
                    IIdentifierInfo[] identifierInfo = preCompileContext.GetIdentifierInfoFast(signatureGuid, variableName);
                    if (identifierInfo == null)
                    {
                        return null;
                    }
                    // Among the infos for the name, only the first whose signature is the searched
                    // one is used; null when none matches, so the variable is skipped.
                    return identifierInfo.Where(idInfo => idInfo.Signature.ObjectGuid == signatureGuid).FirstOrDefault();
                }

                int signaturesCounter = 0;
                foreach (ISymbolConfigSignature symbolConfigSignature in GetSignatures())
                {
                    int signatureDimension = CountSignature(symbolConfigSignature);
                    // Example: two signatures counting 3000 and 2500 pass the per-signature check
                    // of 5000, but their total 5500 exceeds the Nexto OPC UA limit of 5000, though
                    // not the 20000 limit without OPC UA.
                    if (signatureDimension > MaximumSymbolicVariablesPerObj)
                    {
                        NotifyError(string.Format(CultureInfo.InvariantCulture, StringsLocal.SymbolConfigObjectConstraints_SymbolicVariablesPerObject, MaximumSymbolicVariablesPerObj, symbolConfigSignature.Name, signatureDimension));
                    }
                    // Oversized signatures still add to the total, so one run can report both a
                    // per-signature and a total error.
                    signaturesCounter += signatureDimension;
                }

                (string text, int limit) = GetMessageDetail();
                if (signaturesCounter > limit)
                {
                    // The message text receives the limit and the actual total as its two format
                    // arguments.
                    NotifyError(string.Format(CultureInfo.InvariantCulture, text, limit, signaturesCounter));
                }
            }
        }

        private IArrayDimensionEvaluator CreateArrayDimensionEvaluator(Guid applicationGuid)
        {
            IPreCompileUtilities iLanguageModelUtilities = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<ILanguageModelUtilities>().PreCompileUtils;
            // The evaluation context gets the application guid for both arguments, so array bounds
            // are evaluated within that application.
            IEvaluationContext iEvaluationContext = iLanguageModelUtilities.CreateContext(applicationGuid, applicationGuid);
            return iLanguageModelUtilities.CreateArrayDimensionEvaluator(iEvaluationContext);
        }

        private class NoExpectedTypeForSymbolConfigException : Exception
        {
            public NoExpectedTypeForSymbolConfigException(string typeName)
                : base($"Type '{typeName}' can not mapping for Symbol Config Object")
            {
            }
        }
    }
}
