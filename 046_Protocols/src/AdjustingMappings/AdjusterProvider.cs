/*
 * Builds the language model for one device: a global variable list holding an array of mapping
 * settings and a function that loops over that array. Both names carry the device guid.
 * GetStructuredLanguageModel adds them only when there are initializations and the precompile
 * context has no global variable list with that name yet. The ST text is assembled line by line by
 * the iterator and StringBuilder helpers and then parsed by the builder. The guids for both
 * fragments come from the dictionary passed in.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using CodeBase;

namespace Protocols.AdjustingMappings
{
    internal sealed class AdjusterProvider : IStructuredLanguageModelProvider
    {
        private readonly string suffixName;
        private readonly IMetaObjectStub plcDeviceStub;
        private readonly Guid applicationGuid;
        private readonly IMetaObjectStub stub;
        private readonly IMappingAdjustArgs mappingAdjustArgs;
        private readonly Dictionary<Operator, Guid> languageModelGuids;

        public AdjusterProvider(IMetaObjectStub plcDeviceStub, Guid applicationGuid, IMetaObjectStub stub, IMappingAdjustArgs mappingAdjustArgs, Dictionary<Operator, Guid> languageModelGuids)
        {
            this.plcDeviceStub = plcDeviceStub;
            this.applicationGuid = applicationGuid;
            this.stub = stub;
            this.mappingAdjustArgs = mappingAdjustArgs;
            this.languageModelGuids = languageModelGuids;
            // Hyphens are not valid in IEC identifiers, so "0f8fad5b-d9cb-469f-a165-70867728950e"
            // becomes "0f8fad5b_d9cb_469f_a165_70867728950e". This gives names such as
            // GVL_MAP_0f8fad5b_d9cb_469f_a165_70867728950e.
            this.suffixName = this.stub.ObjectGuid.ToString("D", CultureInfo.InvariantCulture).Replace('-', '_');
        }

        public string GetLanguageModel()
        {
            // Only the structured form is produced.
            throw new NotSupportedException();
        }

        public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder)
        {
            // A builder that does not implement ILanguageModelBuilder5 becomes null, so the
            // overload below returns null.
            return GetStructuredLanguageModel(lmbuilder as ILanguageModelBuilder5);
        }

        public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder5 lmbuilder)
        {
            if (lmbuilder == null)
            {
                return null;
            }

            var deviceGuid = plcDeviceStub.ObjectGuid;
            var isGvlNameMissing = true;
            // The model is created before the checks and returned even when nothing is added to
            // it.
            var lmModel = lmbuilder.CreateLanguageModel(applicationGuid, deviceGuid, stub.ObjectGuid, string.Empty);

            var plcGvlName = GetGvlName();
            var precompileContext = GetPrecompileContext();
            foreach (var gvlSignature in precompileContext.GVLSignatures)
            {
                // The name is compared ignoring case. When a matching list already exists, no list
                // and no function are added.
                if (gvlSignature.Name.Equals(plcGvlName, StringComparison.CurrentCultureIgnoreCase))
                {
                    isGvlNameMissing = false;
                    break;
                }
            }

            // With no initializations there would be an empty array to declare and loop over, so
            // nothing is generated.
            if (mappingAdjustArgs.MappingInitializations.Length != 0 && isGvlNameMissing)
            {
                lmModel.AddGlobalVariableList(CreateGvl(lmbuilder));
                lmModel.AddPou(CreatePou(lmbuilder));
            }
            return lmModel;
        }

        private static readonly string AttributeCallAfterOnlineChangeSlot = CodeBuilder.Attribute("call_after_online_change_slot", 790);
        private static readonly string AttributePou = CodeBuilder.AttributePou(CompiledPOUFlags.CompiledPOUFlag_hideall);
        private static readonly string AttributeSignature = CodeBuilder.AttributeSignature(SignatureFlag.SignatureFlag_pou_internal);
        private static readonly string AttributeGlobalInit = CodeBuilder.Attribute("global_init_slot", 500001);
        private static readonly string AttributeCallAfterGlobalInit = CodeBuilder.Attribute("call_after_global_init_slot", 100000);

        #region Compile

        /// <summary>
        /// Yields the declaration lines of the global variable list in order. The global init slot
        /// attribute is added only with the InitAtStart option. The variable block is one string
        /// that can span several lines.
        /// </summary>
        private IEnumerable<string> GVarLinesInterface()
        {
            yield return CodeBuilder.AttributeQualifiedOnly;
            yield return CodeBuilder.AttributeLinkalways;
            yield return AttributeSignature;

            if (mappingAdjustArgs.Options.HasFlag(AdjustingOptions.InitAtStart))
            {
                yield return AttributeGlobalInit;
            }

            yield return "VAR_GLOBAL";
            yield return CodeBuilder.AttributeInitOnOnlChange;
            yield return GetGvlVariables();
            yield return "END_VAR";
        }
        #endregion
        #region Compile

        /// <summary>
        /// Yields the function header. It declares the INT loop counter named count, which
        /// GetPouImplementationContent indexes with. The CallAfterGlobalInit option adds one more
        /// attribute.
        /// </summary>
        private IEnumerable<string> ForLoopLinesInterface(string pouName)
        {
            yield return AttributeCallAfterOnlineChangeSlot;
            yield return CodeBuilder.AttributeLinkalways;
            yield return AttributeSignature;
            yield return AttributePou;

            if (mappingAdjustArgs.Options.HasFlag(AdjustingOptions.CallAfterGlobalInit))
            {
                yield return AttributeCallAfterGlobalInit;
            }

            yield return "FUNCTION " + pouName;
            yield return "VAR";
            yield return "count : INT;";
            yield return "END_VAR";
        }

        #endregion

        #region Compile

        private string GetGvlVariables()
        {
            var builderGvl = new StringBuilder();
            var mappings = mappingAdjustArgs.MappingInitializations;
            if (mappings.Length != 0)
            {
                var mapping = string.Join(",\n", mappings);
                // Three initializations give "ARRAY [0..2]", followed by the three initializers
                // joined by a comma and a newline.
                AppendLine(builderGvl, "MAP : ARRAY [0..{0}] OF IoDrvPelritoModbus.SYMBOLIC_MAPPING_SETTINGS := [", mappings.Length - 1);
                AppendLine(builderGvl, mapping);
                AppendLine(builderGvl, "];");
            }

            return builderGvl.ToString();
        }

        private string GetPouImplementationContent()
        {
            var builderImp = new StringBuilder();
            var mapping = GetGvlName() + ".MAP[count]";
            var mappings = mappingAdjustArgs.MappingInitializations;
            if (mappings.Length != 0)
            {
                // The loop bound is the array's upper bound, so three initializations give "FOR
                // count := 0 TO 2 BY 1 DO".
                AppendLine(builderImp, "FOR count := 0 TO {0} BY 1 DO", mappings.Length - 1);
                // The mapping expression "GVL_MAP_<suffix>.MAP[count]" is inserted into the
                // adjuster's template. The result is passed as an argument, not as the format, so
                // braces in it are not read as placeholders.
                AppendLine(builderImp, "{0}", mappingAdjustArgs.GetMappingArguments(mapping));
                AppendLine(builderImp, "END_FOR");
            }
            return builderImp.ToString();
        }
        private static void AppendLine(StringBuilder builder, string format, params object[] args)
        {
            builder.AppendFormat(CultureInfo.InvariantCulture, format, args);
            // A bare "\n" keeps the generated text the same on every platform.
            builder.Append("\n");
        }

        private string GetGvlName()
        {
            return "GVL_MAP_" + suffixName;
        }

        private IPreCompileContext12 GetPrecompileContext()
        {
            // The result is null when the context does not implement IPreCompileContext12.
            return AP.Deps.LanguageModelMgr.GetPrecompileContext(applicationGuid) as IPreCompileContext12;
        }

        private ILMPOU CreatePou(ILanguageModelBuilder5 lmbuilder)
        {
            var pouName = "MAP_" + suffixName;
            var intf = CodeBuilder.JoinLines(ForLoopLinesInterface(pouName));
            var impl = GetPouImplementationContent();

            // Both fragment keys must be in the dictionary; AdjusterMonitor always supplies both.
            var pou = lmbuilder.CreatePou(pouName, languageModelGuids[Operator.FunctionDeclarationVariableMapperFragment]);
            pou.Interface = lmbuilder.ParseInterfaceSnippet(intf, false);
            pou.Body = lmbuilder.ParseSTSnippet(impl, false);
            return pou;
        }

        private ILMGlobVarlist CreateGvl(ILanguageModelBuilder5 lmbuilder)
        {
            var intf = CodeBuilder.JoinLines(GVarLinesInterface());
            var gvl = lmbuilder.CreateGlobVarlist(GetGvlName(), languageModelGuids[Operator.GlobalVariableListMapperFragment]);
            gvl.Interface = lmbuilder.ParseInterfaceSnippet(intf, false);

            return gvl;
        }
        #endregion
    }
}
