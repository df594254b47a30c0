/*
 * Maintains the generated special-variables program under the SystemPOUs folder, in a standard and
 * a redundant form. Each form has a lazily created object service that creates the object, updates
 * it by attribute mark and blocks modification. Unlike the GVL, both forms take fixed interface
 * and implementation text from the product information, and no task settings are read. Update
 * builds a short-lived instance for a PLC stub and passes the redundancy flag to the base class.
 * IsSpecialVarsPou recognizes either generated program.
 */
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.POUObject;
using CodeBase.Extensions;
using Protocols.PreventModification;
using System;
using static Protocols.PreventModification.ModificationOption;
using static Protocols.PreventModification.ObjectType;
using static Evsatro.Utilities.ProductInformationInfo;

namespace Evsatro.DiagramEditor.Specials.SpecialVariables
{
    public class SpecialVariablesPou : AbstractSpecialVariablesObject
    {
        [Obsolete("Legacy code. It was kept only to allow opening of old projects.")]
        private static readonly Guid SpecialVariablesPouGuid = new Guid("CC5CD125-2F89-40F7-B519-3618DBD866ED");
        [Obsolete("Legacy code. It was kept only to allow opening of old projects.")]
        private static readonly Guid SpecialVariablesPouCpuRedundancyGuid = new Guid("4AF25513-8CF2-48C7-97C4-B3B57BA0F01A");
        private const string SystemPousFolderName = "SystemPOUs";
        private const string SpecialVarsPouTag = "#SpecialVars_Pou";
        private const string SpecialVarsRedundantPouTag = "#SpecialVars_Pou_Redundant";
        private const string SpecialVariablesPrg = "SpecialVariablesPrg";
        private const string SpecialVariablesRedundantPrg = "SpecialVariablesRedundantPrg";
        /// <summary>
        /// Built on first access and typed as a program object. The Guid is rebuilt from its own
        /// string form, which gives the same value.
        /// </summary>
        private static readonly Lazy<IObjectService> LazyObjectService = new Lazy<IObjectService>(() => AP.Deps.PreventObjectModification.CreateObjectService(new Guid(SpecialVariablesPouGuid.ToString()), SpecialVarsPouTag, SpecialVariablesPrg, SystemPousFolderName, CreateObjectFile | UpdateObjectByAttributeMark | BlockObjectModification, Program));
        private static readonly Lazy<IObjectService> LazyRedundantObjectService = new Lazy<IObjectService>(() => AP.Deps.PreventObjectModification.CreateObjectService(new Guid(SpecialVariablesPouCpuRedundancyGuid.ToString()), SpecialVarsRedundantPouTag, SpecialVariablesRedundantPrg, SystemPousFolderName, CreateObjectFile | UpdateObjectByAttributeMark | BlockObjectModification, Program));
        /// <summary>
        /// Evaluating this array creates both services if they do not exist yet.
        /// </summary>
        private static readonly Lazy<IObjectService[]> LazyObjectServices = new Lazy<IObjectService[]>(() => new[]
           {
                ObjectPouService,
                RedundantObjectService
           });

        public static IObjectService ObjectPouService => LazyObjectService.Value;
        public static IObjectService RedundantObjectService => LazyRedundantObjectService.Value;


        private SpecialVariablesPou(IMetaObjectStub plcDeviceStub) : base(plcDeviceStub)
        {
        }

        protected override void UpdateNonRedundantSpecialVars()
        {
            // The standard program is written with the subsequent attribute off.
            UpdateSpecialVariablesPou(ObjectPouService, false,
                        SpecialVariablesPrgInterface, SpecialVariablesPrgImplementation);
        }

        protected override void UpdateRedundantSpecialVars()
        {

            // The redundant program is written with the subsequent attribute on and uses its own
            // interface and implementation text.
            UpdateSpecialVariablesPou(RedundantObjectService, true,
                        SpecialVariablesPrgInterfaceCpuRedundancy, SpecialVariablesPrgImplementationCpuRedundancy);
        }

        private void UpdateSpecialVariablesPou(IObjectService objectService, bool subsequentAttrib, string interfaceContent
            , string implementationContent)
        {
            // Both interface and implementation are supplied, unlike the GVL, which has no body.
            // The callback writes AddAttributeSubsequent only when it differs and fetches the
            // object with the true argument only in that case.
            objectService.UpdateObjectFromPlc(PlcDeviceStub, interfaceContent, implementationContent, editor =>
            {
                var mainFile = editor.GetObject<IPOUObject2>();
                if (mainFile.AddAttributeSubsequent != subsequentAttrib)
                {
                    editor.GetObject<IPOUObject2>(true).AddAttributeSubsequent = subsequentAttrib;
                }
            });
        }

        /// <summary>
        /// The instance lives for this one call and only carries the PLC stub into the base class.
        /// </summary>
        public static void Update(IMetaObjectStub plcDeviceStub, bool isRedundant)
        {
            new SpecialVariablesPou(plcDeviceStub).UpdateSpecialVariables(isRedundant);
        }

        /// <summary>
        /// Delegates to the base IsSpecialVars with the POU type, both program names and both
        /// services.
        /// </summary>
        public static bool IsSpecialVarsPou(IMetaObjectStub stub) => IsSpecialVars<IPOUObject>(stub,
            SpecialVariablesPrg, SpecialVariablesRedundantPrg, LazyObjectServices.Value);
    }

}
