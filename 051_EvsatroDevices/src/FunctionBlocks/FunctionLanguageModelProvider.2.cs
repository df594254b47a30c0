/*
 * Builds a hidden Structured Text function, FunctionFBInt, for an application. When a boolean
 * parameter on the CPU device is true, its body holds one `__vfInit()` call for each function
 * block instance that is reachable through the application's declarations.
 * GetStructuredLanguageModel parses the declaration and body into a POU and wraps it in a language
 * model owned by the application and its device. GetLanguageModel puts the same body into a
 * localized text template instead. Both take the body from VerifyAndCreateFBsInstancesInVFInitFB,
 * which gets the precompile signatures and hands them to a recursive walk that builds the call
 * paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Globalization;
using System.Text;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.Srv;

#pragma warning disable SA1600 // Elements must be documented
#pragma warning disable SA1515 // Single-line comment must be preceded by blank line
namespace Evsatro.Devices.FunctionBlocks
{
    /// <summary>
    /// LanguageModel for the initialization of the FunctionBlocks
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "TODO: Fix and remove thiw when possible")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
    public class FunctionLanguageModelProvider : IStructuredLanguageModelProvider
    {
        /// <summary>
        /// Identifies the project whose CPU device and object tree are looked up.
        /// </summary>
        private readonly int _projectHandle;
        /// <summary>
        /// The application whose precompile context is scanned and which owns the generated model.
        /// </summary>
        private readonly Guid _applicationGuid;

        public FunctionLanguageModelProvider(int projectHandle, Guid applicationGuid)
        {
            this._projectHandle = projectHandle;
            this._applicationGuid = applicationGuid;
        }

        /// <summary>
        /// Fixed object id given to the generated POU, so it is the same on every build.
        /// </summary>
        private static readonly Guid ObjectGuid = new Guid("{4AB0AE7A-AB51-467F-80D5-70CAE4301F1D}");

        #region // Application Text

        /// <summary>
        /// Declaration snippet for the hidden function; it must name the same POU that is created
        /// in GetStructuredLanguageModel.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly string FUN_DECL = 
        @"
{attribute 'hide'}
FUNCTION FunctionFBInt : INT";
        #endregion

        #region // Application functions

        /// <summary>
        /// Generate the language model of the initialitation of the FunctionBlocks
        /// </summary>
        /// <param name="lmbuilder">The model builder</param>
        /// <returns>The <see cref="ILanguageModel"/> of the FunctionBlocks</returns>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder)
        {
            // Only builders that implement ILanguageModelBuilder5 can create and parse POUs here;
            // with any other builder no model is produced and null is returned.
            ILanguageModelBuilder5 builder = lmbuilder as ILanguageModelBuilder5;
            if (builder == null)
            {
                return null;
            }

            ILMPOU pou = builder.CreatePou("FunctionFBInt", FunctionLanguageModelProvider.ObjectGuid);

            // Function definition
            pou.Interface = builder.ParseInterfaceSnippet(FunctionLanguageModelProvider.FUN_DECL, false);

            // Check if FB init search needs to happen
            IDeviceObject device = CoDeSysDeviceHelper.GetCpuDevice(this._projectHandle);
            // Reads parameter 2231369743 from connector 1 of the CPU device. If it is absent or
            // not true, the POU gets an interface but no body.
            IParameter vFInitParam = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(2231369743L, (device.Connectors as IConnectorCollection2).GetById(1));
            if (vFInitParam != null)
            {
                // The parameter is on only when its text equals "True", ignoring case.
                if (vFInitParam.Value.Equals(true.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
                {
                    // Function body
                    string bodyST = this.VerifyAndCreateFBsInstancesInVFInitFB();
                    if (!string.IsNullOrEmpty(bodyST))
                    {
                        // Normalizes the generated calls: it splits them on newlines, trims each
                        // line, drops blank ones and sorts them. For example, "b.x.__vfInit();\n
                        // a.y.__vfInit();\n" becomes "a.y.__vfInit();\nb.x.__vfInit();". Sorting
                        // reorders the calls alphabetically, and duplicate lines are kept.
                        var b = bodyST.Split('\n').Select(line => new { line, lineTrim = line.Trim() }).Where(a => !string.IsNullOrEmpty(a.lineTrim)).OrderBy(a => a.lineTrim).Select(a => a.lineTrim);
                        bodyST = string.Join("\n", b);
                    }

                    pou.Body = (ISequenceStatement)builder.ParseSTSnippet(bodyST, true);
                }
            }

            // Create language model
            Guid projectGuid = SystemInstances.ObjectMgr.GetMetaObjectStub(this._projectHandle, this._applicationGuid).ParentObjectGuid;
            // Goes two levels up the object tree from the application. The parent's parent becomes
            // the device id that owns the model.
            Guid deviceGuid = SystemInstances.ObjectMgr.GetMetaObjectStub(this._projectHandle, projectGuid).ParentObjectGuid;
            ILanguageModel model = builder.CreateLanguageModel(this._applicationGuid, deviceGuid, Guid.Empty, string.Empty);
            model.AddPou(pou);

            return model;
        }

        public string GetLanguageModel()
        {
            // Placeholder body, used when the parameter is missing or not true.
            string bodyST = "//empty";
            IDeviceObject device = CoDeSysDeviceHelper.GetCpuDevice(this._projectHandle);
            IParameter vFInitParam = ParameterHelper.GetConnectorParameter(2231369743L, (device.Connectors as IConnectorCollection2).GetById(1));
            if (vFInitParam != null)
            {
                if (vFInitParam.Value.Equals(true.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
                {
                    // Function body
                    bodyST = this.VerifyAndCreateFBsInstancesInVFInitFB();
                }
            }

            // The resource string is a format template that receives the body as argument {0}.
            return string.Format(Resources.Strings.FunctionBlockMethodsInitialization_FunctionFBIntText, bodyST);
        }
        #endregion

        #region // FB methods init

        /// <summary>
        /// Verifies and creates FB's instances
        /// </summary>
        /// <returns>System.String.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1612:ElementParameterDocumentationMustMatchElementParameters", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1615:ElementReturnValueMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        private string VerifyAndCreateFBsInstancesInVFInitFB()
        {
            // Create All Text for VDFInit FB
            var preCompileCtx = SystemInstances.LanguageModelMgr.GetPrecompileContext(this._applicationGuid);

            // The function block names are sorted because GetFullPathOfFBsInstances looks types up
            // in this list with BinarySearch, which needs sorted input.
            List<string> funcBlocksList = preCompileCtx.AllSignatures.Where(sign => sign.POUType == Operator.FunctionBlock).OrderBy(sign => sign.Name).Select(sign => sign.Name).ToList();

            StringBuilder textPaths = new StringBuilder();

            // The walk starts with every signature as both the set to scan and the lookup set,
            // with an empty path prefix and no top-level parent.
            textPaths = GetFullPathOfFBsInstances(preCompileCtx.AllSignatures, preCompileCtx.AllSignatures, textPaths, funcBlocksList, string.Empty, null);

            return textPaths.ToString();
        }

        /// <summary>
        /// Gets the full path of FB's instances.
        /// </summary>
        /// <param name="signatures">The signatures.</param>
        /// <param name="allSigns">All signs.</param>
        /// <param name="textPaths">The text paths.</param>
        /// <param name="funcBlocksList">The function blocks list.</param>
        /// <param name="completeParentPath">The complete parent path.</param>
        /// <param name="firstParent">The first parent.</param>
        /// <returns>StringBuilder.</returns>
        private static StringBuilder GetFullPathOfFBsInstances(ISignature[] signatures, ISignature[] allSigns, StringBuilder textPaths, List<string> funcBlocksList, string completeParentPath, ISignature firstParent)
        {
            // Appends one `path.instance.__vfInit();` line for each function block variable found.
            // It then recurses into every DUT-typed variable to find instances nested in
            // structures, and returns the same builder it was given.
            foreach (ISignature declObj in signatures)
            {
                // The two global lists named here are left out, compared without regard to case.
                if (!declObj.OrgName.ToUpperInvariant().Equals("GvlVFInit".ToUpperInvariant()) && !declObj.OrgName.ToUpperInvariant().Equals("Callback_vfInit_GVL".ToUpperInvariant()))
                {
                    // The lookup key is the variable's type name in upper case, so a variable
                    // matches only if that exact text is in the sorted function block list.
                    foreach (string nameDUTsVariablesOrderByType in declObj.All.Where(nameVars => funcBlocksList.BinarySearch(nameVars.Type.ToString().ToUpperInvariant()) >= 0).OrderBy(nameVars => nameVars.OrgName).Select(nameVars => nameVars.OrgName).ToList())
                    {
                        // At top level, lines are written only for signatures that are neither
                        // interfaces nor function blocks. For example, a list Gvl with variable
                        // fb1 gives "Gvl.fb1.__vfInit();".
                        if (firstParent == null)
                        {
                            if (!declObj.POUType.Equals(Operator.Interface))
                            {
                                if (!declObj.POUType.Equals(Operator.FunctionBlock))
                                {
                                    textPaths.Append(((completeParentPath.Equals(string.Empty)) ? (declObj.OrgName + ".") : (completeParentPath)) + nameDUTsVariablesOrderByType + ".__vfInit();\n");
                                }
                            }
                        }
                        else
                        {
                            // Inside a nested DUT, the type check uses the top-level owner
                            // instead. Instances inside structures are therefore written only when
                            // the outermost declaration is not an interface or function block.
                            if (!firstParent.POUType.Equals(Operator.Interface))
                            {
                                if (!firstParent.POUType.Equals(Operator.FunctionBlock))
                                {
                                    textPaths.Append(((completeParentPath.Equals(string.Empty)) ? (firstParent.OrgName + ".") : (completeParentPath)) + nameDUTsVariablesOrderByType + ".__vfInit();\n");
                                }
                            }
                        }
                    }

                    // Each DUT-typed variable leads to the signatures whose Name equals its
                    // upper-cased type name. The path grows by one segment: Gvl with variable st
                    // of a struct that holds fbA gives "Gvl.st.fbA.__vfInit();".
                    foreach (var variablesDUTs in declObj.All.Where(nameVars => nameVars.Type.Class.Equals(TypeClass.DutType)).OrderBy(nameVars => nameVars.OrgName).ToList())
                    {
                        var typeName = variablesDUTs.Type.ToString().ToUpperInvariant();
                        textPaths = GetFullPathOfFBsInstances(allSigns.Where(nameUserDefs => nameUserDefs.Name.Equals(typeName)).OrderBy(nameUserDefs => nameUserDefs.OrgName).ToList().ToArray(), allSigns, textPaths, funcBlocksList, completeParentPath.Equals(string.Empty) ? (declObj.OrgName + "." + variablesDUTs.OrgName + ".") : completeParentPath + variablesDUTs.OrgName + ".", (firstParent == null) ? declObj : firstParent);
                    }

                    // Cleared after each signature, so the next signature in this loop starts with
                    // an empty prefix and no parent.
                    completeParentPath = string.Empty;
                    firstParent = null;
                }
            }

            // This is the builder that was passed in, with lines appended in place; callers
            // reassign it only for clarity.
            return textPaths;
        }
        #endregion
    }
}
