/*
 * Reports the communication-tag count against the OEM limit for the PLC. The count starts from the
 * size that a licensed software-metric provider gives for the PLC device. For every symbol
 * configuration object under the application, it then adds the result of that object's statistics
 * collector, which is reached through reflection into the assembly that defines the symbol
 * configuration type.
 */
using System;
using System.Reflection;
using CdsObjectsHelper.Objects;
using CodeObject;
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.LicenseManagement;
using _3S.ElreVia.SymbolConfigObject;
using Evsatro.DiagramEditor.OemSettings;

using static Evsatro.DiagramEditor.AP;

namespace Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Strategies
{
    internal class VerifyComunicationTagsStrategy : ISoftwareMetricVerificationStrategy
    {
        private readonly IFinder finder;
        private readonly IOemCommonFeatures oemCommonFeatures;

        public VerifyComunicationTagsStrategy(
            IFinder finder,
            IOemCommonFeatures oemCommonFeatures)
        {
            Guard.IsNotNull(finder, nameof(finder));
            Guard.IsNotNull(oemCommonFeatures, nameof(oemCommonFeatures));

            this.finder = finder;
            this.oemCommonFeatures = oemCommonFeatures;
        }

        public string ErrorMessage => Strings.VerifyComunicationTagsError;

        public string InfoMessage => Strings.VerifyComunicationTagsInfo;

        public int GetMaxCount() => this.oemCommonFeatures.GetSoftwareMetricsMaxCommunicationTagsCount(this.finder.PlcDeviceIdentification);

        public int GetUsedCount()
        {
            ObjectRef deviceRef = this.finder.PlcDeviceRef;

            ILicensedSoftwareMetricProvider provider = Deps.CreateLicensedSoftwareMetricProvider();
            provider.Initialize(deviceRef.ProjectHandle, deviceRef.ObjectGuid);
            // This is the base count before any symbol configuration is added; an application with
            // none returns this value unchanged.
            int usedSize = (int)provider.Size;

            foreach (IMetaObjectStub symbol in this.finder.GetApplicationChildren<ISymbolConfigObject>())
            {
                ISymbolConfigObject cObject = symbol.To<ISymbolConfigObject>();
                ICompileContext context = Deps.LanguageModelMgr.GetCompileContext(this.finder.ApplicationRef.ObjectGuid);

                Assembly symbolAssembly = symbol.ObjectType.Assembly;
                // Both types are looked up by full name, ignoring case, in the assembly that
                // defines the stub's object type, and they must exist there with the constructors
                // used below.
                Type symbolConfigCompiledDataModelType = symbolAssembly.GetType("_3S.CoDeSys.SymbolConfigObject.NewCodeGen.SymbolConfigCompiledDataModel", throwOnError: false, ignoreCase: true);
                Type symbolConfigStatisticsCollectorType = symbolAssembly.GetType("_3S.CoDeSys.SymbolConfigObject.NewCodeGen.SymbolConfigStatisticsCollector", throwOnError: false, ignoreCase: true);
                BindingFlags instanceNonPublicBindingFlags = BindingFlags.Instance | BindingFlags.NonPublic;

                // The data model is built from the configuration object, the application's compile
                // context, a null and false, matching a public constructor of that shape.
                object symbolConfigCompiledDataModel = Activator.CreateInstance(symbolConfigCompiledDataModelType, new object[] { cObject, context, null, false });
                // The collector's constructor is non-public, hence the binding flags; it takes the
                // object, an empty string and the data model just built.
                object statisticsCollector = Activator.CreateInstance(
                    symbolConfigStatisticsCollectorType,
                    instanceNonPublicBindingFlags,
                    null,
                    new object[] { cObject, string.Empty, symbolConfigCompiledDataModel },
                    null);
                const bool withAllSymbolPrefix = false;
                MethodInfo collectStatisticsMethodInfo = symbolConfigStatisticsCollectorType.GetMethod(
                    "CollectStatistics",
                    instanceNonPublicBindingFlags,
                    null,
                    new Type[] { typeof(bool) },
                    null);
                // CollectStatistics is called with false for its single bool argument and must
                // return a boxed int, which is added to the running total.
                usedSize += (int)collectStatisticsMethodInfo.Invoke(statisticsCollector, new object[] { withAllSymbolPrefix });
            }

            return usedSize;
        }
    }
}
