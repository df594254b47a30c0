/*
 * Maintains the generated special-variables global variable list under the SystemGVLs folder, in a
 * standard and a redundant form. Each form is managed by its own lazily created object service,
 * which creates the object, updates it by attribute mark and blocks modification. Update and
 * UpdateMainTaskInterval each build a short-lived private instance bound to a PLC device stub. The
 * standard content is a product format string filled with the main task interval, while the
 * redundant content is fixed. IsSpecialVarsGvl lets callers recognize either generated GVL.
 */
using _3S.ElreVia;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.TaskConfig;
using CodeBase.Extensions;
using CodeBase.Guids;
using CodeObject;
using Protocols.PreventModification;
using System;
using System.Globalization;
using Evsatro.Utilities;
using static Protocols.PreventModification.ModificationOption;
using static Protocols.PreventModification.ObjectType;
using static Evsatro.Utilities.ProductInformationInfo;

namespace Evsatro.DiagramEditor.Specials.SpecialVariables
{
    public class SpecialVariablesGvl : AbstractSpecialVariablesObject
    {
        [Obsolete("Legacy code. It was kept only to allow opening of old projects.")]
        public static readonly Guid SpecialVariablesGvlGuid = new Guid("23D87E5E-B4C2-4ED9-A926-1ED3D1ECFB66");
        [Obsolete("Legacy code. It was kept only to allow opening of old projects.")]
        public static readonly Guid SpecialVariablesGvlCpuRedundancyGuid = new Guid("F07145CB-35FE-4278-8CEB-C38AD7667003");
        private const string SystemGvlsFolderName = "SystemGVLs";
        private const string SpecialVarsGvlTag = "#SpecialVars_Gvl";
        private const string SpecialVariablesGvlName = "Special_Variables";
        private const string SpecialVarsRedundantGvlTag = "#SpecialVars_Gvl_Redundant";
        private const string SpecialVariablesRedundantGvlName = "Special_Variables_Redundant";
        /// <summary>
        /// Created on first access, not at type load. The Guid is rebuilt from its own string form,
        /// which gives the same value.
        /// </summary>
        private static readonly Lazy<IObjectService> LazyObjectService = new Lazy<IObjectService>(() => AP.Deps.PreventObjectModification.CreateObjectService(new Guid(SpecialVariablesGvlGuid.ToString()), SpecialVarsGvlTag, SpecialVariablesGvlName, SystemGvlsFolderName, CreateObjectFile | UpdateObjectByAttributeMark | BlockObjectModification, Gvl));
        private static readonly Lazy<IObjectService> LazyRedundantObjectService = new Lazy<IObjectService>(() => AP.Deps.PreventObjectModification.CreateObjectService(new Guid(SpecialVariablesGvlCpuRedundancyGuid.ToString()), SpecialVarsRedundantGvlTag, SpecialVariablesRedundantGvlName, SystemGvlsFolderName, CreateObjectFile | UpdateObjectByAttributeMark | BlockObjectModification, Gvl));
        /// <summary>
        /// Reading this array forces creation of both services.
        /// </summary>
        private static readonly Lazy<IObjectService[]> LazyObjectServices = new Lazy<IObjectService[]>(() => new[]
            {
                ObjectService,
                RedundantObjectService
            });

        public static IObjectService ObjectService => LazyObjectService.Value;
        public static IObjectService RedundantObjectService => LazyRedundantObjectService.Value;

        private SpecialVariablesGvl(IMetaObjectStub plcDeviceStub) : base(plcDeviceStub)
        {
        }

        protected override void UpdateNonRedundantSpecialVars()
        {
            // Default kept when the PLC has no task named MainTask.
            uint interval = 20000;
            var mainTask = Finder.GetTaskFrom(PlcDeviceStub, "MainTask").To<ITaskObject>();
            if (mainTask != null)
            {
                // Throws when the interval text is not an unsigned integer. With unit "ms" the
                // value is multiplied by 1000, so an interval of "10" ms becomes 10000; any other
                // unit keeps the parsed value unchanged.
                interval = uint.Parse(mainTask.Interval, CultureInfo.InvariantCulture);
                interval = mainTask.IntervalUnit == "ms" ? interval * 1000 : interval;
            }
            // The interval fills the placeholder in the product's GVL template, formatted
            // invariantly.
            var specialVarsInitializationValue = string.Format(CultureInfo.InvariantCulture, ProductInformationInfo.SpecialVariablesGvl, interval);
            UpdateSpecialVariablesGvl(ObjectService, false, specialVarsInitializationValue);
        }

        protected override void UpdateRedundantSpecialVars()
        {
            // The redundant content is fixed and does not depend on the task interval.
            UpdateSpecialVariablesGvl(RedundantObjectService, true, SpecialVariablesGvlCpuRedundancy);
        }

        private void UpdateSpecialVariablesGvl(IObjectService objectService, bool subsequentAttrib, string interfaceContent)
        {
            // No implementation text is passed for a GVL. The callback reads the object first and
            // fetches it with the true argument only when AddAttributeSubsequent differs, so an
            // object that already matches is left alone.
            objectService.UpdateObjectFromPlc(PlcDeviceStub, interfaceContent, null, editor =>
            {
                var mainFile = editor.GetObject<IGVLObject4>();
                if (mainFile.AddAttributeSubsequent != subsequentAttrib)
                {
                    editor.GetObject<IGVLObject4>(true).AddAttributeSubsequent = subsequentAttrib;
                }
            });
        }

        public static void Update(IMetaObjectStub plcDeviceStub, bool isRedundant)
        {
            new SpecialVariablesGvl(plcDeviceStub).UpdateSpecialVariables(isRedundant);
        }

        /// <summary>
        /// Delegates to the base IsSpecialVars with the GVL type, both generated names and both
        /// services.
        /// </summary>
        public static bool IsSpecialVarsGvl(IMetaObjectStub stub) => IsSpecialVars<IGVLObject>(stub,
            SpecialVariablesGvlName, SpecialVariablesRedundantGvlName, LazyObjectServices.Value);

        /// <summary>
        /// Rewrites only the standard GVL so it picks up the current main task interval. It does
        /// nothing for PLCs without special-variable support and leaves the redundant GVL
        /// untouched.
        /// </summary>
        public static void UpdateMainTaskInterval(IMetaObjectStub plcDeviceStub)
        {
            var specialVariables = new SpecialVariablesGvl(plcDeviceStub);
            if (!specialVariables.IsSupportSpecialVariables)
            {
                return;
            }
            specialVariables.UpdateNonRedundantSpecialVars();
        }
    }
}
