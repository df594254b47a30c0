/*
 * Fills the target wizard with models for the PLCs listed in the OEM wizard categories, plus a
 * redundant variant for CPUs that support redundancy. Initialize pairs each PLC with every PLC
 * device type and keeps each pair that has a newest device description. It then adds a model for
 * each one that passes the identifier gate. License checks never drop a model; they attach an
 * error text to it. AddRedundantNextoTarget adds the second model for device targets whose CPU
 * features include a redundancy flag.
 */
namespace Evsatro.DiagramEditor.Wizard.TargetModels;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CdsObjectsHelper.Devices.Services;
using CodeBase.Customization.Serializable;
using CommunityToolkit.Diagnostics;
using global::CodeObject;
using NextoSet;
using TargetWizard.TargetModels;
using Evsatro.DiagramEditor.Licensing;
using Evsatro.DiagramEditor.OemSettings;
using Evsatro.Devices;
using Evsatro.Utilities;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

[TypeGuid("{B98AB610-2129-419D-9745-82FE2F87A43D}")]
public class TargetModelInitializerForOemFile : ITargetWizardModelsInitializer
{
    private readonly IGetNewestDeviceDescription getNewestDeviceDescription;
    private readonly ILicenseFeatures licenseFeatures;
    private readonly INextoSet nextoSet;
    private readonly IOemCommonFeatures oemFeatures;

    public TargetModelInitializerForOemFile()
        : this(
            AP.Deps.GetNewestDeviceDescription,
            AP.Deps.LicenseFeatures,
            AP.NextoSystem,
            AP.Deps.OemFeatures)
    {
    }

    public TargetModelInitializerForOemFile(
        IGetNewestDeviceDescription getNewestDeviceDescription,
        ILicenseFeatures licenseFeatures,
        INextoSet nextoSet,
        IOemCommonFeatures oemFeatures)
    {
        Guard.IsNotNull(getNewestDeviceDescription, nameof(getNewestDeviceDescription));
        Guard.IsNotNull(licenseFeatures, nameof(licenseFeatures));
        Guard.IsNotNull(nextoSet, nameof(nextoSet));
        Guard.IsNotNull(oemFeatures, nameof(oemFeatures));

        this.getNewestDeviceDescription = getNewestDeviceDescription;
        this.licenseFeatures = licenseFeatures;
        this.nextoSet = nextoSet;
        this.oemFeatures = oemFeatures;
    }

    /// <summary>
    /// These series prefixes are matched against target names by GetDeviceSeries. None is a prefix
    /// of another, so at most one of them matches a given name.
    /// </summary>
    private static readonly List<string> NextoSeries = new(new[]
        { "HX", "NL", "NX", "XF", "XP", });

    public void Initialize(ITargetWizardModelsBuilder builder)
    {
        IDeviceLook targetLooks = this.nextoSet.Looks.Target;
        var targetTypes = DeviceCategories.PlcCategories;

        // The query is lazy: the description lookups run only while the foreach below enumerates
        // it. Each PLC is tried against every PLC device type, so a PLC yields one entry per type
        // that has a newest description, and none if no type has one. The category label is the
        // OEM string for the category name, or the raw name when there is none.
        var targetList = from category in CodeBase.Customization.Oem.Wizard.PLCCategories
            from subCategory in category.PLCSubCategories
            from plc in subCategory.PLCs
            from targetType in targetTypes
            let targetDevDescr = this.getNewestDeviceDescription.Execute(targetType, plc.Id)
            where targetDevDescr != null
            select new
            {
                name = plc.Name,
                shortName = plc.ShortName,
                detailedName = plc.DetailedName,
                category = this.oemFeatures.GetString(category.Name) ?? category.Name,
                targetDevDescr,
            };

        foreach (var target in targetList)
        {
            IDeviceDescription deviceDescription = target.targetDevDescr;
            IDeviceIdentification targetIdentification =
                deviceDescription.DeviceIdentification;
            string deviceDescriptionText = deviceDescription.DeviceInfo.Description;
            // This stays empty unless a license problem is found; AddModel receives it either way.
            string deviceError = string.Empty;

            bool isDevice =
                targetLooks.IsDevice(targetIdentification);

            bool deviceIsCompatibleToLicense =
                this.licenseFeatures.IsDeviceCompatibleToLicense(targetIdentification);

            // Only targets that the target look reports as devices are checked against the
            // license. The error text is formatted with the current operation mode.
            if (isDevice && !deviceIsCompatibleToLicense)
            {
                deviceError = string.Format(
                    CultureInfo.InvariantCulture,
                    StringsLocal.TargetModelInitializerForOemFile_UnavailableTarget,
                    this.licenseFeatures.OperationMode);
            }

            // Targets rejected here are left out of the wizard entirely, including their redundant
            // variant.
            if (IsDeviceAllowedByCheatCode(targetIdentification))
            {
                builder.AddModel(
                    target.name,
                    target.shortName,
                    target.detailedName,
                    targetIdentification,
                    deviceDescriptionText,
                    target.category,
                    deviceError,
                    GetDeviceSeries(target.name),
                    null);

                // The redundant variant is offered only for device targets.
                // AddRedundantNextoTarget still returns without adding anything when the CPU has
                // no redundancy feature.
                if (isDevice)
                {
                    AddRedundantNextoTarget(
                        builder,
                        target.name,
                        targetIdentification,
                        deviceDescriptionText,
                        target.category);
                }
            }
        }
    }

    /// <summary>
    /// Returns the series prefix that the name starts with, ignoring case, or an empty string if
    /// none matches. For example, "nx3010" gives "NX" and "ABC" gives "".
    /// </summary>
    private static string GetDeviceSeries(string name)
    {
        var series = string.Empty;
        foreach (var nextoSerie in NextoSeries)
        {
            if (name.StartsWith(nextoSerie, StringComparison.OrdinalIgnoreCase))
            {
                series = nextoSerie;
            }
        }

        return series;
    }

    /// <summary>
    /// Decide whether a device is allowed to be created.
    /// Some targets are only available in test builds or when enabled by a configuration option.
    /// </summary>
    private static bool IsDeviceAllowedByCheatCode(IDeviceIdentification identification)
    {
        // This identifier is allowed in builds whose stage is Test or earlier, or when its
        // configuration option is enabled.
        if (identification.Id == "160E A351")
        {
            return (Key.SoftwareInformation.CurrentVersion.Stage <= VersionStage.Test) ||
                   ConfigurationOptions.AllowCreateXP351Project.Value;
        }

        // This identifier depends only on its configuration option, whatever the build stage.
        if (identification.Id == "160E A110")
        {
            return ConfigurationOptions.AllowCreateNX5110Project.Value;
        }

        // Every other identifier is allowed.
        return true;
    }

    private void AddRedundantNextoTarget(
        ITargetWizardModelsBuilder builder,
        string targetName,
        IDeviceIdentification identification,
        string description,
        string category)
    {
        // Only the two redundancy flags are kept, so other CPU features neither enable the variant
        // nor travel in its user data.
        TargetCpuFeatures accumulatedCpuFeatures = this.nextoSet.Service.GetAccumulatedCpuFeatures(identification)
                                                   & (TargetCpuFeatures.Redundant
                                                      | TargetCpuFeatures.RuntimeRedundant);

        if (accumulatedCpuFeatures == TargetCpuFeatures.None)
        {
            return;
        }

        bool isRedundancyAllowed = this.licenseFeatures.IsRedundancyAllowed();

        // The redundant model reuses the target's identification, description and category. It
        // differs in its name (the target name plus the localized redundant suffix), its short and
        // detailed names, and the masked features passed as user data. Its error depends on
        // redundancy licensing instead of device compatibility.
        string name = targetName + " " + StringsLocal.TargetModelInitializerForOemFile_Redundant;
        object[] userData = { accumulatedCpuFeatures, };

        var deviceError = string.Empty;
        if (!isRedundancyAllowed)
        {
            deviceError = string.Format(
                CultureInfo.InvariantCulture,
                StringsLocal.TargetModelInitializerForOemFile_UnavailableTarget,
                this.licenseFeatures.OperationMode);
        }

        builder.AddModel(
            name,
            targetName,
            StringsLocal.TargetModelInitializerForOemFile_Redundant,
            identification,
            description,
            category,
            deviceError,
            GetDeviceSeries(targetName),
            userData);
    }
}
