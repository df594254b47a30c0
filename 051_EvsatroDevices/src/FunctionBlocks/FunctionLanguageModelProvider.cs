/*
 * Builds a hidden ST function FunctionFBInt whose body calls __vfInit() on function-block
 * instances found inside signatures that are neither programs nor function blocks. Both
 * GetStructuredLanguageModel and GetLanguageModel read a connector parameter of the project's CPU
 * device and generate the calls only when its value is "True", ignoring case. The call text comes
 * from VerifyAndCreateFBsInstancesInVFInitFB. That method collects the sorted function-block names
 * from the application's precompile context and hands them to the recursive
 * GetFullPathOfFBsInstances, which writes one dotted call per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;

namespace Evsatro.Devices.FunctionBlocks
{
    public class FunctionLanguageModelProvider : IStructuredLanguageModelProvider
    {
        /// <summary>
        /// Fixed object GUID given to the generated POU, so it gets the same identity on every
        /// build.
        /// </summary>
        private static readonly Guid ObjectGuid = new Guid("{4AB0AE7A-AB51-467F-80D5-70CAE4301F1D}");

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "TODO: Fix and remove this when possible.")]
        private const string FUN_DECL = "\r\n{attribute 'hide'}\r\nFUNCTION FunctionFBInt : INT";

        private readonly int _projectHandle;
        private readonly Guid _applicationGuid;

        public FunctionLanguageModelProvider(int projectHandle, Guid applicationGuid)
        {
            _projectHandle = projectHandle;
            _applicationGuid = applicationGuid;
        }

        public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder)
        {
            // Builders older than ILanguageModelBuilder5 cannot create the POU, so no model is
            // returned for them.
            if (!(lmbuilder is ILanguageModelBuilder5 modelBuilder))
                return null;

            var pouPATION = modelBuilder.CreatePou("FunctionFBInt", ObjectGuid);

            pouPATION.Interface = modelBuilder.ParseInterfaceSnippet(FUN_DECL, false);

            var cpu = CoDeSysDeviceHelper.GetCpuDevice(_projectHandle);

            // Reads the parameter from the CPU connector with id 1. If the parameter is absent or
            // not "True", the POU keeps only its interface and gets no body.
            var parameter = ParameterHelper.GetConnectorParameter(2231369743L, (cpu.Connectors as IConnectorCollection2).GetById(1));

            if (parameter != null)
            {
                if (parameter.Value.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase))
                {
                    var parent = VerifyAndCreateFBsInstancesInVFInitFB();

                    if (!string.IsNullOrEmpty(parent))
                    {
                        // Trims each generated line, drops blank ones and sorts them, so the body
                        // comes out in the same order for the same set of instances. For example,
                        // "B.x.__vfInit();\n\nA.y.__vfInit();\n" becomes
                        // "A.y.__vfInit();\nB.x.__vfInit();".
                        var result = from c in parent.Split('\n')
                                     let lineTrim = c.Trim()
                                     where !string.IsNullOrEmpty(lineTrim)
                                     orderby lineTrim
                                     select lineTrim;

                        parent = string.Join("\n", result);
                    }
                    pouPATION.Body = (ISequenceStatement)modelBuilder.ParseSTSnippet(parent, true);
                }
            }

            // Walks two levels up the object tree from the application, and the resulting
            // grandparent GUID becomes the model's parent.
            var applicationProjectParent = AP.ObjectMgr.GetMetaObjectStub(_projectHandle, _applicationGuid).ParentObjectGuid;
            var projectParent = AP.ObjectMgr.GetMetaObjectStub(_projectHandle, applicationProjectParent).ParentObjectGuid;

            var model = modelBuilder.CreateLanguageModel(_applicationGuid, projectParent, Guid.Empty, string.Empty);

            model.AddPou(pouPATION);

            return model;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        public string GetLanguageModel()
        {
            // Placeholder content used when generation is switched off. Unlike the structured
            // form, generated text is inserted here without trimming or sorting.
            var content = "//empty";

            var cpu = CoDeSysDeviceHelper.GetCpuDevice(_projectHandle);

            var parameter = ParameterHelper.GetConnectorParameter(2231369743L, (cpu.Connectors as IConnectorCollection2).GetById(1));

            if (parameter != null)
            {
                if (parameter.Value.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase))
                {
                    content = VerifyAndCreateFBsInstancesInVFInitFB();
                }
            }

            // The content is inserted into a resource text template that supplies the surrounding
            // function source.
            return string.Format(Strings.FunctionBlockMethodsInitialization_FunctionFBIntText, content);
        }

        private string VerifyAndCreateFBsInstancesInVFInitFB()
        {
            var projectCompile = AP.LanguageModelMgr.GetPrecompileContext(_applicationGuid);
            // Keeps only the names of function-block signatures, sorted so
            // GetFullPathOfFBsInstances can use BinarySearch on them.
            var functionBlocks = projectCompile.AllSignatures
                .Where(sign => sign.POUType == Operator.FunctionBlock)
                .OrderBy(sign => sign.Name)
                .Select(sign => sign.Name)
                .ToList();

            var textPaths = new StringBuilder();
            // Starts at the top level with every signature, an empty path prefix and no root
            // signature.
            textPaths = GetFullPathOfFBsInstances(projectCompile.AllSignatures, projectCompile.AllSignatures, textPaths, functionBlocks, string.Empty, null);
            return textPaths.ToString();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "TODO: Fix and remove thiw when possible")]
        private static StringBuilder GetFullPathOfFBsInstances(ISignature[] signatures, ISignature[] allSigns, StringBuilder textPaths, List<string> funcBlocksList, string completeParentPath, ISignature firstParent)
        {
            foreach (var sign in signatures)
            {
                if (!sign.OrgName.ToUpperInvariant().Equals("GvlVFInit".ToUpperInvariant()) && !sign.OrgName.ToUpperInvariant().Equals("Callback_vfInit_GVL".ToUpperInvariant()))
                {
                    // A variable counts as a function-block instance when its upper-cased type
                    // name is found in the sorted list as stored. The matching instances are
                    // ordered by original name.
                    var variablesFBs = (from nameVars in sign.All
                                        where funcBlocksList.BinarySearch(nameVars.Type.ToString().ToUpperInvariant()) >= 0
                                        orderby nameVars.OrgName
                                        select nameVars.OrgName).ToList();

                    foreach (var nameVars in variablesFBs)
                    {
                        // At the top level the current signature is the root. Deeper down, the
                        // root passed in decides both the skip test and the fallback prefix.
                        if (firstParent == null)
                        {
                            // Calls are emitted only under a root that is neither a program nor a
                            // function block. Such roots are still searched, but nothing below
                            // them is written.
                            if (!sign.POUType.Equals(Operator.Program))
                            {
                                if (!sign.POUType.Equals(Operator.FunctionBlock))
                                {
                                    // Without an inherited prefix, the path starts with the
                                    // signature's own name. For example, instance fb1 in MyGvl
                                    // gives "MyGvl.fb1.__vfInit();\n".
                                    textPaths.Append((string.IsNullOrEmpty(completeParentPath) ? sign.OrgName + "." : completeParentPath) + nameVars + ".__vfInit();" + "\n");
                                }                                
                            }
                        }
                        else
                        {
                            if (!firstParent.POUType.Equals(Operator.Program))
                            {
                                if (!firstParent.POUType.Equals(Operator.FunctionBlock))
                                {
                                    textPaths.Append((string.IsNullOrEmpty(completeParentPath) ? firstParent.OrgName + "." : completeParentPath) + nameVars + ".__vfInit();" + "\n");
                                }
                            }
                        }
                    }

                    // Each user-defined variable leads into the signatures whose Name equals its
                    // upper-cased type name. The prefix grows by the variable's name, so member
                    // inner of struct s in MyGvl yields "MyGvl.s.inner.__vfInit();".
                    foreach (var variablesStructs in sign.All.Where(nameVars => nameVars.Type.Class.Equals(TypeClass.Userdef)).OrderBy(nameVars => nameVars.OrgName).ToList())
                    {
                        var typeName = variablesStructs.Type.ToString().ToUpperInvariant();
                        textPaths = GetFullPathOfFBsInstances(allSigns.Where(nameUserDefs =>
                            nameUserDefs.Name.Equals(typeName)).OrderBy(nameUserDefs => nameUserDefs.OrgName).ToArray(), allSigns, textPaths, funcBlocksList,
                            string.IsNullOrEmpty(completeParentPath) ? sign.OrgName + "." + variablesStructs.OrgName + "." : completeParentPath + variablesStructs.OrgName + ".", firstParent == null ? sign : firstParent);
                    }

                    completeParentPath = string.Empty;
                    firstParent = null;

                }
            }

            return textPaths;
        }
    }
}
