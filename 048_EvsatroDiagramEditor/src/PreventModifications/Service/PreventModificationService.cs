/*
 * Registers which program objects the editor locks or hides, and re-registers them whenever a
 * project is created by the target wizard or updated. After all system instances exist,
 * OnAllSystemInstancesAvailable subscribes both events, and each event calls
 * SetPreventModificationObjects. That method adds two rules for POU objects, each with a
 * predicate, and then starts the prevention service. Both predicates first require that the stub's
 * owning PLC device counts as a device for the target; they then test the stub name against a
 * fixed set.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.POUObject;
using Evsatro.DiagramEditor;
using System;

namespace Evsatro.DiagramEditor.PreventModifications.Service
{
    [TypeGuid("B9025A07-868D-43E1-ABB5-017FD8050CEB")]
    [SystemInterface("Evsatro.DiagramEditor.PreventModifications.PreventModificationService")]
    internal class PreventModificationService : ISystemInstanceRequiresInitialization
    {
        public void OnAllSystemInstancesAvailable()
        {
            // Without behavioral hooks neither event is subscribed, so the rules are never
            // registered from here.
            if (AP.Deps.BehavioralHooks == null)
                return;
            AP.Deps.TargetWizardMonitor.WizardProjectCompleted += OnProjectCreated;
            AP.Deps.BehavioralHooks.ProjectUpdated += OnProjectUpdated;
        }

        /// <summary>
        /// Adds a Locked rule for the system POUs and a Hidden rule for the user POUs, then calls
        /// Start. Runs once per project-created or project-updated event.
        /// </summary>
        public void SetPreventModificationObjects()
        {
            AP.Deps.PreventObjectModification.Add(typeof(IPOUObject), global::Protocols.PreventModification.ModificationOption.Locked, FilterSystemPous);
            AP.Deps.PreventObjectModification.Add(typeof(IPOUObject), global::Protocols.PreventModification.ModificationOption.Hidden, FilterUserPous);
            AP.Deps.PreventObjectModification.Start();
        }

        /// <summary>
        /// Predicate function to lock the system POUs <c>MainPrg</c>,
        /// <c>AlarmPrg</c>, <c>EngineeringPrg</c> and <c>ProtPrg</c>.
        /// </summary>
        private bool FilterSystemPous(IMetaObjectStub stub)
        {
            // Objects whose PLC device is not recognized by the target are never locked, whatever
            // their name.
            if (!this.IsDevice(stub))
            {
                return false;
            }

            // The names are compared exactly, so case matters: "mainprg" does not match.
            switch (stub.Name)
            {
                case "MainPrg":
                case "AlarmPrg":
                case "EngineeringPrg":
                case "ProtPrg":
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Predicate function to hide the POUs <c>ActivePrg</c>,
        /// <c>NonSkippedPrg</c>, <c>NonSkippedProtPrg</c>,
        /// <c>StartPrg</c>, <c>UserPrg</c> and <c>UserProtPrg</c>.
        /// </summary>
        private bool FilterUserPous(IMetaObjectStub stub)
        {
            // The same device check as the lock rule applies, so these names are hidden only under
            // a recognized PLC device.
            if (!this.IsDevice(stub))
            {
                return false;
            }

            switch (stub.Name)
            {
                case "ActivePrg":
                case "NonSkippedPrg":
                case "NonSkippedProtPrg":
                case "StartPrg":
                case "UserPrg":
                case "UserProtPrg":
                    return true;
                default:
                    return false;
            }
        }

        private void OnProjectCreated(object sender, EventArgs e)
        {
            this.SetPreventModificationObjects();
        }

        private void OnProjectUpdated(object sender, IMetaObjectStub e)
        {
            this.SetPreventModificationObjects();
        }

        /// <summary>
        /// Resolves the PLC device stub that owns the given object through a finder built from that
        /// stub, then asks the target lookup whether that device reference is a device.
        /// </summary>
        private bool IsDevice(IMetaObjectStub stub)
        {
            var deviceRef = AP.Deps.FinderFactory.CreateFrom(stub).PlcDeviceStub;
            return AP.NextoSystem.Looks.Target.IsDevice(deviceRef);
        }
    }
}
