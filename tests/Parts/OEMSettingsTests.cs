/*
 * Checks the settings manager: that it is one shared instance, and that it holds the defaults
 * supplied by its loaders, both the test loader in this file and the settings files.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using DependencyInjection.Services;
using OEMSettings;
using Xunit;

namespace Tests.Parts
{
    public class OEMSettingsTests
    {
        [Fact]
        public void TheManagerIsASingletonServiceWithTheLoadersDefaults()
        {
            // Resolving the manager inside a run scope returns the same object as the platform's
            // Get, so the manager is not scoped.
            var manager = CorePlatform.Get<IRunScope>().Execute(services => services.GetService<IOEMSettingsManager>());

            Assert.Same(CorePlatform.Get<IOEMSettingsManager>(), manager);
            // The loader stores the string "true", and GetDefaultValue converts it to the bool
            // asked for.
            Assert.True(manager.GetDefaultValue<bool>("TargetWizard/ShowSaveXmlButton"));
            // An unknown key gives the type's default, which is 0 for int.
            Assert.Equal(0, manager.GetDefaultValue<int>("TargetWizard/Unknown"));
        }

        [Fact]
        public void TheDiagramEditorsLoaderFillsTheManagerFromItsSettingsFiles()
        {
            var manager = CorePlatform.Get<IOEMSettingsManager>();

            Assert.Equal(new[] { "1026 F003", "1026 F004" }, manager.GetDefaultValue<string[]>("OemSettings/ModbusSerial"));
            Assert.Empty(manager.GetDefaultValue<string[]>("OemSettings/ControlCenter/Devices"));
        }
    }

    [TypeGuid("{5e8d1a47-2b6c-4f3d-a9e0-1c7b3d5f8a03}")]
    public class TestOemSettingsLoader : IOEMSettingsLoader
    {
        public void Load(IOEMSettingsBuilder builder)
        {
            builder.AddDefaultSettings(new Dictionary<string, object> { ["TargetWizard/ShowSaveXmlButton"] = "true" });
        }
    }
}
