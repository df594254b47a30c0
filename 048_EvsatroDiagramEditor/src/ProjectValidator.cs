/*
 * Checks whether a project may be used with the running product and whether it should be updated,
 * reporting through message boxes. It first rejects projects whose profile name does not match a
 * product family allowed for the running product. It then builds an update prompt from the name
 * and version of the software that last saved the project and from the controller's support
 * status. Choosing update sets the static NeedUpdate flag and switches version compatibility to
 * no-updates mode, while declining can save the project during archive extraction.
 */
namespace Evsatro.DiagramEditor
{
    using _3S.ElreVia.DeviceObject;
    using CodeObject;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Device;
    using Evsatro.Devices;
    using System;
    using System.Globalization;
    using System.Linq;

    using Evsatro.Resources;
    using Evsatro.Utilities;
    using static System.StringComparer;

    internal static class ProjectValidator
    {
        /// <summary>
        /// Set only when update is chosen, and never cleared in this class.
        /// </summary>
        public static bool NeedUpdate { get; set; }

        public static bool IsValidProject(IProject project)
        {
            #region Local methods

            // A case-insensitive prefix match, so "ABC Pro 2" matches "abc".
            bool IsKnownProduct(string input, string value) => input.StartsWith(value, StringComparison.OrdinalIgnoreCase);

            string GetInvariantFormat(string stringToFormat, string[] args) =>
                String.Format(CultureInfo.CurrentCulture, stringToFormat, args);

            #endregion

            var strcmp = OrdinalIgnoreCase;
            // Verification is skipped only when the do-not-verify option is on and the assembly
            // stage is not "3"; at stage "3" it always runs.
            bool needToVerifyProduct = !(ConfigurationOptions.NotVerifyProductAndVersion.Value && AssembliesCommonInfo.AssemblyStage != "3");
            // A project with no active application is accepted without any checks.
            bool isEmptyProject = project.ActiveApplication == Guid.Empty;

            if (!needToVerifyProduct || isEmptyProject)
            {
                return true;
            }

            project.GetProfile(out Profile _, out string projectProfileName);

            // Each known running product name accepts only its listed profile prefixes, and the
            // third one also accepts its own prefix when the profile does not start with the
            // second extended name. Any other running product name fails every branch and is
            // rejected.
            if (!(strcmp.Equals(ProductOEMCustomization.Name, "FENRATRA Tools") &&
                  (IsKnownProduct(projectProfileName, "FENRATRA Tools") || IsKnownProduct(projectProfileName, "Codesys")) ||
                 strcmp.Equals(ProductOEMCustomization.Name, "MasterTool IEC XE") &&
                  (IsKnownProduct(projectProfileName, "MasterTool IEC XE") || IsKnownProduct(projectProfileName, "MasterTool Xtorm")) ||
                 strcmp.Equals(ProductOEMCustomization.Name, "Mastertool X") &&
                  (IsKnownProduct(projectProfileName, "MasterTool IEC XE") || IsKnownProduct(projectProfileName, "MasterTool Xtorm") ||
                   IsKnownProduct(projectProfileName, "Mastertool X") && !IsKnownProduct(projectProfileName, "MasterTool Xtorm"))))
            {
                string msgForbidden = GetInvariantFormat(Strings.BehavioralHooks_DifferentProduct, new string[] { projectProfileName });
                AP.MessageService.Error(msgForbidden);
                return false;
            }

            // An empty options array means no prompt is needed.
            var updateOptions = GetUpdateOptions(out string updateMsg);

            if (updateOptions.Length > 0)
            {
                if (IsSimulationModeFrom(project))
                {
                    AP.MessageService.Error(Strings.ProjectValidator_SavedInSimulationMode);
                    // In simulation mode an error is shown, but the project is still accepted
                    // without asking.
                    return true;
                }

                if (AP.Deps.GenericMessageBox.ShowQuestion(updateMsg, updateOptions) == Strings.BehavioralHooks_Update)
                {
                    NeedUpdate = true;
                    global::CodeBase.VersionCompatibilityManager.SetNoUpdatesMode();
                }
                else
                {
                    // When update is declined, the project is saved only while archive extraction
                    // is running and saving is allowed.
                    if (AP.Deps.CommandMonitor.IsExtractArchiveExecuting && CoDeSysDeviceHelper.CanSaveProject)
                    {
                        project.Save();
                    }
                }
            }

            return true;

            #region Local methods

            string[] GetUpdateOptions(out string updateMsg)
            {
                // The returned array sets the prompt buttons: cancel and update, cancel alone, or
                // none.
                string[] None = [];
                string[] updateOnly = [Strings.BehavioralHooks_Cancel];
                string[] bothOptions = [Strings.BehavioralHooks_Cancel, Strings.BehavioralHooks_Update];

                var storage = AP.Deps.StorageFormat;
                var lastSoftwareVersion = storage.GetSoftwareNameWhereLastSaved(project);
                Version lastVersion = storage.GetSoftwareVersionWhereLastSaved(project);
                string lastStage = AP.Deps.GetMastertoolStageFromFile.Execute(lastVersion);
                var lastSoftware = $"{lastSoftwareVersion} {lastStage}";
                var currentSoftware = ProductOEMCustomization.Name;
                Version currentVersion = Key.SoftwareInformation.CurrentVersion.Version;
                string currentStage = Key.SoftwareInformation.CurrentVersion.StaggedLongVersion;
                var currentSoftwareWithStage = currentSoftware + " " + currentStage;
                string companyName = GetCompanyNameFromProductName();
                // Product names that start with a particular prefix are shortened to that prefix
                // in the messages.
                var currentSoftwareIdentifierForMessage = IsKnownProduct(currentSoftware, "Mastertool") ? "Mastertool" : currentSoftware;

                // No saved version means the project comes from an older product, so both options
                // are offered.
                if (lastVersion == null)
                {
                    updateMsg = GetInvariantFormat(Strings.ProjectValidator_OldProduct, new[] { currentSoftwareIdentifierForMessage, currentSoftwareWithStage });
                    return bothOptions;
                }

                var cpu = AP.Deps.FinderFactory.CreateFromActiveApplication().PlcDeviceStub;

                // For an unsupported controller, update is offered only if the target filter lists
                // at least one replacement for the current identification and redundancy;
                // otherwise only cancel is offered.
                if (AP.Deps.LicenseFeatures.IsDeviceUnsupported(cpu))
                {
                    var device = cpu.To<IDeviceObject>();
                    var name = device.DeviceInfo.Name;
                    IDeviceIdentification currentIdentification = device.DeviceIdentification;
                    var redundancy = AP.Deps.RedundancyHelper.IsRedundantFrom(cpu);
                    var canUpgrade = AP.Deps.TargetUpdateFilter.FilterTargets(currentIdentification, redundancy).Any();
                    var msg = canUpgrade
                        ? StringsLocal.ProjectValidator_OldProjectWithUnsupportedControllerAndUpdate
                        : StringsLocal.ProjectValidator_OldProjectWithUnsupportedControllerAndNoUpdate;
                    updateMsg = GetInvariantFormat(msg, new[] { name, lastSoftware, companyName, currentSoftwareWithStage, currentSoftwareIdentifierForMessage });

                    return canUpgrade ? bothOptions : updateOnly;
                }

                // Checks run in this order: unsupported controller, different product name
                // ignoring case, then older version. Saved with 1.2 and running 1.3 offers update,
                // while an equal or newer saved version gives no prompt.
                if (!strcmp.Equals(lastSoftwareVersion, currentSoftware))
                {
                    updateMsg = GetInvariantFormat(StringsLocal.ProjectValidator_OldProjectDifferentProduct,
                        new[] { lastSoftwareVersion, lastSoftware, companyName, currentSoftwareWithStage });
                    return bothOptions;
                }

                if (lastVersion < currentVersion)
                {
                    updateMsg = GetInvariantFormat(Strings.ProjectValidator_OldVersionProduct, new[] { currentSoftware, lastStage, companyName, currentStage });
                    return bothOptions;
                }

                updateMsg = string.Empty;
                return None;
            }

            bool IsSimulationModeFrom(IProject project)
            {
                return CoDeSysDeviceHelper.IsSimulationModeFrom(Finder.GetActiveApplication(project));
            }

            string GetCompanyNameFromProductName()
            {
                // The company name is chosen from the running product name, with one fixed name
                // for every other product.
                return strcmp.Equals(ProductOEMCustomization.Name, "FENRATRA Tools") ? "Weldera Electronics" : "Veltebex";
            }

            #endregion
        }
    }
}
