/*
 * Wraps the host's force-values command for the active application with extra checks. These apply
 * only when HasNextoPlcDevice reports a matching device in the project; other projects go straight
 * to the original command. The project must be open, compiled and online. Each prepared expression
 * is mapped to an IEC address range. It is refused if that range overlaps no declared global
 * variable, overlaps a device diagnostic area, or names a variable in a diagnostics GVL. The count
 * and total byte size of already forced plus newly forced values are then capped before the
 * original command runs.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using System;
using System.Collections.Generic;
using System.Linq;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Resources;
using Evsatro.Utilities;
using Diagnostics = System.Diagnostics;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    /// <summary>
    /// Replaces CoDeSys's ForceActiveApplicationCommand to forbid some forces
    /// </summary>
    [TypeGuid("{93EE8AFB-3256-45F0-872C-A727CEA7F549}")]
    public class CustomizedForceActiveApplicationCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// Limits are at most 128 forced values and 10 * 1024 = 10240 bytes of forced data; the
        /// size message reports the limit as 10240 / 1024 = 10.
        /// </summary>
        private const int KByte = 1024;
        private const int MaximumForcing = 128;
        private const int MaximumForceSize = 10 * KByte;
        
        /// <summary>GUID of the original command to override</summary>
        private static readonly Guid OriginalForceActiveApplicationCommand = new Guid("{DCDA7402-D805-460D-AB87-48C4A3D31C37}");
        public override Guid OriginalCommandGuid => OriginalForceActiveApplicationCommand;

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            IProject primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
            if (primaryProject == null)
            {
                throw new CancelException(Strings.CustomizedForceActiveApplicationCommand_ProjectIsNotOpen);
            }

            if (!CoDeSysDeviceHelper.HasNextoPlcDevice(primaryProject.Handle))
            {
                originalCommand.ExecuteBatch(arguments);
                return;
            }

            int projectHandle = primaryProject.Handle;
            Guid activeAppGuid = primaryProject.ActiveApplication;
            // The compile context and the online application are both looked up by the active
            // application's GUID.
            ICompileContext appComp = SystemInstances.LanguageModelMgr.GetCompileContext(activeAppGuid);
            IOnlineApplication13 onlineApp = (IOnlineApplication13)SystemInstances.OnlineMgr.GetApplication(activeAppGuid);

            if (appComp == null)
            {
                throw new CancelException(Strings.CustomizedForceActiveApplicationCommand_ProjectIsNotCompiled);
            }
            if (onlineApp == null)
            {
                throw new CancelException(Strings.CustomizedForceActiveApplicationCommand_ProjectIsNotOnline);
            }
            IScope appScope = appComp.CreateGlobalIScope();

            // Allowed ranges come from declared global variables that have an address; forbidden
            // ranges come from device diagnostic areas.
            List<Utilities.IecVar.IecVariableRange> varIecRanges = GetIecRanges(projectHandle, appComp);
            List<Utilities.IecVar.IecVariableRange> diagVarIecRanges = GetDiagnosticIecRanges(projectHandle);
            List<IExpression> preparedExps = GetPreparedExpToForce(onlineApp);
            foreach (IExpression exp in preparedExps)
            {
                // A null range means the expression has no resolvable address, so only the
                // diagnostics GVL test below applies to it.
                Utilities.IecVar.IecVariableRange forceIecRange = GetIecRange(exp, appScope);
                if (forceIecRange != null && CannotForceDirectVariable(forceIecRange, varIecRanges, diagVarIecRanges))
                {
                    throw new CancelException(Strings.CustomizedForceActiveApplicationCommand_DirectVarNotDeclared, new object[] { exp });
                }
                if (ExpressionInDiagnosticsGvl(projectHandle, exp))
                {
                    throw new CancelException(Strings.CustomizedForceActiveApplicationCommand_DirectVarNotDeclared, new object[] { exp });
                }
            }

            // Forced references are read through IOnlineApplication5, so the online application
            // object must also implement that interface.
            List<IOnlineVarRef> alreadyForcedVariables = new List<IOnlineVarRef>(((IOnlineApplication5)onlineApp).GetForcedVarRefs());
            // Only expressions not already forced add to the new count and size, so forcing a
            // value again does not count twice.
            List<IExpression> newForceExpressions = FilterNewForcedVariables(preparedExps, alreadyForcedVariables);
            int oldSize = SumSize(GetExpressions(alreadyForcedVariables), appScope);
            int newSize = SumSize(newForceExpressions, appScope);
            // Example: 120 already forced plus 9 new gives 129 > 128, and the command is
            // cancelled. With no new expressions the count check is skipped, even if more than 128
            // are already forced.
            if (newForceExpressions.Count > 0 && alreadyForcedVariables.Count + newForceExpressions.Count > MaximumForcing)
            {
                throw new CancelException(Strings.CustomizedForceActiveApplicationCommand_MaximumLimitOfForging, new object[]{ MaximumForcing });
            }
            // The size check has no such exemption: if already forced data alone exceeds 10240
            // bytes, the command is cancelled even when nothing new is added.
            if (oldSize + newSize > MaximumForceSize)
            {
                throw new CancelException(Strings.CustomizedForceActiveApplicationCommand_MaximumSizeOfForging, new object[]{ MaximumForceSize / KByte });
            }

            // Normal case:
            originalCommand.ExecuteBatch(arguments);
        }

        /// <summary>
        /// Builds a range of one element starting at the direct address.
        /// </summary>
        private static Utilities.IecVar.IecVariableRange GetIecRange(IDirectVariable directVariable)
        {
            return new Utilities.IecVar.IecVariableRange(Utilities.IecVar.IecVariable.ConvertFrom(directVariable), 1);
        }

        /// <summary>
        /// Sizes the range in units of the start element's width; for example, 4 bytes at a 2-byte
        /// element gives Count 2, and integer division drops any remainder.
        /// </summary>
        private static Utilities.IecVar.IecVariableRange GetIecRange(IDirectVariable directVariable, int sizeInBytes)
        {
            Utilities.IecVar.IecVariableRange iecRange = GetIecRange(directVariable);
            // The Start field is initialized to 1 so count must be initialized to sizeInBytes field
            iecRange.Count = sizeInBytes / iecRange.Start.SizeInBytes();
            return iecRange;
        }

        /// <summary>
        /// Maps an expression to the address range it touches. A direct address gives one element,
        /// and a located variable is sized by its type. Component access recurses into the left
        /// side, or into the right variable when the left variable does not resolve in scope. Index
        /// access recurses into the indexed variable. Anything else, or a variable without an
        /// address, gives null.
        /// </summary>
        private static Utilities.IecVar.IecVariableRange GetIecRange(IExpression exp, IScope scope)
        {
            IAddressExpression addrExp = exp as IAddressExpression;
            ICompoAccessExpression compAccessExp = exp as ICompoAccessExpression;
            IIndexAccessExpression indexAccessExp = exp as IIndexAccessExpression;
            IVariableExpression varExp = exp as IVariableExpression;
            if (addrExp != null)
            {
                return GetIecRange(addrExp.DirectAddress);
            }
            if (varExp != null)
            {
                IVariable variable = varExp.GetVariable(scope);
                if (variable != null && variable.Address != null)
                {
                    // The size comes from the expression's type, so the range covers the whole
                    // variable.
                    return GetIecRange(variable.Address, varExp.Type.Size(scope));
                }
                return null;
            }
            if (compAccessExp != null)
            {
                if ((compAccessExp.Left as IVariableExpression) != null)
                {
                    IVariableExpression varExpLeft = compAccessExp.Left as IVariableExpression;
                    if (varExpLeft.GetVariable(scope) != null)
                    {
                        return GetIecRange(varExpLeft, scope);
                    }
                    else
                    {
                        IVariableExpression varExpRight = compAccessExp.Right as IVariableExpression;
                        if (varExpRight != null && varExpRight.GetVariable(scope) != null)
                        {
                            return GetIecRange(varExpRight, scope);
                        }
                        return null;
                    }
                }
                else
                {
                    return GetIecRange(compAccessExp.Left, scope);
                }
            }
            if (indexAccessExp != null)
            {
                // Indexing is checked against the whole indexed variable's range, not the single
                // element.
                return GetIecRange(indexAccessExp.Var, scope);
            }
            return null;
        }

        // Checks if a IEC range of variable to force is completely outside of the IEC ranges of declared variables
        // or if it is in the Ethercat diagnostics GVL
        private static bool CannotForceDirectVariable(Utilities.IecVar.IecVariableRange rangeToTest, IEnumerable<Utilities.IecVar.IecVariableRange> varIecRanges, IEnumerable<Utilities.IecVar.IecVariableRange> diagVarIecRanges)
        {
            // Containment means any overlap via Intersect, so a partial overlap counts.
            bool isInVarIecRanges = Contains(varIecRanges, rangeToTest);
            bool isInDiagIecRanges = Contains(diagVarIecRanges, rangeToTest);
            // Forcing is refused when the range overlaps no declared variable, or overlaps any
            // diagnostic area even if it also overlaps a declared one.
            return !isInVarIecRanges || isInDiagIecRanges;
        }

        private static bool ExpressionInDiagnosticsGvl(int projectHandle, IExpression exp)
        {
            Guid activeAppGuid = SystemInstances.Engine.Projects.GetProjectByHandle(projectHandle).ActiveApplication;
            IPreCompileContext precomp = SystemInstances.LanguageModelMgr.GetPrecompileContext(activeAppGuid);
            if (precomp != null)
            {
                // Only dotted expressions are checked, and the text before the first dot is taken
                // as the GVL name; an undotted expression returns false.
                string[] splitExpression = exp.ToString().Split(new char[] {'.'});
                if (splitExpression.Length > 1)
                {
                    string gvlName = splitExpression[0];
                    IIdentifierInfo identifierInfo = precomp.GetIdentifierInfo(Guid.Empty, gvlName).FirstOrDefault<IIdentifierInfo>();
                    if (identifierInfo != null && identifierInfo.Signature != null)
                    {
                        string signature = identifierInfo.Signature.Name;
                        bool isDiagGvl = false;
                        // The first global signature with the same name decides, through its
                        // object's metadata passed to BehavioralHooks.IsGvlDiagnosticVariable.
                        foreach (ISignature3 signature3 in precomp.AllSignatures)
                        {
                            if (signature3.POUType == Operator.Global && signature3.Name == signature)
                            {
                                isDiagGvl = BehavioralHooks.IsGvlDiagnosticVariable(SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, signature3.ObjectGuid));
                                break;
                            }
                        }
                        if (identifierInfo.Signature.POUType == Operator.Global && isDiagGvl)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private static IEnumerable<IExpression> GetExpressions(IEnumerable<IOnlineVarRef> varRefs)
        {
            foreach (IOnlineVarRef onlineVar in varRefs)
            {
                yield return onlineVar.Expression;
            }
        }

        /// <summary>
        /// Adds type sizes in bytes in the given scope, counting every occurrence.
        /// </summary>
        private static int SumSize(IEnumerable<IExpression> exps, IScope scope)
        {
            int result = 0;
            foreach (IExpression exp in exps)
            {
                result += exp.Type.Size(scope);
            }
            return result;
        }

        private static List<IExpression> FilterAlreadyForcedVariables(List<IExpression> preparedExps, List<IOnlineVarRef> forcedVariables)
        {
            return preparedExps.FindAll((IExpression exp) => forcedVariables.Find((IOnlineVarRef forcedVar) => forcedVar.Expression.Equals(exp)) != null);
        }

        /// <summary>
        /// Keeps expressions with no equal forced expression; this uses IExpression.Equals, whereas
        /// GetPreparedExpToForce removes duplicates by comparing text.
        /// </summary>
        private static List<IExpression> FilterNewForcedVariables(List<IExpression> preparedExps, List<IOnlineVarRef> forcedVariables)
        {
            return preparedExps.FindAll((IExpression exp) => forcedVariables.Find((IOnlineVarRef forcedVar) => forcedVar.Expression.Equals(exp)) == null);
        }

        /// <summary>
        /// Only devices found by Configuration.FindDevice with a DiagInfo range and a positive
        /// DiagInfoSize add a range.
        /// </summary>
        private static List<Utilities.IecVar.IecVariableRange> GetDiagnosticIecRanges(int projectHandle)
        {
            List<Utilities.IecVar.IecVariableRange> diagRanges = new List<Utilities.IecVar.IecVariableRange>();
            foreach (IDeviceObject device in ObjectMgrHelper.FindAllObjects<IDeviceObject>(projectHandle))
            {
                DeviceDataBase deviceData = Configuration.FindDevice(device.MetaObject);
                if (deviceData != null && deviceData.DiagInfo != null && deviceData.DiagInfoSize > 0)
                {
                    diagRanges.Add(deviceData.DiagInfo);
                }
            }
            return diagRanges;
        }

        /// <summary>
        /// Return the IEC range of all variables declared in the project.
        /// \warning If two variables share the same Start bit, the size is incorrect but there is no IEC rule to prevent it (this can be found with semantic check).
        /// </summary>
        private static List<Utilities.IecVar.IecVariableRange> GetIecRanges(int projectHandle, ICompileContext appComp)
        {
            IScope appScope = appComp.CreateGlobalIScope();
            List<IVariable3> allVariables = new List<IVariable3>(GetAllVariables(projectHandle, appComp));
            // Return the conversion of all variables where Address != null, because variable in a non configured device have no real address
            return allVariables.FindAll((IVariable3 var) => var.Address != null).ConvertAll((IVariable3 var) =>
            {
                Utilities.IecVar.IecVariable iecVar = Utilities.IecVar.IecVariable.ConvertFrom(var.Address);
                // Element count is the type size divided by the address element width; for
                // example, 8 two-byte words at a word address give 16 / 2 = 8.
                int count = var.OriginalType.Size(appScope) / iecVar.SizeInBytes();
                return new Utilities.IecVar.IecVariableRange(iecVar, count);
            });
        }

        // Returns the prepared expressions sorted by their text, without duplicates
        private static List<IExpression> GetPreparedExpToForce(IOnlineApplication onlineApp)
        {
            List<IExpression> preparedExpressions = new List<IOnlineVarRef>(onlineApp.PreparedVarRefs).ConvertAll<IExpression>((IOnlineVarRef onlineVar) => onlineVar.Expression);
            string lastExp = String.Empty;
            // Sorting by text puts equal strings next to each other, so RemoveAll can drop each
            // one that matches the previous kept text held in the captured lastExp.
            preparedExpressions.Sort((IExpression x, IExpression y) => x.ToString().CompareTo(y.ToString()));
            preparedExpressions.RemoveAll((IExpression exp) =>
            {
                string currentExp = exp.ToString();
                if (currentExp.CompareTo(lastExp) == 0)
                {
                    return true;
                }
                lastExp = currentExp;
                return false;
            });
            return preparedExpressions;
        }

        private static bool Contains(IEnumerable<Utilities.IecVar.IecVariableRange> ranges, Utilities.IecVar.IecVariableRange iecRange)
        {
            foreach (Utilities.IecVar.IecVariableRange range in ranges)
            {
                if (range.Intersect(iecRange))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Yields every variable of GVL and Global signatures whose MessageGuid is an object of the
        /// project, each cast to IVariable3.
        /// </summary>
        private static IEnumerable<IVariable3> GetAllVariables(int projectHandle, ICompileContext compileContext)
        {
            Operator[] watchableObjects = new Operator[] {
                Operator.GVL,
                Operator.Global
            };
            List<Guid> objsGuid = new List<Guid>(SystemInstances.ObjectMgr.GetAllObjects(projectHandle));
            // The project's object GUIDs are sorted once so each signature lookup below can use
            // BinarySearch.
            objsGuid.Sort();
            foreach (ISignature sign in compileContext.AllSignatures)
            {
                bool isObjectWatchable = Array.IndexOf<Operator>(watchableObjects, sign.POUType) >= 0;
                bool existInSolution = objsGuid.BinarySearch(sign.MessageGuid) >= 0;
                if (isObjectWatchable && existInSolution)
                {
                    foreach (IVariable variable in sign.All)
                    {
                        yield return (IVariable3)variable;
                    }
                }
            }
            yield break;
        }
    }
}
