/*
 * Checks, just before each compile, whether the primary project's target device supports
 * visualization, and adds error messages for objects that conflict with the answer. The
 * constructor waits until all system instances exist before subscribing to the compile event. On
 * each compile, the object stubs of the primary project are loaded once and shared by two checks.
 * Visualization objects are reported when the target lacks support, and HMI visualization objects
 * are reported when it has it. Both checks read the same flag, so at most one of them reports
 * during a given compile.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.TargetSettings;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.VisualObject;
using CodeBase;
using CodeBase.Extensions;
using CodeBase.Messages;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Evsatro.Resources;
using IDeviceRepository = _3S.ElreVia.Core.Device.IDeviceRepository;
using Strings = Evsatro.Resources.Strings;

namespace Evsatro.DiagramEditor.Visualization
{
    /// <summary> Plug-in to verify that the controller supports visualization. If not, the compilation is stopped. </summary>
    [TypeGuid("41045677-6174-4c10-93bb-926dd426e85f")]
    [SystemInterfaceAttribute("Evsatro.DiagramEditor.Visualization.VisuProjectVerifier")]
    public class VisuProjectVerifier
    {
        /// <summary> Class constructor. </summary>
        public VisuProjectVerifier()
        {
            ComponentManager.Singleton.AllSystemInstancesCreated += OnAllSystemInstancesCreated;
        }

        [Obsolete("MULTI-TARGET.")]
        public static bool IsVisualizationEnabled(int projectHandle)
        {
            // Builds a fresh TargetInfo on every call, so the result reflects the device and
            // settings at the moment of the call.
            TargetInfo targetInfo = new TargetInfo(projectHandle);

            return targetInfo.IsVisualizationEnabled;
        }

        /// <summary> Verify visu objects are supported. </summary>
        [Obsolete("MULTI-TARGET.")]
        private static void VerifyTargetSupportVisu(TargetInfo targetInfo, IEnumerable<IMetaObjectStub> allObjectsStubs)
        {
            // When the target lacks visualization, each object implementing IVisualObject or
            // IVisualManagerObject gets one error message with identical text, tied to its project
            // handle and object GUID.
            if (!targetInfo.IsVisualizationEnabled)
            {
                // Either empty or the target name prefixed with one space, for example "X" gives "
                // X". It is passed as argument 0 of the resource format string.
                string cpuName = string.IsNullOrWhiteSpace(targetInfo.TargetName) ? string.Empty : " " + targetInfo.TargetName;

                // add all visu objects as errors in compile result
                CompilationMessageStore.AddMessages(allObjectsStubs

                // targetInfo.targetName is the CPU name

                // select visu objects
                    .Select(stub => new { stub, isVisualObj = typeof(IVisualObject).IsAssignableFrom(stub.ObjectType) })
                    .Select(a => new { a.stub, a.isVisualObj, isVisualMgr = typeof(IVisualManagerObject).IsAssignableFrom(a.stub.ObjectType) })
                    .Where(a => a.isVisualObj || a.isVisualMgr)
                    .Select(a => a.stub)

                    .Select(visuStub => new { visuStub, messageText = string.Format(CultureInfo.InvariantCulture, Strings.VisuProjectVerifier_VisuObjectNotSupported, cpuName) })

                    .Select(a => new Message(a.visuStub.ProjectHandle, a.visuStub.ObjectGuid, a.messageText, Severity.Error, false, -1, 0, 0)));
            }
        }

        /// <summary> Report HMI visu objects as not supported when visualization is enabled. </summary>
        [Obsolete("MULTI-TARGET.")]
        private static void VerifyHmiVisuObject(bool isVisualizationEnabled, IEnumerable<IMetaObjectStub> allObjectsStubs)
        {
            // Each object implementing IHMIVisualizationObject gets one error, only when the
            // target does support visualization.
            if (isVisualizationEnabled)
            {
                CompilationMessageStore.AddMessages(allObjectsStubs
                    .Where(stub => typeof(IHMIVisualizationObject).IsAssignableFrom(stub.ObjectType))
                    .Select(hmiStub => new { hmiStub, messageText = Strings.VisuProjectVerifier_HmiVisuObjectNotSupported })
                    .Select(a => new Message(a.hmiStub.ProjectHandle, a.hmiStub.ObjectGuid, a.messageText, Severity.Error, false, -1, 0, 0)));
            }
        }

        private void OnAllSystemInstancesCreated(object sender, EventArgs e)
        {
            // Subscribing here rather than in the constructor defers use of the event manager
            // until every system instance exists.
            AP.Deps.EventMgr.BeforeCompile += OnBeforeCompile;
        }

        private void OnBeforeCompile(object sender, _3S.ElreVia.Core.LanguageModel.CompileEventArgs e)
        {
            VisuVerifierBeforeCompile();
        }

        /// <summary> A compile of the current application is about to start. </summary>
        [Obsolete("MULTI-TARGET.")]
        public static void VisuVerifierBeforeCompile()
        {
            // Only the primary project is checked; other open projects are not inspected.
            int projectHandle = AP.Deps.Engine.Projects.PrimaryProject.Handle;

            // The stubs are collected into a list once, so both checks enumerate the same snapshot
            // instead of querying the object manager twice.
            List<IMetaObjectStub> allObjectsStubs = AP.Deps.ObjectMgr.GetAllObjects(projectHandle)
                .Select(objectGuid => new { objectGuid, stub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid) })
                .Select(a => a.stub)
                .ToList();

            TargetInfo targetInfo = new TargetInfo(projectHandle);

            VerifyTargetSupportVisu(targetInfo, allObjectsStubs);

            VerifyHmiVisuObject(targetInfo.IsVisualizationEnabled, allObjectsStubs);
        }

        /// <summary>
        /// Gathers, once per construction, the target device stub, its display name and whether
        /// visualization is enabled.
        /// </summary>
        private class TargetInfo
        {
            /// <summary> Ctor. </summary>
            [Obsolete("MULTI-TARGET.")]
            public TargetInfo(int projectHandle)
            {
                // get target device
                IMetaObjectStub targetDeviceStub = AP.Deps.ObjectMgr.GetTargetDeviceStub(projectHandle);

                // get target device identification
                IDeviceIdentification targetDeviceSelection = GetDeviceIdentification(targetDeviceStub);

                // scope get target settings
                ITargetSettings targetSettings = AP.Deps.TargetSettingsManager.Settings.GetTargetSettingsById(targetDeviceSelection);

                // scope get device description
                var deviceRepository = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>();
                IDeviceDescription deviceDescription = deviceRepository.GetDevice(targetDeviceSelection);

                // scope check visualization settings
                TargetDeviceStub = targetDeviceStub;
                // An unknown device yields an empty name, so the error text then carries no CPU
                // name.
                TargetName = deviceDescription != null ? deviceDescription.DeviceInfo.Name : string.Empty;
                IsVisualizationEnabled = GetVisualizationEnable(targetDeviceStub, targetSettings);
            }

            public string TargetName { get; private set; }

            public IMetaObjectStub TargetDeviceStub { get; private set; }

            public bool IsVisualizationEnabled { get; private set; }

            private static bool GetVisualizationEnable(IMetaObjectStub targetDeviceStub, ITargetSettings targetSettings)
            {
                // A project without a target device counts as visualization-enabled, so its
                // visualization objects raise no error but its HMI objects do.
                if (targetDeviceStub == null)
                {
                    return true;
                }

                if (targetSettings != null)
                {
                    // Missing keys default to false, and either support flag is enough; for
                    // example, web false and target true gives true.
                    bool webVisualization = targetSettings.GetBoolValue("visualization\\targetsupport\\webvisualization", false);
                    bool targetVisualization = targetSettings.GetBoolValue("visualization\\targetsupport\\targetvisualization", false);
                    return webVisualization || targetVisualization;
                }

                // A device whose target settings cannot be found counts as not supporting
                // visualization.
                return false;
            }

            [Obsolete("MULTI-TARGET.")]
            private static IDeviceIdentification GetDeviceIdentification(IMetaObjectStub targetDeviceStub)
            {
                if (targetDeviceStub != null)
                {
                    // Takes the identification of the first property implementing IDeviceProperty;
                    // the result is null when there is none.
                    return targetDeviceStub.Properties
                        .Select(property => new { property, deviceProperty = property as IDeviceProperty })
                        .Where(a => a.deviceProperty != null)
                        .Select(a => a.deviceProperty.DeviceIdentification)
                        .FirstOrDefault();
                }

                return null;
            }
        }
    }
}
