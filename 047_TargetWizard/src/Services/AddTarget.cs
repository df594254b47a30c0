/*
 * Adds a target device to an open project from wizard XML and then runs all wizard handlers for
 * it, as one compound undo action. The device is created from the Target element alone or, when
 * Target carries a Model attribute, with the device identification of the target model of that
 * name, built from all registered initializers. Handlers run in a scope referenced to the new
 * target, after the wizard XML is handed to that scope's XML provider. Monitoring is set up before
 * the device is added, then completed and cleared afterwards, even on failure.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using CodeObject;

using CommunityToolkit.Diagnostics;

using DependencyInjection.Services;

using TargetWizard.TargetModels;

using Utility.Xml;
using Utility.Xml.Exceptions;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace TargetWizard.Services
{
    [TypeGuid("{34545880-C2C1-4BD4-B3F2-33DAAA6F275F}")]
    class AddTarget : IAddTarget
    {
        private readonly IAddDevice addDevice;
        private readonly IObjectManager objectManager;
        private readonly IRunReferencedScope runReferencedScope;
        private readonly ITargetWizardXmlMonitorSetting targetWizardXmlMonitorSetting;
        /// <summary>
        /// Called anew each time a model name must be resolved, so the models are rebuilt on every
        /// lookup.
        /// </summary>
        private readonly System.Func<IEnumerable<ITargetWizardModelsInitializer>> getInitializers;

        public AddTarget()
            : this(new AddDevice(), AP.Deps.ObjectMgr, AP.Deps.RunReferencedScope, AP.Deps.TargetWizardXmlMonitorSetting, AP.Deps.TryCreateTargetWizardModelsInitializers)
        { }

        public AddTarget(IAddDevice addDevice, IObjectManager objectManager, IRunReferencedScope runReferencedScope, ITargetWizardXmlMonitorSetting targetWizardXmlMonitorSetting, System.Func<IEnumerable<ITargetWizardModelsInitializer>> getInitializers)
        {
            Guard.IsNotNull(addDevice);
            Guard.IsNotNull(objectManager);
            Guard.IsNotNull(runReferencedScope);
            Guard.IsNotNull(targetWizardXmlMonitorSetting);
            Guard.IsNotNull(getInitializers);

            this.addDevice = addDevice;
            this.objectManager = objectManager;
            this.runReferencedScope = runReferencedScope;
            this.targetWizardXmlMonitorSetting = targetWizardXmlMonitorSetting;
            this.getInitializers = getInitializers;
        }


        public ObjectRef Execute(int projectHandle, XDocument wizardXmlDoc)
        {
            Guard.IsGreaterThanOrEqualTo(projectHandle, 0);
            Guard.IsNotNull(wizardXmlDoc);

            var undoMgr = objectManager.GetUndoManager(projectHandle);
            try
            {
                // Groups the device creation and all handler changes into one undo step, closed in
                // the finally block.
                undoMgr.BeginCompoundAction("TargetWizard");

                XElement wizardXml = wizardXmlDoc.Root;
                XElement targetXml = XmlReader.GetElement(wizardXml, "Target");
                targetWizardXmlMonitorSetting.Setup(wizardXml);
                IDeviceIdentification deviceIdentification = GetDeviceIdentificationByModel(wizardXml);
                // A null identification means no Model attribute was given, so the device is
                // defined by the Target XML alone.
                ObjectRef targetIdent = deviceIdentification is null ? addDevice.Execute((projectHandle, System.Guid.Empty), targetXml) 
                    : addDevice.Execute((projectHandle, System.Guid.Empty), targetXml, deviceIdentification);
                runReferencedScope.Execute(targetIdent, (serviceRepository) =>
                {
                    var xmlCapsule = serviceRepository.GetService<ITargetWizardXmlProvider>();
                    // Assigned before any handler runs; handlers then run in the order of the
                    // array the scope returns.
                    xmlCapsule.WizardXml = wizardXml;

                    var handlers = serviceRepository.GetService<ITargetWizardHandler[]>();
                    foreach (var handler in handlers)
                        handler.Execute();
                });

                return targetIdent;
            }
            finally
            {
                // Runs on success and failure alike: completion is signalled before the monitor
                // setting is cleared, and the undo action is closed last.
                targetWizardXmlMonitorSetting.SendWizardProjectCompleted(projectHandle);
                targetWizardXmlMonitorSetting.Clear();
                undoMgr.EndCompoundAction();
            }
        }


        private IReadOnlyList<ITargetModel> BuildTargetModels()
        {
            var models = new List<ITargetModel>();
            var builder = new TargetWizardModelsBuilder(models);

            foreach (var initializer in getInitializers())
                initializer.Initialize(builder);

            return models;
        }

        private IDeviceIdentification GetDeviceIdentificationByModel(XElement wizardXml)
        {
            var requestedModelName = XmlReader.GetAttributeStringByXPath(wizardXml, "/Wizard/Target/@Model", defaultValue: null);
            if (string.IsNullOrWhiteSpace(requestedModelName))
                return null;

            // Example: Model="Demo" matches only a model named exactly Demo, case included; no
            // match throws UnexpectedValueException, which CreateProject records as an error
            // message.
            return ResolveModelByName(BuildTargetModels(), requestedModelName).DeviceIdentification;
        }

        private static ITargetModel ResolveModelByName(IReadOnlyList<ITargetModel> models, string requestedModelName) =>
            models?.FirstOrDefault(m => string.Equals(m.Name, requestedModelName, System.StringComparison.Ordinal))
            ?? throw new UnexpectedValueException();
    
    }
}
