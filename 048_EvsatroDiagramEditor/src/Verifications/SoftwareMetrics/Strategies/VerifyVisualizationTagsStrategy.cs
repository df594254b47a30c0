/*
 * Reports the number of variables used by visualizations against the OEM limit for the PLC.
 * GetUsedCount returns 0 when the application has no visual manager, when the manager is excluded
 * from the build, or when none of its built client visualizations is a target, web or
 * remote-target client. Otherwise it reads a used-variable count from a cache reached through
 * non-public reflection in the visual manager's assembly.
 */
using System;
using System.Linq;
using System.Reflection;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.LicenseManagement;
using CdsObjectsHelper.Objects;
using _3S.ElreVia.VisualObject;
using CommunityToolkit.Diagnostics;
using Evsatro.DiagramEditor.OemSettings;

using static Evsatro.DiagramEditor.AP;

namespace Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Strategies
{
    internal class VerifyVisualizationTagsStrategy : ISoftwareMetricVerificationStrategy
    {
        private readonly IFinder finder;
        private readonly IOemCommonFeatures oemCommonFeatures;

        public VerifyVisualizationTagsStrategy(
            IFinder finder,
            IOemCommonFeatures oemCommonFeatures)
        {
            Guard.IsNotNull(finder, nameof(finder));
            Guard.IsNotNull(oemCommonFeatures, nameof(oemCommonFeatures));

            this.finder = finder;
            this.oemCommonFeatures = oemCommonFeatures;
        }

        public string ErrorMessage => Strings.VerifyVisualizationTagsError;

        public string InfoMessage => Strings.VerifyVisualizationTagsInfo;

        public int GetMaxCount() => this.oemCommonFeatures.GetSoftwareMetricsMaxVisualizationTagsCount(this.finder.PlcDeviceIdentification);

        public int GetUsedCount()
        {
            IMetaObjectStub visualManagerStub = this.finder.GetApplicationChild<IVisualManagerObject>();
            if (visualManagerStub is null)
                return 0;

            bool isExcluded = Deps.LanguageModelMgr.IsExcludedFromBuild(visualManagerStub.ProjectHandle, visualManagerStub.ObjectGuid);

            // The helper returns true when no built target, web or remote-target client exists,
            // which yields 0 here.
            if (isExcluded || IsChildVisualizationUsedInInternalMode(visualManagerStub))
                return 0;

            var visualObjectEventWatcherType = visualManagerStub.ObjectType.Assembly.GetType("PELTELOR.ElreVia.VisualObject.VisualObjectEventWatcher", throwOnError: false);
            BindingFlags staticNonPublicBindingFlags = BindingFlags.Static | BindingFlags.NonPublic;
            // The static non-public method on the event-watcher type is found by name and by its
            // single IMetaObjectStub parameter; the type must exist in that assembly for the call
            // below to work.
            MethodInfo getVisualConstraintCheckerCacheMethodInfo = visualObjectEventWatcherType
                .GetMethod("GetVisualConstraintCheckerCache", staticNonPublicBindingFlags, null, new Type[] { typeof(IMetaObjectStub) }, null);
            object visualConstraintCheckerCache = getVisualConstraintCheckerCacheMethodInfo.Invoke(null, new object[] { visualManagerStub });
            var visualConstraintCheckerCacheType = visualConstraintCheckerCache.GetType();
            BindingFlags instanceNonPublicPublicBindingFlags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
            PropertyInfo usedVariablesCountCacheInfo = visualConstraintCheckerCacheType.GetProperty("UsedVariablesCount", instanceNonPublicPublicBindingFlags);

            // The property must hold a boxed ulong, and Convert.ToInt32 throws OverflowException
            // above int.MaxValue.
            return Convert.ToInt32((ulong)usedVariablesCountCacheInfo.GetValue(visualConstraintCheckerCache));
        }

        /// <summary>
        /// Only sub-objects that are visualization clients and are not excluded from the build are
        /// considered; the type-name check covers the remote-target client.
        /// </summary>
        private bool IsChildVisualizationUsedInInternalMode(IMetaObjectStub visualManagerStub) =>
            !visualManagerStub.SubObjectGuids
                .Select(subObjectGuid => Deps.ObjectMgr.GetMetaObjectStub(visualManagerStub.ProjectHandle, subObjectGuid))
                .Where(subObjectStub => typeof(IVisualizationClientObject).IsAssignableFrom(subObjectStub.ObjectType) && !Deps.LanguageModelMgr.IsExcludedFromBuild(subObjectStub.ProjectHandle, subObjectStub.ObjectGuid))
                .Any(subObjectStub => typeof(ITargetVisualizationObject).IsAssignableFrom(subObjectStub.ObjectType) || typeof(IWebVisualizationObject).IsAssignableFrom(subObjectStub.ObjectType) || subObjectStub.ObjectType.Name == "RemoteTargetVisualizationClientObject");
    }
}
