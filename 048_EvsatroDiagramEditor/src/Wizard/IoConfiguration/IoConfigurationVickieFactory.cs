/*
 * Builds an I/O configuration target for a CPU family from OEM settings. Each module family key is
 * read under "Wizard/IoModules/<key>". Its "Name" setting gives the localized family name, and its
 * "Modules" setting gives the module names. Each module name is resolved to a device through
 * DeviceBuilder and turned into an I/O module model with a localized label. The target matches
 * every CPU in DeviceBuilder's collection whose Family equals the given GUID.
 */
using System;
using System.Linq;
using _3S.ElreVia.Core.Components;
using CommunityToolkit.Diagnostics;
using Evsatro.Devices;
using static Evsatro.DiagramEditor.AP;

namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    [TypeGuid("{260b71ec-0419-4c70-90f7-c0820e817ab8}")]
    public class IoConfigurationVickieFactory : IIoConfigurationVickieFactory
    {
        private const string KeyBase = "Wizard/IoModules";

        public IIoConfigurationTarget CreateIoConfigurationTarget(Guid targetFamily, params string[] moduleFamilyKeys)
        {
            // An empty GUID is rejected, so a target always names a concrete family.
            Guard.IsTrue(targetFamily != Guid.Empty, nameof(targetFamily));
            Guard.IsNotNull(moduleFamilyKeys, nameof(moduleFamilyKeys));

            // Deferred LINQ, so families are built only when the sequence is enumerated.
            var ioModuleFamilies = moduleFamilyKeys.Select(CreateIoConfigurationModuleFamily);

            // Collects the TargetId of every CPU whose Family equals targetFamily. If none match,
            // the resulting target matches no device.
            return new IoConfigurationTarget(
                DeviceBuilder.CpusCollection.Where(cpubase => cpubase.Family == targetFamily).Select(cpubase => cpubase.TargetId),
                ioModuleFamilies);
        }

        private IIoConfigurationModuleFamily CreateIoConfigurationModuleFamily(string moduleFamilyKey)
        {
            var familyName = GetModuleFamilyName(moduleFamilyKey);
            // A module name with no device found makes DeviceBuilder's result null, so such
            // entries are skipped before DeviceId is read.
            var ioModules = GetModuleNames(moduleFamilyKey)
                .Select(moduleName => new { moduleName, moduleBase = DeviceBuilder.GetDeviceByName(moduleName) })
                .Where(a => a.moduleBase != null)
                .Select(a => new { a.moduleName, a.moduleBase.DeviceId })
                .Select(a => new { a.DeviceId, text = GetModuleDisplayText(a.moduleName) })
                .Select(a => Deps.IoModuleModelFactory.Create(a.DeviceId, a.text));

            // The module query is also deferred; the factory from Deps receives it unevaluated.
            return Deps.IoConfigurationFactory.CreateIoConfigurationModuleFamily(familyName, ioModules);
        }

        private static string GetModuleFamilyName(string moduleFamilyKey)
        {
            return Deps.OEMSettingsMgr.GetLocalizableDefaultValue<string>(GetOemKey(moduleFamilyKey, "Name"));
        }

        private static string[] GetModuleNames(string moduleFamilyKey)
        {
            return Deps.OEMSettingsMgr.GetDefaultValue<string[]>(GetOemKey(moduleFamilyKey, "Modules"));
        }

        private static string GetModuleDisplayText(string moduleName)
        {
            // The label key is a fixed prefix plus the module name; for module "M" it is
            // "Wizard/Strings/LabelM".
            return Deps.OEMSettingsMgr.GetLocalizableDefaultValue<string>("Wizard/Strings/Label" + moduleName);
        }

        private static string GetOemKey(string moduleFamilyKey, string settingName)
        {
            // For key "F" and setting "Name" the result is "Wizard/IoModules/F/Name".
            return KeyBase + "/" + moduleFamilyKey + "/" + settingName;
        }
    }
}
