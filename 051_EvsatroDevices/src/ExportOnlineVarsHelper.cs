using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CodeBase;
using Protocols.PreventModification;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.POUObject;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Utilities;

namespace Evsatro.Devices
{
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    public class ExportOnlineVarsHelper
    {
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly string exportFileName = "OnlineVarsRef";

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly int limitVarsLoad = 30000;

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly int limitOfBytes = 30000;

        private static bool limitOfBytesExceeded = false;

        private static List<IOnlineVarRef> _onlineVarRefs = new System.Collections.Generic.List<_3S.ElreVia.Core.Online.IOnlineVarRef>();

        private static string headerExportForced = "#ForcedValue" + Environment.NewLine;
        private static string headerExportNotForced = "#WrittenValues" + Environment.NewLine;
        private static int _numVarsLoad = 0;
        private static bool _errorInExport = false;

        private static OnlineVarExportList<OnlineVarExportType> _onlineVarExportList;
        private static WaitForm _waitForm;
        private static double _currentWaitFormProgress;

        public static List<IOnlineVarRef> OnlineVarRefs => ExportOnlineVarsHelper._onlineVarRefs;

        /// <summary>
        /// Gets or sets onlineVarsList, that has all vars that contains on Exportable expression.
        /// The first value in the list are: all vars in  the Exportable expression.
        /// The second: the values that the correspondent var has.
        /// The third: if the var are forced or not.
        /// The fourth: the type of the var.
        /// </summary>
        /// <value>
        /// The online variable export list.
        /// </value>
        public static OnlineVarExportList<OnlineVarExportType> OnlineVarExportList
        {
            get { return _onlineVarExportList; }
            set { _onlineVarExportList = value; }
        }

        /// <summary>
        /// Exports the vars that were loaded in the active application to an encrypted file with _OnlineVarsRef in the end of the name.
        /// </summary>
        public static void ExportVarsLoaded()
        {
            /* Has two headers: one for a forced expression and other for written expression.
             * We should always use a ":=" to attribute the value to the var.
             */
            string headerExportNotForced_local = headerExportNotForced;
            // Local copies keep the static headers unchanged, so repeated exports never pile up
            // old lines. The written block always comes before the forced block, each opening with
            // its header line even when it has no entries.
            string headerExportForced_local = headerExportForced;
            foreach (var onlineVarExport in _onlineVarExportList)
            {
                if (onlineVarExport.Forced)
                {
                    headerExportForced_local += onlineVarExport.ExpressionExport + Environment.NewLine;
                }
                else
                {
                    headerExportNotForced_local += onlineVarExport.ExpressionExport + Environment.NewLine;
                }
            }

            // The text is encrypted here, and the result is encrypted a second time inside the
            // using block, but only this once-encrypted array is written to disk. Whatever reads
            // the file must decrypt exactly once.
            byte[] bytes = SdcConfiguration.EncryptAES(Encoding.UTF8.GetBytes(headerExportNotForced_local + headerExportForced_local));

            using (MemoryStream stream = new MemoryStream(SdcConfiguration.EncryptAES(bytes)))
            {
                string name = System.IO.Path.GetFileNameWithoutExtension(SystemInstances.Engine.Projects.PrimaryProject.Path);
                // The file sits beside the primary project, named after the project file without
                // its extension plus "_OnlineVarsRef" and no extension of its own. An existing
                // file of that name is overwritten.
                File.WriteAllBytes(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(SystemInstances.Engine.Projects.PrimaryProject.Path), name + "_" + exportFileName), bytes);
            }
        }

        /// <summary>
        /// Recursives the get number of vars.
        /// </summary>
        /// <param name="signature">The signature.</param>
        /// <param name="numOfVars">The number of vars</param>
        /// <param name="compileContext">The compile context.</param>
        /// <param name="scope">The scope.</param>
        /// <returns>The sum of all vars declared in Gvls and Pous.</returns>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1405:DebugAssertMustProvideMessageText", Justification = "TODO: Fix and remove this when possible.")]
        public static int RecursiveGetNumberOfVars(ISignature signature, int numOfVars, ICompileContext compileContext, IScope scope)
        {
            foreach (IVariable variable in signature.All)
            {
                var type = variable.Type as IArrayType2;

                // Filtered variables add nothing to the count. This matches the export side, which
                // also skips them through ExportableVariable.
                if (!ExportableVariable(variable))
                {
                    continue;
                }

                if (type != null)
                {
                    var variable3 = variable as IVariable3;
                    var device = SystemInstances.Engine.Projects.PrimaryProject.Handle;

                    var sizeOfArray = CommonCode.GetArrayVarSize(variable3, signature, scope, device);
                    // Any single array larger than limitOfBytes aborts the whole count. The static
                    // flag is then set and never cleared in this class, so every later check also
                    // fails until the process restarts.
                    if (sizeOfArray > limitOfBytes)
                    {
                        VeltebexMessageBox.ShowError(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                Evsatro.Resources.Strings.ExportOnlineVarsHelper_ExceededBytesLimitLoaded,
                                variable.Name,
                                signature.Name,
                                limitOfBytes));
                        limitOfBytesExceeded = true;
                        return 0;
                    }

                    bool hasUnknownBounds = false;
                    // Element count across all dimensions. For an array of structs it is
                    // multiplied by the exportable members of one struct, e.g. 10 elements of a
                    // 4-member struct count as 40.
                    int arraySize = type.GetNumOfElements((IScope5)scope, ref hasUnknownBounds);

                    // if is an array of struct, needs to calculate the vars recursively
                    var baseType = type.Base as IUserdefType;
                    if (baseType != null)
                    {
                        // Recursion always starts from 0 so that only the nested total is
                        // multiplied by arraySize, not the running count.
                        int structVars = RecursiveGetNumberOfVars(compileContext.GetSignatureById(baseType.SignatureId), 0, compileContext, scope);
                        numOfVars += arraySize * structVars;
                    }
                    else
                    {
                        numOfVars += arraySize;
                    }
                }
                else
                {
                    var userDefTypeVar = variable.Type as IUserdefType;

                    // if its a struct, needs to calculate the vars recursively
                    if (userDefTypeVar != null)
                    {
                        // For structs only the size is checked against the byte limit. A
                        // user-defined type that is not a struct is still counted through its
                        // signature.
                        if (CommonCode.GetSimpleVarSize(variable as IVariable3, signature, scope, SystemInstances.Engine.Projects.PrimaryProject.Handle) > limitOfBytes)
                        {
                            VeltebexMessageBox.ShowError(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    Evsatro.Resources.Strings.ExportOnlineVarsHelper_ExceededBytesLimitLoaded,
                                    variable.Name,
                                    signature.Name,
                                    limitOfBytes));
                            limitOfBytesExceeded = true;
                            return 0;
                        }

                        ISignature sign = compileContext.GetSignatureById(userDefTypeVar.SignatureId);
                        numOfVars += RecursiveGetNumberOfVars(sign, 0, compileContext, scope);
                    }
                    else
                    {
                        numOfVars++;
                    }
                }
            }

            return numOfVars;
        }

        /// <summary>
        /// GVLses the and P ously export.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="selectObjects">The select objects.</param>
        /// <param name="compileContext">The variables.</param>
        /// <returns> List of the selected gvls or pous.</returns>
        private static List<IMetaObject> GVLsAndPOUsToExport(int projectHandle, CheckedListBox.CheckedItemCollection selectObjects, ICompileContext compileContext)
        {
            List<IMetaObject> GVLsAndPOUsToExport = new System.Collections.Generic.List<_3S.ElreVia.Core.Objects.IMetaObject>();

            Guid[] objects = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);
            foreach (Guid objGuid in objects)
            {
                IMetaObject obj = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objGuid);
                // Objects are matched to the checked list by name only, so objects with the same
                // name elsewhere in the tree are all accepted.
                if (obj == null || !selectObjects.Contains(obj.Name))
                {
                    continue;
                }

                ModificationOption modificationOption = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>().GetModificationOption(projectHandle, obj.ObjectGuid);

                // This is a direct cast, which throws rather than yielding null if obj is not a
                // stub. The null test below only catches a null obj, which was already skipped.
                var metaObject = (IMetaObjectStub)obj;
                if (metaObject == null)
                {
                    continue;
                }

                if (!(typeof(IGVLObject).IsAssignableFrom(metaObject.ObjectType) || typeof(IPOUObject).IsAssignableFrom(metaObject.ObjectType)))
                {
                    continue;
                }

                // Write-protected objects, and objects with no compiled signature in this context,
                // are left out so that only exportable and resolvable POUs and GVLs remain.
                if (modificationOption.HasFlag(ModificationOption.NotAllowed) || modificationOption.HasFlag(ModificationOption.NoEditWithoutPermission) || compileContext.GetSignature(obj.Name) == null)
                {
                    continue;
                }

                GVLsAndPOUsToExport.Add(obj);
            }

            return GVLsAndPOUsToExport;
        }

        private static IVariableExpression GetVariableExpressionInIndexAccess(IIndexAccessExpression indexAccessExpression)
        {
            if (indexAccessExpression.Var is IVariableExpression)
            {
                return indexAccessExpression.Var as IVariableExpression;
            }
            else if (indexAccessExpression.Var is ICompoAccessExpression)
            {
                // For a member access under an index, such as a.b[1], the variable is taken from
                // the leftmost end of the member chain.
                return GetSignatureInLinkedList(indexAccessExpression.Var as ICompoAccessExpression).Left as IVariableExpression;
            }
            else if (indexAccessExpression.Var is IIndexAccessExpression)
            {
                return GetVariableExpressionInIndexAccess(indexAccessExpression.Var as IIndexAccessExpression);
            }
            else
            {
                // nao ha solucao aqui (apartado das array)
                return null;
            }
        }

        /// <summary>
        /// Exportable the variable.
        /// </summary>
        /// <param name="var">The variable object.</param>
        /// <returns> False if the var has: the attribute "hide" || the flag "importedLink" || the attribute "transition" || the attribute "property" || if its type is a pointer, a reference or an array with more than three dimensions.</returns>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1408:ConditionalExpressionsMustDeclarePrecedence", Justification = "TODO: Fix and remove this when possible.")]
        public static bool ExportableVariable(IVariable var)
        {
            // All four flags are passed in one combined mask, so the outcome depends on how
            // HasFlag treats a mask of several bits.
            if (var.HasFlag(VarFlag.Natural | VarFlag.ImportedLink | VarFlag.Input | VarFlag.InOut) ||
               CanNotExportVariableType(var.CompiledType) ||
               var.HasAttribute("hide") ||
               var.HasAttribute("transition") ||
               var.HasAttribute("property"))
            {
                return false;
            }

            return true;

            bool CanNotExportVariableType(IType type)
            {
                // Arrays are rejected when they have more than three dimensions, or when their
                // element type is itself rejected at any depth. For example, an array of pointers
                // is rejected.
                if (type is IArrayType arrayType
                    && (arrayType.Dimensions.Length > 3 || CanNotExportVariableType(arrayType.Base)))
                {
                    return true;
                }

                return type is IPointerType || type is IReferenceType;
            }
        }

        private static ISignature GetSignInCompoAcessExpressionRecursiveMode(IOnlineVarRef varRef, ICompileContext compileContext)
        {
            ISignature sign = null;

            if (varRef.Expression is ICompoAccessExpression)
            {
                ICompoAccessExpression aux = (varRef.Expression as ICompoAccessExpression);
                if (((ICompoAccessExpression)aux).Left is IIndexAccessExpression)
                {
                    var variable = GetVariableExpressionInIndexAccess(((ICompoAccessExpression)aux).Left as IIndexAccessExpression);
                    sign = compileContext.GetSignatureById(variable.SignatureId);
                }
                else
                {
                    IVariableExpression auxvar2 = (GetSignatureInLinkedList(aux).Left as IVariableExpression);
                    sign = compileContext.GetSignatureById(auxvar2.SignatureId);
                }
            }
            else if (varRef.Expression is IIndexAccessExpression)
            {
                var variable = GetVariableExpressionInIndexAccess(varRef.Expression as IIndexAccessExpression);
                sign = compileContext.GetSignatureById(variable.SignatureId);
            }

            return sign;
        }

        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "TODO: Fix and remove this when possible.")]
        private static void OnVarChanged_GetValues(IOnlineVarRef varRef)
        {
            // Late callbacks after an export error, and refs no longer tracked in OnlineVarRefs,
            // are ignored. The handler is detached further down, so each ref is meant to
            // contribute once.
            if (varRef.State != VarRefState.Ok || !_onlineVarRefs.Contains(varRef) || _errorInExport)
            {
                return;
            }

            // _numVarsLoad only grows while a run is in progress, so it is the denominator for
            // progress and the target count that ends the run. It resets to zero only when the run
            // finishes.
            if (_onlineVarRefs.Count > _numVarsLoad)
            {
                _numVarsLoad = _onlineVarRefs.Count;
            }

            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            ICompileContext11 compileContext = SystemInstances.LanguageModelMgr.GetCompileContext(project.ActiveApplication) as ICompileContext11;
            IScope pouScope = compileContext.CreateGlobalIScope();

            var handler = (varRef as IOnlineVarRef6).GetMonitoringExpression() as IMonitoringExpression;
            var varRef2 = handler.VarRef as IVarRef2;

            // This check comes after compileContext has already been used to create the scope, so
            // a null context fails on that earlier line before reaching here.
            if (compileContext == null)
            {
                return;
            }

            // A plain variable resolves its signature directly. Member or index expressions such
            // as a.b[2].c give no direct signature, so it is taken from the leftmost variable in
            // the expression.
            ISignature sign = compileContext.GetSignatureById(varRef2.SignatureId);
            if (sign == null)
            {
                sign = GetSignInCompoAcessExpressionRecursiveMode(varRef, compileContext);
            }

            IOnlineApplication onlineApp = SystemInstances.OnlineMgr.GetApplication(project.ActiveApplication);

            // Prevent duplicates from POU/GVLs
            bool hasVar = false;
            // ToList iterates over a snapshot because Add and ExportArrayItemValues append to the
            // live list inside this loop. Iterating the live list would throw on modification.
            foreach (OnlineVarExportType var in _onlineVarExportList.ToList())
            {
                if (var.Signature.Equals(sign.Name) && var.NameVar.Equals(varRef.Expression.ToString()))
                {
                    // A ref matching an existing entry by signature and name is skipped only if
                    // both value and forced state are unchanged. Otherwise a new entry is appended
                    // and the stale one is kept, so duplicates with differing values can reach the
                    // file.
                    if (var.ValueVar.Equals(varRef.Value.ToString()))
                    {
                        if (var.Forced.Equals(varRef.Forced))
                        {
                            hasVar = true;
                            continue;
                        }
                    }

                    if (varRef.Value is Array)
                    {
                        ExportArrayItemValues(varRef, sign, onlineApp, compileContext, pouScope);
                    }
                    else
                    {
                        _onlineVarExportList.Add(new OnlineVarExportType(varRef.Expression.ToString(), sign.Name, varRef.Value.ToString(), varRef.Forced, varRef.Expression.Type.Class.ToString()));
                    }

                    hasVar = true;
                }
            }

            if (!hasVar)
            {
                if (varRef.Value is Array)
                {
                    ExportArrayItemValues(varRef, sign, onlineApp, compileContext, pouScope);
                }
                else
                {
                    _onlineVarExportList.Add(new OnlineVarExportType(varRef.Expression.ToString(), sign.Name, varRef.Value.ToString(), varRef.Forced, varRef.Expression.Type.Class.ToString()));
                }
            }

            varRef.Release();
            varRef.Changed -= OnVarChanged_GetValues;

            // Integer percentage of collected entries against the expected count, e.g. 150 entries
            // of 600 expected gives 25. Array expansion can push the count past the expected
            // value, so the value is capped at 100.
            SetProgress(Math.Min(100, 100 * _onlineVarExportList.Count / _numVarsLoad));

            // Checked after every add, so the message can appear on each callback until
            // _errorInExport blocks later ones at the top of the method.
            if (_onlineVarExportList.Count > limitVarsLoad)
            {
                VeltebexMessageBox.ShowError(
                string.Format(
                    CultureInfo.InvariantCulture,
                    Evsatro.Resources.Strings.ExportOnlineVarsHelper_ErrorExportLimitExceeded,
                    limitVarsLoad,
                    ProductOEMCustomization.Name));
                _errorInExport = true;
            }

            // The run ends either when the expected total is over the limit or when the collected
            // count reaches or passes the expected count.
            if (_numVarsLoad > limitVarsLoad || _onlineVarExportList.Count >= _numVarsLoad)
            {
                if (_numVarsLoad > limitVarsLoad)
                {
                    VeltebexMessageBox.ShowError(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            Evsatro.Resources.Strings.ExportOnlineVarsHelper_ErrorExportLimitExceeded,
                            limitVarsLoad,
                            ProductOEMCustomization.Name));
                    _errorInExport = true;
                }

                CloseWaitForm();

                _numVarsLoad = 0;
            }
        }

        /// <summary>
        /// Gets the signature in linked list.
        /// </summary>
        /// <param name="compAccessExpression">The compo access expression.</param>
        /// <returns>returns the value signature of the Expression.</returns>
        private static ICompoAccessExpression GetSignatureInLinkedList(ICompoAccessExpression compAccessExpression)
        {
            if (compAccessExpression.Left is ICompoAccessExpression)
            {
                return GetSignatureInLinkedList(compAccessExpression.Left as ICompoAccessExpression);
            }
            else
            {
                return compAccessExpression;
            }
        }

        /// <summary>
        /// Checks the limit variable select.
        /// </summary>
        /// <param name="selectObjects">The select objects.</param>
        /// <param name="compileContext">The compile context.</param>
        /// <param name="project">The project.</param>
        /// <param name="scope">The scope object.</param>
        /// <param name="gvlsAndPOUsToExport">The gvls and PO us to export.</param>
        /// <returns>A boolean for whether or not the number of variables does not exceed the maximum number of variables.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "TODO: Fix and remove this when possiible.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1612:ElementParameterDocumentationMustMatchElementParameters", Justification = "TODO: Fix and remove this when possible.")]
        private static bool CheckLimitVariableSelect(CheckedListBox.CheckedItemCollection selectObjects, ICompileContext compileContext, IProject project, IScope scope, List<IMetaObject> gvlsAndPOUsToExport)
        {
            int entireNumberOfVars = 0;
            // The objects collected here are never read. Only gvlsAndPOUsToExport feeds the count.
            var objectsInProject = new List<IMetaObject>();

            Guid[] objects = SystemInstances.ObjectMgr.GetAllObjects(project.Handle);
            foreach (Guid objGuid in objects)
            {
                IMetaObject obj = SystemInstances.ObjectMgr.GetObjectToRead(project.Handle, objGuid);
                objectsInProject.Add(obj);
            }

            foreach (IMetaObject obj in gvlsAndPOUsToExport)
            {
                ISignature signature = compileContext.GetSignature(obj.Name);

                if (signature == null)
                {
                    continue;
                }

                entireNumberOfVars = RecursiveGetNumberOfVars(signature, entireNumberOfVars, compileContext, scope);

                if (limitOfBytesExceeded)
                {
                    return false;
                }
            }

            // Returns true when the count stays within the limit.
            // A byte-limit hit returns false, just like exceeding the limit.
            return entireNumberOfVars <= limitVarsLoad;
        }

        /// <summary>
        /// Exports the array item values.
        /// </summary>
        /// <param name="varRef">The variable reference.</param>
        /// <param name="sign">The sign.</param>
        /// <param name="onlineApp">The online application.</param>
        /// <param name="compileContext">The compile context.</param>
        /// <param name="scope">The scope.</param>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1405:DebugAssertMustProvideMessageText", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "TODO: Fix and remove this when possiible.")]
        private static void ExportArrayItemValues(IOnlineVarRef varRef, ISignature sign, IOnlineApplication onlineApp, ICompileContext11 compileContext, IScope scope)
        {
            var varsName = string.Empty;
            if (varRef.Expression.Type.Class.Equals(TypeClass.STRUCT))
            {
                string nameType = (varRef.Expression.Type.BaseType).ToString();
                var structSign = compileContext.GetSignature(nameType);

                if (structSign == null)
                {
                    structSign = compileContext.GetSignatureById((varRef.Expression.Type as IUserdefType).SignatureId);
                }

                GetTypeUserDef(structSign, varRef, onlineApp.ApplicationGuid, sign.Name);
            }
            else if (varRef.Expression.Type.Class.Equals(TypeClass.ARRAY))
            {
                // Only the first dimension is walked, so multi-dimensional arrays export just the
                // indices of dimension 0.
                var lowerAndUpperBorder = ((varRef.Expression.Type as IArrayType).Dimensions[0] as IArrayDimension2);
                int upperBorder = lowerAndUpperBorder.UpperBorderInt(out bool hasInfiniteU, scope);
                int lowerBorder = lowerAndUpperBorder.LowerBorderInt(out bool hasInfiniteL, scope);

                var value = varRef.Value as Array;
                // i follows the declared bounds, which may start anywhere, e.g. 5..9. j is the
                // zero-based position in the value array and must advance on every path, including
                // skips.
                int j = 0;
                for (int i = lowerBorder; i <= upperBorder; i++)
                {
                    varsName = CoDeSysDeviceHelper.GetCorrectCompleteNameVar(sign.Name, varRef.Expression.ToString());
                    // A separate watch is created for each element so that its own forced state
                    // and full expression are recorded.
                    IVarRef varRfe = SystemInstances.LanguageModelMgr.GetVarReference(onlineApp.ApplicationGuid, varsName + "[" + i + "]");
                    IOnlineVarRef itemVarRef = SystemInstances.OnlineMgr.CreateWatch(varRfe);

                    var handler = itemVarRef as IOnlineVarRef6;
                    var monitoringExpression = handler.GetMonitoringExpression() as IMonitoringExpression;
                    IVarRef expr = monitoringExpression.VarRef as IVarRef2;

                    if (!expr.WatchExpression.Type.Class.Equals(TypeClass.STRUCT))
                    {
                        _onlineVarExportList.Add(new OnlineVarExportType(itemVarRef.Expression.ToString(), sign.Name, value.GetValue(j).ToString(), itemVarRef.Forced, varRef.Expression.Type.Class.ToString()));
                    }
                    else
                    {
                        ISignature newStructSign3 = compileContext.GetSignatureById((expr.WatchExpression.Type as IUserdefType).SignatureId);

                        if (newStructSign3 == null || itemVarRef.State != VarRefState.Ok || _errorInExport)
                        {
                            itemVarRef.Release();
                            j++;
                            continue;
                        }

                        GetTypeUserDef(newStructSign3, itemVarRef, onlineApp.ApplicationGuid, sign.Name);
                    }

                    itemVarRef.Release();
                    j++;
                }
            }
        }

        private static void GetTypeUserDef(ISignature structSign, IOnlineVarRef varRef, Guid appGuid, string signName)
        {
            for (int i = 0; i < structSign.All.Length; i++)
            {
                Array value = varRef.Value as Array;
                string varsName = CoDeSysDeviceHelper.GetCorrectCompleteNameVar(signName, varRef.Expression.ToString());
                IVarRef varRfe = SystemInstances.LanguageModelMgr.GetVarReference(appGuid, varsName + "." + structSign.All[i].Name);
                IOnlineVarRef memberVarRef = SystemInstances.OnlineMgr.CreateWatch(varRfe);

                if (ExportableVariable(structSign.All[i]))
                {
                    // The value is read by member position i, so the order of members in the
                    // signature must match the order in the monitored value array. Skipped members
                    // still consume their index.
                    _onlineVarExportList.Add(new OnlineVarExportType(memberVarRef.Expression.ToString(), signName, value.GetValue(i).ToString(), memberVarRef.Forced, varRef.Expression.Type.Class.ToString()));
                }

                memberVarRef.Release();
            }
        }

        /// <summary>
        /// Opens the wait form.
        /// </summary>
        private static void OpenWaitForm()
        {
            if (_waitForm == null)
            {
                _waitForm = new WaitForm();
                _waitForm.Show(SystemInstances.FrameForm.Handle, string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.ExportOnlineVarsHelper_WaitFormMessage, ProductOEMCustomization.Name), Evsatro.Resources.Strings.ProjectUpdate_WaitTitle);
                SetWaitFormProgress();
            }
        }

        /// <summary>
        /// Closes the wait form.
        /// </summary>
        private static void CloseWaitForm()
        {
            if (_waitForm != null)
            {
                _waitForm.CloseDelayed();
                _waitForm = null;
            }
        }

        /// <summary>
        /// Sets the wait form progress.
        /// </summary>
        private static void SetWaitFormProgress()
        {
            if (_waitForm != null)
            {
                _waitForm.ProgressBar = (int)_currentWaitFormProgress;
            }
        }

        /// <summary>
        /// Sets the progress.
        /// </summary>
        /// <param name="value">The value.</param>
        private static void SetProgress(double value)
        {
            _currentWaitFormProgress = value;
            SetWaitFormProgress();
        }
    }

    /// <summary>
    /// A simple List that alows you to bind a eventHandler to it.
    /// </summary>
    /// <typeparam name="T">The generic type T.</typeparam>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "TODO: Fix and remove this when possible.")]
    public class OnlineVarExportList<T> : List<T>
    {
        /// <summary>
        /// Event that belongs to the onlineVarExport list. Triggers when a new var is added to the list.
        /// </summary>
        public event EventHandler OnAdd = null;

        /// <summary>
        /// Addes an item to the list.
        /// </summary>
        /// <param name="item">The item to be added to the list.</param>
        public new void Add(T item)
        {
            // The item is always added before OnAdd fires, so handlers see the new count.
            if (OnAdd != null)
            {
                base.Add(item);
                OnAdd(this, null);
            }
            else
            {
                base.Add(item);
            }
        }
    }

    /// <summary>
    /// The variable information used for export.
    /// </summary>
    public class OnlineVarExportType
    {
        private string _nameVar;
        private string _signature;
        private string _valueVar;
        private bool _forced;
        private string _type;

        private string _expressionExport;

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineVarExportType"/> class.
        /// </summary>
        /// <param name="nameVar">The name variable.</param>
        /// <param name="signature">The signature.</param>
        /// <param name="valueVar">The value variable.</param>
        /// <param name="forced">State if the variable is forced.</param>
        /// <param name="type">The type.</param>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "TODO: Fix and remove this when possiible.")]
        public OnlineVarExportType(string nameVar, string signature, string valueVar, bool forced, string type)
        {
            _nameVar = nameVar;
            _signature = signature;
            _valueVar = valueVar;
            _forced = forced;
            _type = type;

            // The signature is prefixed only when the name does not already contain it, e.g. name
            // "x" in "GVL" becomes "GVL.x := 5 {TYPE = INT}".
            _expressionExport = _nameVar.Contains(_signature + ".") ? _nameVar + " := " + _valueVar : _signature + "." + _nameVar + " := " + _valueVar;
            _expressionExport = _expressionExport + " {TYPE = " + _type + "}";
        }

        /// <summary>
        /// Gets the name of the variable.
        /// </summary>
        public string NameVar => _nameVar;

        /// <summary>
        /// Gets the signature.
        /// The signature may be the same as the first value of the variable name so is necessary to make the distinction before the export.
        /// </summary>
        public string Signature => _signature;

        /// <summary>
        /// Gets the value of variable.
        /// </summary>
        public string ValueVar => _valueVar;

        /// <summary>
        /// Gets a value indicating whether the variable is forced.
        /// </summary>
        public bool Forced => _forced;

        /// <summary>
        /// Gets the type of the variable.
        /// </summary>
        public string Type => _type;

        /// <summary>
        /// Gets the variable expression for export.
        /// </summary>
        public string ExpressionExport => _expressionExport;
    }
}
